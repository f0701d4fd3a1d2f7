namespace TORVOTEC.Barcode
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion Using Directives

    /// <summary>
    /// dpRSS14 is used to control the way that the Reduced Space
    /// Symbology-14 works. As there are no additional options which
    /// can be set (that I know of) then the DecoderParamsAPI is quite
    /// suitable.
    /// </summary>
    public class dpRSS14 : DecoderParamsAPI
    {
        #region Constructors

        /// <summary>
        /// The constructor will pull in the relevant information
        /// from the linked reader.
        /// </summary>
        /// <param name="clsReader">
        /// The reader which this decoder is installed on.
        /// </param>
        public dpRSS14(Reader clsReader)
        {
            // The settings are read once at construction, and no reader reference is kept for
            // later refreshes.
            RetrieveBasicData(
                clsReader, DecoderTypes.RSS14, "Reduced Space Symbology - 14");
        }

        #endregion Constructors
    }
}
