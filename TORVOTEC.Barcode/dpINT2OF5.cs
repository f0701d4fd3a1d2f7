namespace TORVOTEC.Barcode
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion Using Directives

    /// <summary>
    /// dpINT2OF5 is used to control the way that the Interleaved 2 of 5
    /// symbology works.
    /// </summary>
    public class dpINT2OF5 : DecoderParamsAPI
    {
        #region Member Variables

        /// <summary>
        /// This flag is not read from or written to the device by RetrieveData or SetData.
        /// </summary>
        private bool bCheckEnable;
        private bool bCheckXmit;
        private bool bConvertToEAN13;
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
        public dpINT2OF5(Reader clsReader)
        {
            // This class keeps the reader rather than reading settings here, so every property
            // access reads the current device state through it.
            this.CurrentReader = clsReader;
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Initialises the decoder.
        /// </summary>
        private void RetrieveData()
        {
            // This reloads the shared decoder parameters from the reader, so the cached flags
            // below always reflect the device at the time of the call.
            RetrieveBasicData(
                this.CurrentReader, 
                DecoderTypes.INT2OF5, 
                "Interleaved 2 of 5");

            // Reads come from dec_specific, while writes go to prvdec_specific. The two must stay
            // paired slot for slot, so dwUntyped2 here matches dwUntyped2 in SetData.
            this.bCheckXmit =
                ConvertUIntToBool(
                    this.CurrentDecoderParams.dec_specific.dwUntyped2);

            this.bConvertToEAN13 = 
                ConvertUIntToBool(
                    this.CurrentDecoderParams.dec_specific.dwUntyped3);
        }

        /// <summary>
        /// Copies relevant config settings into the reader decoder
        /// parameters.
        /// </summary>
        private void SetData()
        {
            // The fresh read must come first. Otherwise SetBasicData would push stale values for
            // the lengths and for every slot this class does not touch.
            RetrieveBasicData(
                this.CurrentReader,
                DecoderTypes.INT2OF5,
                "Interleaved 2 of 5");

            // Copy all relevant configs into the CurrentDecoderParams
            // parameter.
            this.CurrentDecoderParams.prvdec_specific.dwUntyped2 =
                ConvertBoolToUInt(this.bCheckXmit);

            // SetData writes every cached flag, not only the one just changed. The other flag goes
            // back to the device as the setter has just read it.
            this.CurrentDecoderParams.prvdec_specific.dwUntyped3 =
                ConvertBoolToUInt(this.bConvertToEAN13);

            // Nothing reaches the scanner until this call. The field assignments above only change
            // the local copy.
            SetBasicData(this.CurrentReader, DecoderTypes.INT2OF5);
        }

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// Specifies the check digit scheme used.
        /// The values are as follows:
        /// None = 0
        /// USS check digit = 1
        /// OPCC check digit = 2
        /// Required Validate twice and remove = 3
        /// </summary>
        public uint CheckDigitScheme
        {
            get
            {
                // The value is returned without any range check. Per the summary, values 0 to 3
                // select the scheme.
                RetrieveBasicData(
                    this.CurrentReader, 
                    DecoderTypes.INT2OF5, 
                    "Interleaved 2 of 5");

                return this.CurrentDecoderParams.dec_specific.dwUntyped1;
            }
 
            set
            {
                RetrieveBasicData(
                    this.CurrentReader,
                    DecoderTypes.INT2OF5,
                    "Interleaved 2 of 5");

                // The value is passed on unchecked. Anything outside 0 to 3 reaches the device as
                // given.
                this.CurrentDecoderParams.prvdec_specific.dwUntyped1 = value;
 
                SetBasicData(this.CurrentReader, DecoderTypes.INT2OF5);
            }
        }

        /// <summary>
        /// Specify whether the check digit is transmitted by the scanner.
        /// </summary>
        public bool CheckXmit
        {
            get
            {
                // The getter always reads from the device instead of trusting the cached field.
                RetrieveData();
                return this.bCheckXmit;
            }

            set
            {
                RetrieveData();
                // The cache is updated before SetData because SetData copies from these fields
                // into the parameters.
                this.bCheckXmit = value;
                this.SetData();
            }
        }

        /// <summary>
        /// Specify whether a 14 digit code should be converted
        /// into EAN 13.
        /// </summary>
        public bool ConvertToEAN13
        {
            get
            {
                RetrieveData();
                return this.bConvertToEAN13;
            }

            set
            {
                RetrieveData();
                // As with CheckXmit, this field must be set before SetData runs, since SetData
                // reads from it.
                this.bConvertToEAN13 = value;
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
                    DecoderTypes.INT2OF5, 
                    "Interleaved 2 of 5");

                return this.CurrentDecoderParams.dwMaxLength;
            }
 
            set
            {
                // This read keeps the specific options current, so writing the length alone does
                // not overwrite them with old values.
                RetrieveBasicData(
                    this.CurrentReader,
                    DecoderTypes.INT2OF5,
                    "Interleaved 2 of 5");

                // Neither setter compares the minimum and maximum lengths, so any pair of values
                // is passed to the device as given.
                this.CurrentDecoderParams.dwMaxLength = value;
 
                SetBasicData(this.CurrentReader, DecoderTypes.INT2OF5);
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
                    DecoderTypes.INT2OF5, 
                    "Interleaved 2 of 5");

                return this.CurrentDecoderParams.dwMinLength;
            }
 
            set
            {
                // This follows the same read, modify and write order as MaximumLength, for the
                // same reason.
                RetrieveBasicData(
                    this.CurrentReader,
                    DecoderTypes.INT2OF5,
                    "Interleaved 2 of 5");

                this.CurrentDecoderParams.dwMinLength = value;
 
                SetBasicData(this.CurrentReader, DecoderTypes.INT2OF5);
            }
        }

        #endregion Public Properties
    }
}
