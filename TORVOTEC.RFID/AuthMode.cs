namespace TORVOTEC.RFID
{
    /// <summary>
    /// Selects which MiFare sector key the authentication uses.
    /// </summary>
    public enum AuthMode
    {
        /// <summary>
        /// Authenticate via key A
        /// </summary>
        KEY_A = 0x00,
        /// <summary>
        /// Authenticate via key B
        /// </summary>
        KEY_B = 0x01,
    }
}
