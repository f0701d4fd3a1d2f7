using System.Runtime.InteropServices;

namespace TORVOTEC.Barcode
{
    /// <summary>
    /// The barcode scanner: the constructor opens it, and the decoder parameter classes reach it
    /// through hScanner.
    /// </summary>
    public class Reader
    {
        internal int hScanner;

        [DllImport("scnapi32.dll")]
        private static extern unsafe int SCAN_Open(int* hScanner);

        public Reader()
        {
            SCAN_Open();
        }

        #region Wrapper Stubs .NET <=> Native

        /// <summary>
        /// Pins the handle field so native code can write the handle straight into it.
        /// </summary>
        private unsafe void SCAN_Open()
        {
            fixed (int* i = &hScanner)
            {
                SCAN_Open(i);
            }
        }
        #endregion //API Wrapper Stubs .NET <=> Native
    }
}
