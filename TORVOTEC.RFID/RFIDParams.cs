/*
 * Reads and sets the reader's power state and tag mask through RFIDAPI32 native calls, each keyed
 * by the hReader handle. Values pass between the public TagMask and the TAG_MASK field
 * PrvWin32Tag_MASK. That field is pinned with fixed so the native code can read or fill it in
 * place. The Mask getter and setter both reuse this one field. PowerMode works the same way
 * through pPower_Mode, with the last value set kept in iPowerMode.
 */
using System.Runtime.InteropServices;


namespace TORVOTEC.RFID
{
    /// <summary>
    /// Power state and tag mask of the reader; hReader must be set before use.
    /// </summary>
    public class RFIDParams
    {
        /// <summary>
        /// Layout must match the native mask record, since it is passed by pointer: 2 header bytes,
        /// 16 mask bytes, 20 reserved bytes.
        /// </summary>
        internal struct TAG_MASK
        {
            /// <summary>
            /// Header byte sent from TagMask.BitLength; on read it is overwritten before the
            /// TagMask is built.
            /// </summary>
            public byte cBitLen;
            public byte cBitStartOffset;
            public byte cTagMask0;
            public byte cTagMask1;
            public byte cTagMask2;
            public byte cTagMask3;
            public byte cTagMask4;
            public byte cTagMask5;
            public byte cTagMask6;
            public byte cTagMask7;
            public byte cTagMask8;
            public byte cTagMask9;
            public byte cTagMask10;
            public byte cTagMask11;
            public byte cTagMask12;
            public byte cTagMask13;
            public byte cTagMask14;
            public byte cTagMask15;

            /// <summary>
            /// Never set in managed code; the setter leaves them zero by building a fresh TAG_MASK.
            /// </summary>
            public byte dwReserved0;
            public byte dwReserved1;
            public byte dwReserved2;
            public byte dwReserved3;
            public byte dwReserved4;
            public byte dwReserved5;
            public byte dwReserved6;
            public byte dwReserved7;
            public byte dwReserved8;
            public byte dwReserved9;
            public byte dwReserved10;
            public byte dwReserved11;
            public byte dwReserved12;
            public byte dwReserved13;
            public byte dwReserved14;
            public byte dwReserved15;
            public byte dwReserved16;
            public byte dwReserved17;
            public byte dwReserved18;
            public byte dwReserved19;
        }

        /// <summary>
        /// The native side writes the state through the pointer, so the target must stay pinned for
        /// the call.
        /// </summary>
        [DllImport("RFIDAPI32.dll")]
        private unsafe static extern int RFID_GetPowerState(int hReader, bool* pbPowerState);

        [DllImport("RFIDAPI32.dll")]
        private static extern int RFID_SetPowerState(int hReader, bool bPowerState);

        [DllImport("RFIDAPI32.dll")]
        private unsafe static extern int RFID_SetTagMask(int hReader, TAG_MASK* pTagMask);

        [DllImport("RFIDAPI32.dll")]
        private unsafe static extern int RFID_GetTagMask(int hReader, TAG_MASK* pTagMask);

        readonly Reader CurrentReader;
        /// <summary>
        /// Replaced by a new TagMask on every Mask read, so earlier returned masks are not updated.
        /// </summary>
        TagMask Rfid_Mask;
        /// <summary>
        /// Last value given to the PowerMode setter; the getter uses it to seed pPower_Mode.
        /// </summary>
        bool iPowerMode;

        internal int hReader;

        /// <summary>
        /// Scratch record filled by RFID_GetTagMask or built by the Mask setter, then passed by
        /// pointer.
        /// </summary>
        internal TAG_MASK PrvWin32Tag_MASK;
        /// <summary>
        /// Target of the native power query; the getter returns its value after the call.
        /// </summary>
        internal bool pPower_Mode;

        public RFIDParams(Reader reader)
        {
            CurrentReader = reader;
        }

        /// <summary>
        /// The getter queries the power state and returns what the device reported.
        /// </summary>
        public bool PowerMode
        {
            get
            {
                // If the native call writes nothing, the getter returns the last value set, or
                // false before any set.
                RFID_GetPowerState(iPowerMode);

                return pPower_Mode;
            }


            set
            {
                iPowerMode = value;

                RFID_SetPowerState(iPowerMode);
            }
        }

