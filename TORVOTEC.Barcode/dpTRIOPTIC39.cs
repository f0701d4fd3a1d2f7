namespace TORVOTEC.Barcode
{
    #region Using Directives

    using System.Windows.Forms;

    #endregion Using Directives

    /// <summary>
    /// dpTRIOPTIC39 is used to control the way that the Trioptic Code 39
    /// symbology works.
    /// </summary>
    public class dpTRIOPTIC39 : DecoderParamsAPI
    {
        #region Constructors

        /// <summary>
        /// The constructor will pull in the relevant information
        /// from the linked reader.
        /// </summary>
        /// <param name="clsReader">
        /// The reader which this decoder is installed on.
        /// </param>
        public dpTRIOPTIC39(Reader clsReader)
        {
            // This loads the Trioptic settings once. This class stores no reader to reload them
            // later.
            RetrieveBasicData(
                clsReader, 
                DecoderTypes.TRIOPTIC39,
                "Trioptic Code");
        }

        #endregion Constructors
    }
}
