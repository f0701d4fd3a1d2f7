namespace TORVOTEC.Barcode
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion Using Directives

    /// <summary>
    /// dpRSSLIMITED is used to control the way that the Reduced Space
    /// Symbology-LIMITED works. As there are no additional options which
    /// can be set (that I know of) then the DecoderParamsAPI is quite
    /// suitable.
    /// </summary>
    public class dpRSSLIMITED : DecoderParamsAPI
    {
        #region Constructors

        /// <summary>
        /// The constructor will pull in the relevant information
        /// from the linked reader.
        /// </summary>
        /// <param name="clsReader">
        /// The reader which this decoder is installed on.
        /// </param>
        public dpRSSLIMITED(Reader clsReader)
        {
            // The settings are loaded once when the object is built, and this class stores no
            // reader to reload them.
            RetrieveBasicData(
                clsReader, 
                DecoderTypes.RSSLIMITED, 
                "Reduced Space Symbology - LIMITED");
        }

        #endregion Constructors
    }
}
