namespace TORVOTEC.Barcode
{
    #region Using Directives

    using System;
    using System.Windows.Forms;

    #endregion Using Directives

    /// <summary>
    /// dpPlessey is configuring the use of the Plessey decoder.
    /// </summary>
    public class dpPLESSEY : DecoderParamsAPI
    {
        #region Member Variables

        /// <summary>
        /// Each property reads the settings again before it returns or writes, so no cached flag is
        /// trusted across calls.
        /// </summary>
        private Reader CurrentReader;
        private bool bReportCheckDigit;
        private bool bConvertXToAF;
        private bool bCLSIFormat;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// The constructor which takes a reader is used to create a link
        /// between this decoder parameter and the reader createing the
        /// decoder.
        /// </summary>
        /// <param name="clsReader">
        /// The reader which is creating this decoder.
        /// </param>
        public dpPLESSEY(Reader clsReader)
        {
            this.CurrentReader = clsReader;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Specify whether the check digit is to be included in the scanned
        /// code.
        /// </summary>
        public bool ReportCheckDigit
        {
            get
            {
                // ReportCheckDigit uses slot 2. CLSIFormat uses slot 0 and ConvertXToAF uses slot
                // 1.
                RetrieveBasicData(
                    this.CurrentReader, DecoderTypes.PLESSEY, "PLESSEY");

                this.bReportCheckDigit = 
                    ConvertUIntToBool(
                        this.CurrentDecoderParams.dec_specific.dwUntyped2);

                return this.bReportCheckDigit;
            }

            set
            {
                // The field is assigned before the reload, which refreshes only the shared
                // parameters and leaves this field unchanged.
                this.bReportCheckDigit = value;

                // The reload must come before the write, so the other two Plessey slots and the
                // lengths go back to the device unchanged.
                RetrieveBasicData(
                    this.CurrentReader, DecoderTypes.PLESSEY, "PLESSEY");

                this.CurrentDecoderParams.prvdec_specific.dwUntyped2 =
                    ConvertBoolToUInt(this.bReportCheckDigit);

                SetBasicData(this.CurrentReader, DecoderTypes.PLESSEY);
            }
        }

        /// <summary>
        /// CLSI Format enables the use of the CLSI format  specification
        /// for Plessey codes - also known as UK Plessey.
        /// TRUE is CLSI select the advanced timing settings.
        /// FALSE is CLSI not selected and new style timings are used.
        /// </summary>
        public bool CLSIFormat
        {
            get
            {
                RetrieveBasicData(
                    this.CurrentReader, DecoderTypes.PLESSEY, "PLESSEY");

                // Any non-zero value in slot 0 becomes true, if ConvertUIntToBool maps values that
                // way.
                this.bCLSIFormat = 
                    ConvertUIntToBool(
                        this.CurrentDecoderParams.dec_specific.dwUntyped0);

                return this.bCLSIFormat;
            }

            set
            {
                this.bCLSIFormat = value;

                // This is the same read, modify and write order: reload, change slot 0, then send.
                RetrieveBasicData(
                    this.CurrentReader, DecoderTypes.PLESSEY, "PLESSEY");

                this.CurrentDecoderParams.prvdec_specific.dwUntyped0 =
                    ConvertBoolToUInt(this.bCLSIFormat);

                SetBasicData(this.CurrentReader, DecoderTypes.PLESSEY);
            }
        }
      
        /// <summary>
        /// Convert X to AF is some uncertain thing to do with treating the
        /// barcode as if it is UK Plessey style.
        /// </summary>
        public bool ConvertXToAF
        {
            get
            {
                RetrieveBasicData(
                    this.CurrentReader, DecoderTypes.PLESSEY, "PLESSEY");

                this.bConvertXToAF = 
                    ConvertUIntToBool(
                        this.CurrentDecoderParams.dec_specific.dwUntyped1);

                return this.bConvertXToAF;
            }

            set
            {
                this.bConvertXToAF = value;

                // Only slot 1 is changed. The reload keeps the rest of the Plessey settings as
                // they currently are on the device.
                RetrieveBasicData(
                    this.CurrentReader, DecoderTypes.PLESSEY, "PLESSEY");

                this.CurrentDecoderParams.prvdec_specific.dwUntyped1 =
                    ConvertBoolToUInt(this.bConvertXToAF);

                SetBasicData(this.CurrentReader, DecoderTypes.PLESSEY);
            }
        }

        /// <summary>
        /// Set or get the maximum length of barcode which is to
        /// be accepted.  Typically it won't be necessary to set
        /// this value, because barcode widths will usually be
        /// smaller than the viewing area of the barcode sensor.
        /// </summary>
        public override int MaximumLength
        {
            get
            {
                // The name passed here differs from the one used by the flag properties, even
                // though the decoder type is the same.
                RetrieveBasicData(
                    this.CurrentReader, 
                    DecoderTypes.PLESSEY, 
                    "Plessey Code");

                return this.CurrentDecoderParams.dwMaxLength;
            }
 
            set
            {
                RetrieveBasicData(
                    this.CurrentReader,
                    DecoderTypes.PLESSEY,
                    "Plessey Code");

                // No check is made against MinimumLength. The value goes to the device as given.
                this.CurrentDecoderParams.dwMaxLength = value;
 
                SetBasicData(this.CurrentReader, DecoderTypes.PLESSEY);
            }
        }

        /// <summary>
        /// Set or get the minimum length of barcode which is to
        /// be accepted.  Typically it won't be necessary to set
        /// this value, because barcode widths will usually be
        /// smaller than the viewing area of the barcode sensor.
        /// </summary>
        public override int MinimumLength
        {
            get
            {
                RetrieveBasicData(
                    this.CurrentReader,
                    DecoderTypes.PLESSEY, 
                    "Plessey Code");

                return this.CurrentDecoderParams.dwMinLength;
            }
 
            set
            {
                RetrieveBasicData(
                    this.CurrentReader, 
                    DecoderTypes.PLESSEY, 
                    "Plessey Code");

                // No check is made against MaximumLength. The value goes to the device as given.
                this.CurrentDecoderParams.dwMinLength = value;
 
                SetBasicData(this.CurrentReader, DecoderTypes.PLESSEY);
            }
        }

        #endregion Public Properties
    }
}
