/*
 * Immutable pair of trigger states passed to TriggerNotify handlers. Reader.TriggerCallback builds
 * it from the last press or release; a press, for example, gives NewState STAGE2 and PreviousState
 * RELEASED.
 */
using System;

namespace TORVOTEC.RFID
{
    public class TriggerEventArgs : System.EventArgs
    {
        readonly TriggerState InternalNewState;
        readonly TriggerState InternalPreviousState;

        public TriggerEventArgs(TriggerState newState, TriggerState prevState)
        {
            InternalNewState = newState;
            InternalPreviousState = prevState;
        }

        public TriggerState NewState
        {
            get
            {
                return InternalNewState;
            }
        }

        public TriggerState PreviousState
        {
            get
            {
                return InternalPreviousState;
            }
        }

    }
}
