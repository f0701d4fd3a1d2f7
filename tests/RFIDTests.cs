/*
 * Checks the RFID reader against tags that RFIDSTUB_SetField places in the field and a trigger
 * that RFIDSTUB_Trigger presses and releases. xUnit builds a new RFIDTests for each test, so every
 * test gets its own open Reader, which Dispose closes afterwards. Inventory follows the pattern of
 * a device program: one Read, then a ReadNotify handler that reads again until the count is
 * reached, with a timeout on the wait. The MiFare tests check AccessResult after each access.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using TORVOTEC.RFID;
using Xunit;

namespace TORVOTEC.Tests
{
    public class RFIDTests : IDisposable
    {
        // The RFID stand-in's own exports, playing the tags in the field and the trigger.
        [DllImport("RFIDAPI32.dll")]
        static extern int RFIDSTUB_SetField(byte[] uids, byte[] lengths, int count);

        [DllImport("RFIDAPI32.dll")]
        static extern int RFIDSTUB_Trigger(int pressed);

        /// <summary>
        /// A 4-byte and a 7-byte UID, so the tests cover both lengths.
        /// </summary>
        static readonly byte[] FirstUid = { 0xE2, 0x80, 0x11, 0x05 };
        static readonly byte[] SecondUid = { 0x04, 0xA1, 0xB2, 0xC3, 0xD4, 0x5E, 0x6F };
        static readonly byte[] FactoryKey = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
        /// <summary>
        /// Every wait uses this, so a missing event fails the test after ten seconds instead of
        /// hanging it.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        readonly Reader reader = new Reader();

        public void Dispose()
        {
            reader.Dispose();
        }

        /// <summary>
        /// Concatenates the UIDs and sends one length byte per tag; with no arguments the field
        /// becomes empty.
        /// </summary>
        static void SetField(params byte[][] uids)
        {
            List<byte> all = new List<byte>();
            foreach (byte[] uid in uids)
            {
                all.AddRange(uid);
            }
            Assert.Equal(0, RFIDSTUB_SetField(all.ToArray(), Array.ConvertAll(uids, u => (byte)u.Length), uids.Length));
        }

        // Reads as a device program does: each ReadNotify calls Read again, until reads are done.
        ReaderData Inventory(int reads)
        {
            ReaderData data = new ReaderData();
            ManualResetEvent finished = new ManualResetEvent(false);
            int done = 0;
            reader.ReadNotify += (sender, e) =>
            {
                // The first Read comes from the caller, so done counts notifications. For reads =
                // 3, the first two notifications start reads and the third sets finished, making
                // three reads in all.
                if (++done < reads)
                    reader.Actions.Read(data);
                else
                    finished.Set();
            };

            // The handler is attached before this first Read, so no notification can arrive
            // unhandled.
            reader.Actions.Read(data);

            Assert.True(finished.WaitOne(Timeout));
            return data;
        }

        [Fact]
        public void AnOpenReaderIsIdleAndClosingItReleasesTheTrigger()
        {
            Assert.False(reader.Info.IsBusy);
            Assert.Equal("1.0.0", reader.Version.APIVersion);
            // A 0 from the trigger call means a reader holds the trigger; after Dispose the same
            // call is expected to return nonzero.
            Assert.Equal(0, RFIDSTUB_Trigger(0));

            reader.Dispose();

            Assert.NotEqual(0, RFIDSTUB_Trigger(1));

            // Closing through Actions, before any read.
            Reader other = new Reader();
            Assert.Equal(0, RFIDSTUB_Trigger(0));
            // Actions.Dispose is expected to close the reader the same way Reader.Dispose does.
            other.Actions.Dispose();
            Assert.NotEqual(0, RFIDSTUB_Trigger(1));
        }

        [Fact]
        public void AnInventoryCountsTheReadsOfEachTagInTheField()
        {
            SetField(FirstUid, SecondUid);
            reader.Actions.Enable();

            // Three reads over two tags. The asserts expect the first tag read twice and the
            // second once, one tag per read taken in turn. NewTags is expected to be 0, since the
            // third read found a tag already listed.
            ReaderData data = Inventory(3);

            Assert.Same(data, reader.GetNextReaderData());
            Assert.False(reader.Info.IsBusy);
            Assert.Equal(Results.RFID_GET_TAG_DONE, data.Result);
            Assert.Equal(3, data.TagList.TotalReads);
            Assert.Equal(2, data.TagList.TotalTags);
            Assert.Equal(0, data.TagList.NewTags);
            Assert.Equal("E2801105", data.TagList[0].ToString());
            Assert.Equal("tag E2801105", string.Format("tag {0}", data.TagList[0]));
            Assert.Equal(2, data.TagList[0].ReadCount);
            Assert.Equal("04A1B2C3D45E6F", data.TagList[1].ToString());
            Assert.Equal(1, data.TagList[1].ReadCount);
            Assert.Equal(7, data.TagList[1].DataLength);

            // ClearInventory empties the list at once, and the indexer then gives null rather than
            // throwing. The next read lands on the second tag and counts it as new.
            data.ClearInventory = true;

            Assert.Equal(0, data.TagList.TotalTags);
            Assert.Null(data.TagList[0]);
            reader.Actions.Read(data);
            Assert.Equal(1, data.TagList.NewTags);
            Assert.Equal("04A1B2C3D45E6F", data.TagList[0].ToString());
        }

        [Fact]
        public void AReadCountsNothingWhileDisabledOrWithAnEmptyField()
        {
            SetField(FirstUid);
            ReaderData data = new ReaderData();

            // The reader is not enabled yet, so the read yields no ReaderData at all.
            reader.Actions.Read(data);
            Assert.Null(reader.GetNextReaderData());

            // With an empty field the enabled reader finds nothing; after Disable a tag in the
            // field is still not counted.
            SetField();
            reader.Actions.Enable();
            reader.Actions.Read(data);
            Assert.Equal(0, data.TagList.TotalReads);
            Assert.Equal(0, data.TagList.TotalTags);

            SetField(FirstUid);
            reader.Actions.Disable();
            reader.Actions.Read(data);
            Assert.Equal(0, data.TagList.TotalReads);
        }

        [Fact]
        public void TheTriggerReportsPressAndReleaseThenARead()
        {
            List<TriggerEventArgs> triggers = new List<TriggerEventArgs>();
            int triggersBeforeRead = -1;
            ManualResetEvent pressed = new ManualResetEvent(false);
            ManualResetEvent read = new ManualResetEvent(false);
            // Press and release each raise TriggerNotify. The read handler records how many had
            // arrived, and 2 shows the read follows the release.
            reader.TriggerNotify += (sender, e) =>
            {
                triggers.Add(e);
                pressed.Set();
            };
            reader.ReadNotify += (sender, e) =>
            {
                triggersBeforeRead = triggers.Count;
                read.Set();
            };

            // The Reader reads the trigger's state when the message is handled, so the release
            // comes once the press has been reported, as a person's finger would.
            Assert.Equal(0, RFIDSTUB_Trigger(1));
            Assert.True(pressed.WaitOne(Timeout));
            Assert.Equal(0, RFIDSTUB_Trigger(0));

            Assert.True(read.WaitOne(Timeout));
            Assert.Equal(2, triggersBeforeRead);
            Assert.Equal(TriggerState.STAGE2, triggers[0].NewState);
            Assert.Equal(TriggerState.RELEASED, triggers[0].PreviousState);
            Assert.Equal(TriggerState.RELEASED, triggers[1].NewState);
            Assert.Equal(TriggerState.STAGE2, triggers[1].PreviousState);
        }

        [Fact]
        public void AMiFareBlockIsWrittenAndReadBack()
        {
            SetField(FirstUid);
            byte[] full = new byte[16];
            for (int i = 0; i < 16; i++)
            {
                full[i] = (byte)(0x10 + i);
            }

            // Writes the full 16-byte block with KEY_A, then three bytes with KEY_B and the same
            // key. The read back shows the short write replaced only bytes 0 to 2.
            reader.Actions.ProgramTags(FirstUid, 4, full, 16, 4, AuthMode.KEY_A, FactoryKey);
            Assert.Equal(RFIDResults.SUCCESS, reader.Actions.AccessResult);
            reader.Actions.ProgramTags(FirstUid, 4, new byte[] { 1, 2, 3 }, 3, 4, AuthMode.KEY_B, FactoryKey);
            Assert.Equal(RFIDResults.SUCCESS, reader.Actions.AccessResult);

            byte[] block = reader.Actions.ReadTag(FirstUid, 4, 16, 4, AuthMode.KEY_A, FactoryKey);

            Assert.Equal(RFIDResults.SUCCESS, reader.Actions.AccessResult);
            full[0] = 1;
            full[1] = 2;
            full[2] = 3;
            Assert.Equal(full, block);
        }

        [Fact]
        public void AWrongKeyOrTagIdRefusesTheAccess()
        {
            SetField(FirstUid);

            // With a key other than FactoryKey the read times out and returns 16 zero bytes.
            byte[] block = reader.Actions.ReadTag(FirstUid, 4, 16, 4, AuthMode.KEY_A, new byte[6]);
            Assert.Equal(RFIDResults.RFID_COMMAND_TIMEOUT, reader.Actions.AccessResult);
            Assert.Equal(new byte[16], block);

            // SecondUid is not in the field, so its tag ID does not match. The read that follows
            // shows a refused access leaves the tag usable.
            reader.Actions.ProgramTags(SecondUid, 4, new byte[] { 9 }, 1, 4, AuthMode.KEY_A, FactoryKey);
            Assert.Equal(RFIDResults.RFID_TAGID_NOTMATCH, reader.Actions.AccessResult);
            reader.Actions.ReadTag(FirstUid, 4, 16, 4, AuthMode.KEY_A, FactoryKey);
            Assert.Equal(RFIDResults.SUCCESS, reader.Actions.AccessResult);
        }

        [Fact]
        public void PowerModeAndMaskAreReadFromTheDevice()
        {
            SetField(FirstUid);
            // PowerMode reads back true but is expected false after a ReadTag, so the getter
            // reports the device's value rather than the one set.
            reader.Parameters.PowerMode = true;
            Assert.True(reader.Parameters.PowerMode);

            reader.Actions.ReadTag(FirstUid, 4, 16, 1, AuthMode.KEY_A, FactoryKey);
            Assert.False(reader.Parameters.PowerMode);

            byte[] mask = new byte[16];
            mask[0] = 0xE2;
            mask[1] = 0x80;
            // The mask is set, the reader is closed, and a new Reader reads the mask back;
            // BitLength is expected to be 32.
            reader.Parameters.Mask = new TagMask(16, 0, mask);
            reader.Dispose();

            Reader again = new Reader();
            try
            {
                TagMask read = again.Parameters.Mask;
                Assert.Equal(mask, read.MaskBytes);
                Assert.Equal(32, read.BitLength);
            }
            finally
            {
                again.Dispose();
            }
        }
    }
}
