/*
 * Defines the result codes RFID operations can report, numbered without gaps from 0 to 0x24.
 */
namespace TORVOTEC.RFID
{
    public enum RFIDResults
    {
        RFID_BUFFER_TO_SMALL = 0,
        RFID_CANNOT_ALLOC_MEM = 1,
        RFID_CAPNOTSUPPORTED = 2,
        RFID_CAPREADONLY = 3,
        RFID_CMD_DATASIZE = 4,
        RFID_CMD_ERASEFAIL = 5,
        RFID_CMD_HWERR = 6,
        RFID_CMD_KILLFAIL = 7,
        RFID_CMD_LISTFULL = 8,
        RFID_CMD_LOCKFAIL = 9,
        RFID_CMD_NOTAG = 10,
        RFID_CMD_OVERERR = 11,
        RFID_CMD_PROGFAIL = 12,
        RFID_CMD_TAGLOCK = 13,
        RFID_CMD_UNKCMD = 14,
        RFID_CMD_UNKLEN = 15,
        /// <summary>
        /// Decimal and hex literals are mixed from here on, yet numbering stays contiguous: 0x10
        /// follows 15, and 20 falls between 0x13 and 0x15.
        /// </summary>
        RFID_CMD_UNKTAGCMD = 0x10,
        RFID_CMD_UNKVAL = 0x11,
        RFID_COMMAND_TIMEOUT = 0x12,
        RFID_ENGINE_BUSY = 0x13,
        RFID_FIND_COMPLETE = 20,
        RFID_INVALID_HANDLE = 0x15,
        RFID_MAX_TAGS_EXCEEDED = 0x16,
        RFID_NO_DEVICE_POWER = 0x17,
        RFID_PARAM_ERROR = 0x18,
        RFID_PORT_NOT_OPEN = 0x19,
        RFID_PORT_OPEN_ERROR = 0x1a,
        RFID_PORT_READ_ERROR = 0x1b,
        RFID_PORT_WRITE_ERROR = 0x1c,
        RFID_TAG_DETECTED = 0x1d,
        RFID_TAGTYPE_DISABLED = 30,
        RFID_TAGTYPE_NOSUPPORT = 0x1f,
        RFID_UNKNOWN_COMM_TYPE = 0x20,
        RFID_UNKNOWN_ERROR = 0x21,
        /// <summary>
        /// SUCCESS is 0x22, not zero, so a default RFIDResults value equals RFID_BUFFER_TO_SMALL
        /// rather than SUCCESS.
        /// </summary>
        SUCCESS = 0x22,
        /// <summary>
        /// Distinct from RFID_UNKNOWN_ERROR (0x21); the two compare unequal.
        /// </summary>
        UNKNOWN_ERROR = 0x23,
        RFID_TAGID_NOTMATCH = 0x24
    }
}
