namespace TORVOTEC
{
    /// <summary>
    /// Result codes shared by the parts; Actions.Read reports RFID_GET_TAG_DONE in ReaderData.Result.
    /// </summary>
    public enum Results
    {
        RFID_GET_TAG_DONE
    }
}
