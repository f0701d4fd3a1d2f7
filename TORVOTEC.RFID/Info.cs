/*
 * Exposes, read-only, the busy flag that Actions.Read sets while polling and that Read and
 * Reader.GetNextReaderData clear.
 */
namespace TORVOTEC.RFID
{
    public class Info
    {
        Reader CurrentReader;

        internal bool PrvIsBusy = false;

        public Info(Reader Caller)
        {
            CurrentReader = Caller;
            PrvIsBusy = false;
        }

        ~Info()
        {
            // A little security for the instance
            CurrentReader = null;
        }     

        public bool IsBusy
        {
            get
            {
                return PrvIsBusy;
            }
        }
    }
}
