namespace TORVOTEC.Barcode
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion Using Directives

    /// <summary>
    /// dpJAPPOSTAL is used to control the Japanese Post symbology.
    /// As there are no additional options which can be set (that I
    /// know of) then the DecoderParamsAPI is quite suitable.
    /// </summary>
    public class dpJAPPOSTAL : DecoderParamsAPI
    {
        #region Constructors

        /// <summary>
        /// The constructor will pull in the relevant information
        /// from the linked reader.
        /// </summary>
        /// <param name="clsReader">
        /// The reader which this decoder is installed on.
        /// </param>
        public dpJAPPOSTAL(Reader clsReader)
        {
            // The settings are loaded once at construction, and this class keeps no reader to read
            // them again.
            RetrieveBasicData(
                clsReader, DecoderTypes.JAPPOSTAL, "Japanese Post");
        }

        #endregion Constructors
    }
}
