namespace TORVOTEC.Barcode
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion Using Directives

    /// <summary>
    /// dpUPCA is used to control the way that the UPCA decoder operates.
    /// </summary>
    public class dpUPCA : DecoderParamsAPI
    {
        #region Member Variables

        /// <summary>
        /// The slot mapping is 0 for check transmit, 2 to 5 for the addenda flags, and 1 for
        /// NumberSysXmit, which the flag methods leave alone.
        /// </summary>
        private bool bCheckXmit;
        private bool bAddendaReq;
        private bool bAddendaSep;
        private bool bDig2Addenda;
        private bool bDig5Addenda;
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
        public dpUPCA(Reader clsReader)
        {
            // Only the reader link is kept. Every property reads the device state again.
            this.CurrentReader = clsReader;
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Initialises the decoder.
        /// </summary>
        private void RetrieveData()
        {
            RetrieveBasicData(
                this.CurrentReader, 
                DecoderTypes.UPCA, 
                "UPC-A");

            // Slot 1 is skipped here because it holds a uint mode, not a flag.
            this.bCheckXmit =
                ConvertUIntToBool(
                    this.CurrentDecoderParams.dec_specific.dwUntyped0);

            this.bAddendaReq = 
                ConvertUIntToBool(
                    this.CurrentDecoderParams.dec_specific.dwUntyped2);

            this.bAddendaSep = 
                ConvertUIntToBool(
                    this.CurrentDecoderParams.dec_specific.dwUntyped3);

            this.bDig2Addenda = 
                ConvertUIntToBool(
                    this.CurrentDecoderParams.dec_specific.dwUntyped4);

            this.bDig5Addenda = 
                ConvertUIntToBool(
                    this.CurrentDecoderParams.dec_specific.dwUntyped5);
        }

        /// <summary>
        /// Copies relevant config settings into the reader decoder
        /// parameters.
        /// </summary>
        private void SetData()
        {
            // The read must come first, so slot 1 and the lengths go to the device with current
            // values.
            RetrieveBasicData(
                this.CurrentReader,
                DecoderTypes.UPCA,
                "UPC-A");

            // Copy all relevant configs into the CurrentDecoderParams
            // parameter.
            this.CurrentDecoderParams.prvdec_specific.dwUntyped0 =
                ConvertBoolToUInt(this.bCheckXmit);

            // All five flags are written on each call. Changing one flag also sends the others, as
            // the setter has just read them.
            this.CurrentDecoderParams.prvdec_specific.dwUntyped2 =
                ConvertBoolToUInt(this.bAddendaReq);

            this.CurrentDecoderParams.prvdec_specific.dwUntyped3 =
                ConvertBoolToUInt(this.bAddendaSep);

            this.CurrentDecoderParams.prvdec_specific.dwUntyped4 =
                ConvertBoolToUInt(this.bDig2Addenda);

            this.CurrentDecoderParams.prvdec_specific.dwUntyped5 =
                ConvertBoolToUInt(this.bDig5Addenda);

            SetBasicData(this.CurrentReader, DecoderTypes.UPCA);
        }

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// Specify whether check digit is to be transmitted with
        /// UPC A barcode.
        /// </summary>
        public bool CheckXmit
        {
            get
            {
                RetrieveData();
                return this.bCheckXmit;
            }

            set
            {
                RetrieveData();
                // The field is set before SetData because SetData copies from the fields.
                this.bCheckXmit = value;
                this.SetData();
            }
        }

        /// <summary>
        /// Specify whether or not an addenda is required.
        /// </summary>
        public bool AddendaReq
        {
            get
            {
                RetrieveData();
                return this.bAddendaReq;
            }

            set
            {
                RetrieveData();
                this.bAddendaReq = value;
                this.SetData();
            }
        }

        /// <summary>
        /// Specify whether or not the addenda is separated from the
        /// main barcode.
        /// </summary>
        public bool AddendaSep
        {
            get
            {
                RetrieveData();
                return this.bAddendaSep;
            }

            set
            {
                RetrieveData();
                this.bAddendaSep = value;
                this.SetData();
            }
        }

        /// <summary>
        /// Specify whether to decode 2 digit addenda.
        /// </summary>
        public bool Dig2Addenda
        {
            get
            {
                RetrieveData();
                return this.bDig2Addenda;
            }

            set
            {
                RetrieveData();
                this.bDig2Addenda = value;
                this.SetData();
            }
        }

        /// <summary>
        /// Specify whether to decode 5 digit addenda.
        /// </summary>
        public bool Dig5Addenda
        {
            get
            {
                RetrieveData();
                return this.bDig5Addenda;
            }

            set
            {
                RetrieveData();
                this.bDig5Addenda = value;
                this.SetData();
            }
        }

        /// <summary>
        /// Specify whether to transmit the check digit(s) for
        /// UPC A barcodes.  The values are as follows:
        /// Don't transmit at all = 0
        /// Transmit as 10 if numbers sys 1 when did is 0, not when is 6 = 1
        /// Transmit check digit = 2
        /// </summary>
        public uint NumberSysXmit
        {
            get
            {
                RetrieveBasicData(
                    this.CurrentReader, 
                    DecoderTypes.UPCA, 
                    "UPC-A");

                return this.CurrentDecoderParams.dec_specific.dwUntyped1;
            }
 
            set
            {
                RetrieveBasicData(
                    this.CurrentReader,
                    DecoderTypes.UPCA,
                    "UPC-A");

                // The value is passed unchecked. Per the summary, valid values are 0 to 2.
                this.CurrentDecoderParams.prvdec_specific.dwUntyped1 = value;
 
                SetBasicData(this.CurrentReader, DecoderTypes.UPCA);
            }
        }

        #endregion Public Properties
    }
}
