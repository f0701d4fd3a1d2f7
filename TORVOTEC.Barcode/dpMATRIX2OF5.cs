namespace TORVOTEC.Barcode
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion Using Directives

    /// <summary>
    /// dpMATRIX2OF5 is used to control the way that the Matrix 2 of 5
    /// symbology works.
    /// </summary>
    public class dpMATRIX2OF5 : DecoderParamsAPI
    {
        #region Member Variables

        /// <summary>
        /// These three flags map to slots 0, 1 and 2. RetrieveData and SetData must keep the same
        /// mapping.
        /// </summary>
        private bool bVerifyCheckDigit;
        private bool bReportCheckDigit;
        private bool bRedundancy;
        private Reader CurrentReader;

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
        public dpMATRIX2OF5(Reader clsReader)
        {
            // Only the link to the reader is kept. Every property reads the device again when it
            // is accessed.
            this.CurrentReader = clsReader;
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Initialises the decoder.
        /// </summary>
        private void RetrieveData()
        {
            // Refreshing first means the getters never return a value left over from an earlier
            // call.
            RetrieveBasicData(
                this.CurrentReader, 
                DecoderTypes.MATRIX2OF5,
                "Matrix 2 of 5");

            // dwUntyped0 maps to the verify flag, and dwUntyped1 and dwUntyped2 follow in the
            // order of the fields.
            this.bVerifyCheckDigit =
                ConvertUIntToBool(
                    this.CurrentDecoderParams.dec_specific.dwUntyped0);

            this.bReportCheckDigit = 
                ConvertUIntToBool(
                    this.CurrentDecoderParams.dec_specific.dwUntyped1);

            this.bRedundancy = 
                ConvertUIntToBool(
                    this.CurrentDecoderParams.dec_specific.dwUntyped2);
        }

        /// <summary>
        /// Copies relevant config settings into the reader decoder
        /// parameters.
        /// </summary>
        private void SetData()
        {
            // The read must come before the writes, so SetBasicData sends current lengths and
            // current values for any untouched slots.
            RetrieveBasicData(
                this.CurrentReader,
                DecoderTypes.MATRIX2OF5,
                "Matrix 2 of 5");

            // Copy all relevant configs into the CurrentDecoderParams
            // parameter.
            this.CurrentDecoderParams.prvdec_specific.dwUntyped0 =
                ConvertBoolToUInt(this.bVerifyCheckDigit);

            // All three flags are written on every call. Changing one property also sends the
            // other two, as the setter has just read them.
            this.CurrentDecoderParams.prvdec_specific.dwUntyped1 =
                ConvertBoolToUInt(this.bReportCheckDigit);

            this.CurrentDecoderParams.prvdec_specific.dwUntyped2 =
                ConvertBoolToUInt(this.bRedundancy);

            SetBasicData(this.CurrentReader, DecoderTypes.MATRIX2OF5);
        }

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// Specify whether to verify the check digit on a MATRIX 2 of 5
        /// barcode.
        /// </summary>
        public bool VerifyCheckDigit
        {
            get
            {
                RetrieveData();
                return this.bVerifyCheckDigit;
            }

            set
            {
                RetrieveData();
                // The field is set before SetData, because SetData copies from these fields.
                this.bVerifyCheckDigit = value;
                this.SetData();
            }
        }
        
        /// <summary>
        /// Specify whether to report the check digit on a MATRIX 2 of 5
        /// barcode.
        /// </summary>
        public bool ReportCheckDigit
        {
            get
            {
                RetrieveData();
                return this.bReportCheckDigit;
            }

            set
            {
                RetrieveData();
                this.bReportCheckDigit = value;
                this.SetData();
            }
        }
        
        /// <summary>
        /// Set or get the state of the redundancy propertyy.
        /// </summary>
        public bool Redundancy
        {
            get
            {
                RetrieveData();
                return this.bRedundancy;
            }

            set
            {
                RetrieveData();
                // This works the same way as the other flag setters: read the flags, cache the
                // value, then do a full read and write.
                this.bRedundancy = value;
                this.SetData();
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
                RetrieveBasicData(
                    this.CurrentReader, 
                    DecoderTypes.MATRIX2OF5,
                    "Matrix 2 of 5");
                return this.CurrentDecoderParams.dwMaxLength;
            }
 
            set
            {
                // The fresh read keeps the three cached flags' slots at their current device
                // values when the length is written.
                RetrieveBasicData(
                    this.CurrentReader,
                    DecoderTypes.MATRIX2OF5,
                    "Matrix 2 of 5");

                this.CurrentDecoderParams.dwMaxLength = value;
 
                SetBasicData(this.CurrentReader, DecoderTypes.MATRIX2OF5);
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
                    DecoderTypes.MATRIX2OF5,
                    "Matrix 2 of 5");
                return this.CurrentDecoderParams.dwMinLength;
            }
 
            set
            {
                RetrieveBasicData(
                    this.CurrentReader,
                    DecoderTypes.MATRIX2OF5,
                    "Matrix 2 of 5");

                this.CurrentDecoderParams.dwMinLength = value;
 
                SetBasicData(this.CurrentReader, DecoderTypes.MATRIX2OF5);
            }
        }

        #endregion Public Properties
    }
}
