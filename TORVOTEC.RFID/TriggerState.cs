/*
 * Lists trigger positions: released at zero, then two increasing stages.
 */
namespace TORVOTEC.RFID
{
    public enum TriggerState
    {
        RELEASED = 0,
        STAGE1 = 1,
        STAGE2 = 2
    }
}
