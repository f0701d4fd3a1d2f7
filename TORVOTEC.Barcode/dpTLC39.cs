namespace TORVOTEC.Barcode
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion Using Directives

    /// <summary>
    /// dpTLC39 is used to control the way that the TCIF Linked
    /// Code 39 symbology works.  As there are no additional options
    /// which can be set (that I know of) then the DecoderParamsAPI
    /// is quite suitable.
    /// </summary>
    public class dpTLC39 : DecoderParamsAPI
    {
        #region Constructors

        /// <summary>
        /// The constructor will pull in the relevant information
        /// from the linked reader.
        /// </summary>
        /// <param name="clsReader">
        /// The reader which this decoder is installed on.
        /// </param>
        public dpTLC39(Reader clsReader)
        {
            // The settings are read once at construction, and no reader is kept for later
            // refreshes.
            RetrieveBasicData(
                clsReader, DecoderTypes.TLC39, "TCIF Linked Code 39");
        }

        #endregion Constructors
    }
}
