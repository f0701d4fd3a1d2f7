/*
 * Holds one tag entry: a 16-byte ID buffer with its used length, antenna number, read count and
 * last-seen time. Status and Type are fixed in the constructor and have no setters. ToString turns
 * the ID into a hex string.
 */
using System;
using System.Text;

namespace TORVOTEC.RFID
{
    public class Tag
    {
        byte Rfid_AntennaNumber;
        byte Rfid_DataLength;
        byte Rfid_ReadCount;
        DateTime Rfid_DateTime;
        /// <summary>
        /// Readonly and set only in the constructor, so every Tag reports RFID_GETTAG_OK.
        /// </summary>
        readonly TagStatus Rfid_Status;
        readonly Types Rfid_TagTypes;
        /// <summary>
        /// Always 16 bytes; entries shorter than DataLength are zero-padded by Actions.Read.
        /// </summary>
        byte[] Rfid_TagId = new byte[16];

        public Tag()
        {
            Rfid_Status = TagStatus.RFID_GETTAG_OK;
            // Every Tag reports EPC_CLASS1, whatever reader produced it.
            Rfid_TagTypes = Types.EPC_CLASS1;
        }

        public enum Types
        {
            EPC_CLASS0,
            EPC_CLASS0PLUS,
            EPC_CLASS1,
            EPC_CLASSG2,
            OTHER
        }

        public byte AntennaNumber
        {
            get
            {
                return Rfid_AntennaNumber;
            }

            set
            {
                Rfid_AntennaNumber = value;
            }
        }

        public byte DataLength
        {
            get
            {
                return Rfid_DataLength;
            }

            set
            {
                Rfid_DataLength = value;
            }
        }

        public DateTime LastSeen
        {
            get
            {
                return Rfid_DateTime;
            }

            set
            {
                Rfid_DateTime = value;
            }
        }

        public byte ReadCount
        {
            get
            {
                return Rfid_ReadCount;
            }

            set
            {
                Rfid_ReadCount = value;
            }
        }

        public TagStatus Status
        {
            get
            {
                return Rfid_Status;
            }
        }

        public byte[] TagID
        {
            get
            {
                return Rfid_TagId;
            }

            set
            {
                // Replaces the buffer without a length check, and later ToString calls follow the
                // new array's length.
                Rfid_TagId = value;
            }
        }

        public Types Type
        {
            get
            {
                return Rfid_TagTypes;
            }
        }

        /// <summary>
        /// Hex of ID bytes up to the first zero byte, e.g. 0xE2, 0x00, 0x10 gives "E2"; a zero
        /// first byte gives an empty string.
        /// </summary>
        public override string ToString()
        {
            string hexString = string.Empty;

            if (Rfid_TagId[0] != 0)
            {
                StringBuilder hex = new StringBuilder();
                // Bounded by the array's own length, so a full ID with no zero byte yields all 16
                // bytes.
                for (int i = 0; i < TagID.Length; i++)
                {
                    if (Rfid_TagId[i] == 0)
                    {
                        break;
                    }
                    // X2 gives two uppercase digits per byte, e.g. 0x0A gives "0A".
                    hex.Append(Rfid_TagId[i].ToString("X2"));
                }

                hexString = hex.ToString();
            }

            return hexString;
        }
    }
}
