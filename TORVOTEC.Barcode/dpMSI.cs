namespace TORVOTEC.Barcode
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion Using Directives

    /// <summary>
    /// dpMSI is used to control the way that the MSI symbology works.
    /// </summary>
    public class dpMSI : DecoderParamsAPI
    {
        #region Member Variables

        /// <summary>
        /// Unlike the other classes, the MSI properties do the read and write inline instead of
        /// going through shared RetrieveData and SetData methods.
        /// </summary>
        private Reader CurrentReader;
        private bool bCheckXmit ;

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
        public dpMSI(Reader clsReader)
        {
            this.CurrentReader = clsReader;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Specify whether to transmit the MSI check digits.
        /// </summary>
        public bool CheckXmit
        {
            get
            {
                // The check-transmit flag is in slot 3. Slots 1 and 2 hold the counts and the
                // algorithm.
                RetrieveBasicData(this.CurrentReader, DecoderTypes.MSI, "MSI");

                this.bCheckXmit = 
                    ConvertUIntToBool(
                        this.CurrentDecoderParams.dec_specific.dwUntyped3);

                return this.bCheckXmit;
            }

            set
            {
                // The field is set before the reload because only the field feeds the write below.
                // The reload does not overwrite it.
                this.bCheckXmit = value;

                // Reloading the settings here means only slot 3 changes. The counts and algorithm
                // go back to the device as currently set.
                RetrieveBasicData(this.CurrentReader, DecoderTypes.MSI, "MSI");

                this.CurrentDecoderParams.prvdec_specific.dwUntyped3 =
                    ConvertBoolToUInt(this.bCheckXmit);
 
                SetBasicData(this.CurrentReader, DecoderTypes.MSI);
            }
        }

        /// <summary>
        /// Specify the check digits to calculate as integer, numbers are:
        /// 	NONE = 0, 
        /// 	ONE  = 1, 
        /// 	TWO  = 2, 
        /// 	BOTH = 4
        /// </summary>
        public uint CheckDigitCounts
        {
            get
            {
                RetrieveBasicData(this.CurrentReader, DecoderTypes.MSI, "MSI");
                // Per the summary, the value BOTH is 4, not 3. A value of 3 is passed through
                // unchecked like any other.
                return this.CurrentDecoderParams.dec_specific.dwUntyped1;
            }
 
            set
            {
                RetrieveBasicData(this.CurrentReader, DecoderTypes.MSI, "MSI");
                // No range check is done. Valid values per the summary are 0, 1, 2 and 4.
                this.CurrentDecoderParams.prvdec_specific.dwUntyped1 = value;
                SetBasicData(this.CurrentReader, DecoderTypes.MSI);
            }
        }

        /// <summary>
        /// Specify the check algorithms to calculate as integer, numbers are:
        /// Mod10_Mod11 = 0
        /// Mod10_Mod10 = 1
        /// </summary>
        public uint CheckDigitAlgorithms
        {
            get
            {
                RetrieveBasicData(this.CurrentReader, DecoderTypes.MSI, "MSI");
                return this.CurrentDecoderParams.dec_specific.dwUntyped2;
            }
 
            set
            {
                RetrieveBasicData(this.CurrentReader, DecoderTypes.MSI, "MSI");
                // Per the summary, 0 and 1 are the only listed algorithms. Other values pass
                // through unchecked.
                this.CurrentDecoderParams.prvdec_specific.dwUntyped2 = value;
                SetBasicData(this.CurrentReader, DecoderTypes.MSI);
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
                RetrieveBasicData(this.CurrentReader, DecoderTypes.MSI, "MSI");
                return this.CurrentDecoderParams.dwMaxLength;
            }
 
            set
            {
                RetrieveBasicData(this.CurrentReader, DecoderTypes.MSI, "MSI");
                // The length is written only after a fresh read, so the MSI slots keep their
                // device values.
                this.CurrentDecoderParams.dwMaxLength = value;
                SetBasicData(this.CurrentReader, DecoderTypes.MSI);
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
                RetrieveBasicData(this.CurrentReader, DecoderTypes.MSI, "MSI");
                return this.CurrentDecoderParams.dwMinLength;
            }
 
            set
            {
                RetrieveBasicData(this.CurrentReader, DecoderTypes.MSI, "MSI");
                this.CurrentDecoderParams.dwMinLength = value;
                SetBasicData(this.CurrentReader, DecoderTypes.MSI);
            }
        }

        #endregion Public Properties
    }
}
