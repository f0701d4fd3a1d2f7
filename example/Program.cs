/*
 * Drives the notification outputs, one barcode decoder option, an RFID inventory and a MiFare
 * block write and read, in that order. The command line gives the block bytes and the tag UIDs,
 * which go to RFIDSTUB_SetField before any reader is opened. A trigger press and release start the
 * inventory. The ReadNotify handler keeps it going through one shared ReaderData until a counter
 * runs out. The first UID is then written and read back. Main returns 1 when arguments are missing
 * and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using TORVOTEC.Barcode;
using TORVOTEC.Notification;
using TORVOTEC.RFID;
using RFIDReader = TORVOTEC.RFID.Reader;
using ScannerReader = TORVOTEC.Barcode.Reader;

namespace TORVOTEC.Example
{
    /// <summary>
    /// Uses each part of the SDK once, as a program on the device would. The RFID stand-in's own
    /// export puts the tags given on the command line in front of the reader.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Takes every UID laid end to end in uids, with one length byte per tag in lengths; count
        /// is the number of tags, and the lengths mark where each UID ends.
        /// </summary>
        [DllImport("RFIDAPI32.dll")]
        static extern int RFIDSTUB_SetField(byte[] uids, byte[] lengths, int count);

        [DllImport("RFIDAPI32.dll")]
        static extern int RFIDSTUB_Trigger(int pressed);

        /// <summary>
        /// Number of further reads the ReadNotify handler starts before it ends the inventory.
        /// </summary>
        const int InventoryReads = 5;
        const byte Block = 4;
        /// <summary>
        /// The same block and this six-byte key go with KEY_A to both MiFare calls, so the read
        /// addresses the block just written.
        /// </summary>
        static readonly byte[] FactoryKey = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

        static int Main(string[] args)
        {
            // Needs the block bytes and at least one UID, because uids[0] is used for the MiFare
            // calls.
            if (args.Length < 2)
            {
                Console.WriteLine("usage: TORVOTECExample.exe BLOCK-BYTES TAG-UID [TAG-UID ...]   (all in hex, e.g. 48656C6C6F E2801105 04A1B2C3D45E6F)");
                return 1;
            }
            byte[] blockData = FromHex(args[0]);
            List<byte[]> uids = new List<byte[]>();
            List<byte> field = new List<byte>();
            // The list index trails the argument index by one, since args[0] holds the block
            // bytes.
            for (int i = 1; i < args.Length; i++)
            {
                uids.Add(FromHex(args[i]));
                field.AddRange(uids[i - 1]);
            }
            // For E2801105 04A1B2C3D45E6F, field holds 11 bytes, lengths are 4 and 7, and the
            // count is 2.
            RFIDSTUB_SetField(field.ToArray(), uids.ConvertAll(u => (byte)u.Length).ToArray(), uids.Count);

            // Notification
            foreach (Device device in Device.AvailableDevices)
            {
                Console.WriteLine("Notification output {0}: {1} ({2})", device.ObjectIndex, device.FriendlyName, device.ObjectType);
            }
            // Indexes 0 and 1 are the first two outputs AvailableDevices lists; the notification
            // tests expect them to be the green and red LEDs.
            new LED(Device.AvailableDevices[0]).State = NotifyState.ON;
            LED red = new LED(Device.AvailableDevices[1]);
            // Timing is set before State becomes CYCLE, the order the notification tests use for a
            // cycle with these values.
            red.OnDuration = 500;
            red.OffDuration = 250;
            red.CycleCount = 3;
            red.State = NotifyState.CYCLE;
            Console.WriteLine("Red LED cycling: {0} ms on, {1} ms off, {2} times", red.OnDuration, red.OffDuration, red.CycleCount);

            // Barcode
            ScannerReader scanner = new ScannerReader();
            // The read-back uses a fresh object, so the printed value comes from the scanner, as
            // the barcode tests expect, not from the object that set it.
            new dpCODE128(scanner).EAN128 = true;
            Console.WriteLine("Code 128 EAN128 set, read back from the scanner: {0}", new dpCODE128(scanner).EAN128);

            // RFID: the trigger's release starts an inventory that each ReadNotify carries on.
            RFIDReader reader = new RFIDReader();
            // One ReaderData serves every read, so its TagList gathers the counts of the whole
            // inventory.
            ReaderData data = new ReaderData();
            ManualResetEvent triggered = new ManualResetEvent(false);
            ManualResetEvent inventoryDone = new ManualResetEvent(false);
            int reads = 0;
            reader.TriggerNotify += (sender, e) =>
            {
                Console.WriteLine("Trigger: {0} -> {1}", e.PreviousState, e.NewState);
                triggered.Set();
            };
            reader.ReadNotify += (sender, e) =>
            {
                // The read started by the release brings the first call with reads at 0. Reads 0
                // to 4 each start another read, so six notifications arrive in all. The one with
                // reads at 5 sets inventoryDone.
                if (reads++ < InventoryReads)
                    reader.Actions.Read(data);
                else
                    inventoryDone.Set();
            };
            // Enable comes first, since a read while disabled counts nothing.
            reader.Actions.Enable();
            // The release waits for the press notification. Both waits go on after their timeout
            // even if no event came.
            RFIDSTUB_Trigger(1);
            triggered.WaitOne(5000);
            RFIDSTUB_Trigger(0);
            inventoryDone.WaitOne(10000);
            reader.Actions.Disable();

            // GetNextReaderData hands back the ReaderData passed to Read, so this TagList is the
            // one data gathered.
            TagList tags = reader.GetNextReaderData().TagList;
            Console.WriteLine("Inventory: {0} reads, {1} tags", tags.TotalReads, tags.TotalTags);
            for (int i = 0; i < tags.TotalTags; i++)
            {
                Console.WriteLine("  tag {0}: read {1} times", tags[i].ToString(), tags[i].ReadCount);
            }

            byte[] firstUid = uids[0];
            // Arguments are UID, UID length, data, data length, block, key type and key;
            // AccessResult reports the outcome of the latest call only.
            reader.Actions.ProgramTags(firstUid, (byte)firstUid.Length, blockData, (byte)blockData.Length, Block, AuthMode.KEY_A, FactoryKey);
            Console.WriteLine("MiFare block {0} written: {1}", Block, reader.Actions.AccessResult);
            // 16 is the number of bytes asked for, a whole block.
            byte[] block = reader.Actions.ReadTag(firstUid, (byte)firstUid.Length, 16, Block, AuthMode.KEY_A, FactoryKey);
            Console.WriteLine("MiFare block {0} read: {1} ({2})", Block, BitConverter.ToString(block), reader.Actions.AccessResult);

            // Disposing the reader releases the trigger. The NotifyObject made next exists only
            // for its Dispose, which the notification tests expect to switch every output off.
            reader.Dispose();
            new NotifyObject().Dispose();
            return 0;
        }

        /// <summary>
        /// Each pair of hex digits becomes one byte, so E280 yields 0xE2, 0x80; Convert.ToByte
        /// throws FormatException on a pair that is not hex.
        /// </summary>
        static byte[] FromHex(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            }
            return bytes;
        }
    }
}
