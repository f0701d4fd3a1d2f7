/*
 * Lists tag-get outcomes; the zero default is RFID_GETTAG_COLLISION, not RFID_GETTAG_OK.
 */
namespace TORVOTEC.RFID
{
    public enum TagStatus
    {
        RFID_GETTAG_COLLISION = 0,
        RFID_GETTAG_CRCERROR = 1,
        RFID_GETTAG_NOTAG = 2,
        RFID_GETTAG_OK = 3
    }
}
