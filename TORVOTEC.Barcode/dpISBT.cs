namespace TORVOTEC.Barcode
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion Using Directives

    /// <summary>
    /// dpISBT is used to control the way that the ISBT symbology works.
    /// As there are no additional options which can be set (that I
    /// know of) then the DecoderParamsAPI is quite suitable.
    /// </summary>
    public class dpISBT : DecoderParamsAPI
    {
        #region Constructors

        /// <summary>
        /// The constructor will pull in the relevant information
        /// from the linked reader.
        /// </summary>
        /// <param name="clsReader">
        /// The reader which this decoder is installed on.
        /// </param>
        public dpISBT(Reader clsReader)
        {
            // The settings are read once here. No reader is stored, so this class has no way to
            // refresh them later.
            RetrieveBasicData(clsReader, DecoderTypes.ISBT, "ISBT");
        }

        #endregion Constructors
    }
}
