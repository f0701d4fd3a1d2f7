namespace TORVOTEC.Barcode
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion Using Directives

    /// <summary>
    /// This class is for the decoding of Telepen barcode.
    /// </summary>
    public class dpTELEPEN : DecoderParamsAPI
    {
        #region Member Variables

        /// <summary>
        /// OldStyle is in slot 0 of the Telepen decoder-specific settings.
        /// </summary>
        private bool bOldStyle;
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
        public dpTELEPEN(Reader clsReader)
        {
            // Only the reader link is stored. Each property reads the device again on every
            // access.
            this.CurrentReader = clsReader;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Set or get whether old style Telepen decoding is used.
        /// </summary>
        public bool OldStyle
        {
            get
            {
                // Reloading first means the getter reports the device's current value, not the
                // cached field.
                RetrieveBasicData(
                    this.CurrentReader, 
                    DecoderTypes.TELEPEN, 
                    "Telepen Code");

                this.bOldStyle = 
                    ConvertUIntToBool(
                        this.CurrentDecoderParams.dec_specific.dwUntyped0);

                return this.bOldStyle;
            }

            set
            {
                // The field is assigned before the reload, and the write below copies from it.
                this.bOldStyle = value;

                // The reload must come before the write, so the lengths go back to the device
                // unchanged.
                RetrieveBasicData(
                    this.CurrentReader,
                    DecoderTypes.TELEPEN,
                    "Telepen Code");

                this.CurrentDecoderParams.prvdec_specific.dwUntyped0 =
                    ConvertBoolToUInt(this.bOldStyle);
 
                SetBasicData(this.CurrentReader, DecoderTypes.TELEPEN);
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
                    DecoderTypes.TELEPEN, 
                    "Telepen Code");

                return this.CurrentDecoderParams.dwMaxLength;
            }
 
            set
            {
                // A fresh read keeps slot 0 as it is when only the length changes.
                RetrieveBasicData(
                    this.CurrentReader,
                    DecoderTypes.TELEPEN,
                    "Telepen Code");

                this.CurrentDecoderParams.dwMaxLength = value;
 
                SetBasicData(this.CurrentReader, DecoderTypes.TELEPEN);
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
                    DecoderTypes.TELEPEN, 
                    "Telepen Code");

                return this.CurrentDecoderParams.dwMinLength;
            }
 
            set
            {
                RetrieveBasicData(
                    this.CurrentReader,
                    DecoderTypes.TELEPEN,
                    "Telepen Code");

                // No check is made against MaximumLength. The value is sent as given.
                this.CurrentDecoderParams.dwMinLength = value;
 
                SetBasicData(this.CurrentReader, DecoderTypes.TELEPEN);
            }
        }

        #endregion Public Properties
    }
}