        public TagMask Mask
        {
            get
            {
                RFID_GetTagMask();

                // A new array on each read, so the returned mask shares no buffer with the native
                // record.
                byte[] mask = new byte[16];
                mask[0] = PrvWin32Tag_MASK.cTagMask0;
                mask[1] = PrvWin32Tag_MASK.cTagMask1;
                mask[2] = PrvWin32Tag_MASK.cTagMask2;
                mask[3] = PrvWin32Tag_MASK.cTagMask3;
                mask[4] = PrvWin32Tag_MASK.cTagMask4;
                mask[5] = PrvWin32Tag_MASK.cTagMask5;
                mask[6] = PrvWin32Tag_MASK.cTagMask6;
                mask[7] = PrvWin32Tag_MASK.cTagMask7;
                mask[8] = PrvWin32Tag_MASK.cTagMask8;
                mask[9] = PrvWin32Tag_MASK.cTagMask9;
                mask[10] = PrvWin32Tag_MASK.cTagMask10;
                mask[11] = PrvWin32Tag_MASK.cTagMask11;
                mask[12] = PrvWin32Tag_MASK.cTagMask12;
                mask[13] = PrvWin32Tag_MASK.cTagMask13;
                mask[14] = PrvWin32Tag_MASK.cTagMask14;
                mask[15] = PrvWin32Tag_MASK.cTagMask15;

                // The bit length returned is always 32, whatever the native call gave.
                PrvWin32Tag_MASK.cBitLen = 32;

                Rfid_Mask = new TagMask(PrvWin32Tag_MASK.cBitLen, PrvWin32Tag_MASK.cBitStartOffset, mask);

                return Rfid_Mask;
            }

            set
            {
                // Starting from a new struct clears any data left by an earlier Mask read.
                PrvWin32Tag_MASK = new TAG_MASK();
                PrvWin32Tag_MASK.cBitLen = value.BitLength;
                // Start offset is always sent as 16; the TagMask offset is not used.
                PrvWin32Tag_MASK.cBitStartOffset = 16;
                // MaskBytes must hold at least 16 entries, or indexing throws
                // IndexOutOfRangeException before the native call is made.
                PrvWin32Tag_MASK.cTagMask0 = value.MaskBytes[0];
                PrvWin32Tag_MASK.cTagMask1 = value.MaskBytes[1];
                PrvWin32Tag_MASK.cTagMask2 = value.MaskBytes[2];
                PrvWin32Tag_MASK.cTagMask3 = value.MaskBytes[3];
                PrvWin32Tag_MASK.cTagMask4 = value.MaskBytes[4];
                PrvWin32Tag_MASK.cTagMask5 = value.MaskBytes[5];
                PrvWin32Tag_MASK.cTagMask6 = value.MaskBytes[6];
                PrvWin32Tag_MASK.cTagMask7 = value.MaskBytes[7];
                PrvWin32Tag_MASK.cTagMask8 = value.MaskBytes[8];
                PrvWin32Tag_MASK.cTagMask9 = value.MaskBytes[9];
                PrvWin32Tag_MASK.cTagMask10 = value.MaskBytes[10];
                PrvWin32Tag_MASK.cTagMask11 = value.MaskBytes[11];
                PrvWin32Tag_MASK.cTagMask12 = value.MaskBytes[12];
                PrvWin32Tag_MASK.cTagMask13 = value.MaskBytes[13];
                PrvWin32Tag_MASK.cTagMask14 = value.MaskBytes[14];
                PrvWin32Tag_MASK.cTagMask15 = value.MaskBytes[15];

                // The mask reaches the device only here, after all 16 bytes are copied in.
                RFID_SetTagMask();
            }
        }

        /// <summary>
        /// The native call writes into pPower_Mode; the argument only initialises that field.
        /// </summary>
        private unsafe void RFID_GetPowerState(bool Power_Mode)
        {
            pPower_Mode = Power_Mode;

            // The field lives inside a heap object, so fixed keeps the GC from moving it while
            // native code writes to it.
            fixed (bool* i = &pPower_Mode)
            {
                RFID_GetPowerState(hReader, i);
            }
        }


        private void RFID_SetPowerState(bool Power_Mode)
        {
            RFID_SetPowerState(hReader, Power_Mode);
        }

        private unsafe void RFID_SetTagMask()
        {
            // Pins the whole record so the native call sees its fields in the order they are
            // declared.
            fixed (TAG_MASK* i = &PrvWin32Tag_MASK)
            {
                RFID_SetTagMask(hReader, i);
            }
        }

        private unsafe void RFID_GetTagMask()
        {
            // The native call overwrites the record in place, and the Mask getter then copies from
            // it.
            fixed (TAG_MASK* i = &PrvWin32Tag_MASK)
            {
                RFID_GetTagMask(hReader, i);
            }
        }

    }

}
