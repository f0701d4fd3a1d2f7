/*
 * Holds a tag mask made of a bit length, a bit start offset and mask bytes. The offset is fixed at
 * construction, while the length and the bytes can be replaced.
 */
namespace TORVOTEC.RFID
{
    public class TagMask
    {
        byte InternalBitLength;
        readonly byte InternalBitStartOffset;
        byte[] InternalMaskBytes;

        internal int hReader;

        public TagMask(byte BitLength, byte BitStartOffset, byte[] MaskBytes)
        {
            InternalBitLength = BitLength;
            InternalBitStartOffset = BitStartOffset;
            // Keeps the caller's array rather than a copy, so later changes to that array show
            // through MaskBytes.
            InternalMaskBytes = MaskBytes;
        }

        public byte[] MaskBytes
        {
            get
            {
                return InternalMaskBytes;
            }
            set
            {
                InternalMaskBytes = value;
            }
        }

        public byte BitLength
        {
            get
            {
                return InternalBitLength;
            }
            set
            {
                InternalBitLength = value;
            }
        }

    }
}
