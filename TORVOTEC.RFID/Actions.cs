/*
 * Wraps the native reader library's tag calls for one Reader. Read polls a single tag ID into a
 * caller's ReaderData inventory, and ReadTag and ProgramTags authenticate to a MiFare block and
 * then read or write it. Every native call goes through hReader, which the Reader constructor
 * copies in after it opens the device. Read does nothing until Enable is called; it sets the
 * shared Info busy flag around the poll and ends by posting a read message that Reader turns into
 * its ReadNotify event. ReadTag and ProgramTags report their outcome through AccessResult instead
 * of throwing, and switch reader power on and off around each access.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace TORVOTEC.RFID
{
    public class Actions
    {
        /// <summary>
        /// Eight 16-bit fields in the order of the Win32 SYSTEMTIME structure, embedded in TYPE_TAG
        /// so the native layout lines up.
        /// </summary>
        internal struct SystemTime
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }
        /// <summary>
        /// Filled in place by RFID_GetTagID through a pointer, so the order and sizes of the fields
        /// must stay as they are. The sixteen ID bytes are separate fields because C# does not
        /// allow a managed array field in a struct that is used through a pointer.
        /// </summary>
        internal struct TYPE_TAG
        {
            public byte status;
            public byte antennaNum;
            /// <summary>
            /// Number of valid ID bytes; Read treats 0 as no tag seen.
            /// </summary>
            public byte dataLength;
            public byte tagID0;
            public byte tagID1;
            public byte tagID2;
            public byte tagID3;
            public byte tagID4; 
            public byte tagID5;
            public byte tagID6;
            public byte tagID7;
            public byte tagID8;
            public byte tagID9;
            public byte tagID10;
            public byte tagID11;
            public byte tagID12;
            public byte tagID13;
            public byte tagID14;
            public byte tagID15;
            public SystemTime lastSeen;
            public byte readCount;
            public uint dwType;
            public uint dwFormat;
            public uint dwOperationStatus;
            public ushort wStatusDetail;
            public ushort wReserved1;
            public uint dwReserved4;
            public uint dwReserved;
        }

        [DllImport("RFIDAPI32.dll")]
        private static extern int RFID_SetPowerState(int hReader, bool bPowerState);

        [DllImport("RFIDAPI32.dll")]
        private unsafe static extern int RFID_MiFare_Read(int hReader, byte blockAddress, byte* pData, byte byteCount);

        [DllImport("RFIDAPI32.dll")]
        private unsafe static extern int RFID_MiFare_Write(int hReader, byte blockAddress, byte* pData, byte byteCount);

        [DllImport("RFIDAPI32.dll")]
        private unsafe static extern int RFID_MiFare_Authentication(int hReader, AuthMode authMode, byte* pKey, byte* pUID, byte blockAddress);
        
        [DllImport("RFIDAPI32.dll")]
        private unsafe static extern int RFID_GetTagID(int hReader, TYPE_TAG* pTag);

        Reader CurrentReader;

        /// <summary>
        /// Receives the last native tag poll; the Reader constructor replaces it with a zeroed
        /// struct.
        /// </summary>
        internal TYPE_TAG PrvWin32Tag;

        /// <summary>
        /// Set by each Read to the ReaderData passed in; Reader.GetNextReaderData hands this same
        /// object back.
        /// </summary>
        internal ReaderData CurrentReaderData;

        /// <summary>
        /// Outcome of the last ReadTag or ProgramTags, exposed through AccessResult; it is SUCCESS
        /// before any access.
        /// </summary>
        RFIDResults PrvAccessResult = RFIDResults.SUCCESS;

        /// <summary>
        /// Native reader handle, copied in by the Reader constructor after the device is opened; 0
        /// until then.
        /// </summary>
        internal int hReader;

        /// <summary>
        /// Gate for Read: while false, Read returns without touching the reader or the ReaderData.
        /// It starts false, so Enable must be called first.
        /// </summary>
        bool Enabled;


        public Actions(Reader Caller)
        {
            CurrentReader = Caller;
        }

        ~Actions()
        {
            // A little security for the instance
            CurrentReader = null;
        }

        /// <summary>
        /// Disposes the owning Reader too, which closes the native handles, so the Reader cannot be
        /// used afterwards. A second call throws NullReferenceException because CurrentReader is
        /// already null.
        /// </summary>
        public void Dispose()
        {
            CurrentReader.Dispose();
            CurrentReader = null;
            if (CurrentReaderData != null)
                CurrentReaderData.Dispose();
            CurrentReaderData = null;
        }


        public void Enable()
        {
            Enabled = true;
            
        }

        public void Disable()
        {
            Enabled = false;
            
        }

        public void Flush()
        {
            
        }

        public ReaderData NewReaderData()
        {
            return new ReaderData();
        }
       
        /// <summary>
        /// Polls one tag and merges it into the inventory of rd. If the tag's first four ID bytes
        /// equal those of a stored entry, that entry's ReadCount and LastSeen are updated;
        /// otherwise the tag takes the next free slot while capacity remains. The result arrives
        /// later: the method posts a read message whose handling raises Reader.ReadNotify, and
        /// rd.Result becomes RFID_GET_TAG_DONE.
        /// </summary>
        public void Read(ReaderData rd)
        {
            if (Enabled)
            {

                Tag tmpTag;
                int ArrayCounter;
                bool TagMatchFlag = false;
                // Stored so that Reader.GetNextReaderData returns this same object inside the
                // ReadNotify handler.
                CurrentReaderData = rd;


                // Fills PrvWin32Tag in place; the code below judges the poll only by its
                // dataLength.
                RFID_GetTagID();
                
                CurrentReader.pInfo.PrvIsBusy = true;

                // Next free slot, which equals the number of entries already stored.
                ArrayCounter = CurrentReaderData.InternalAddNewTagNum;

                tmpTag = new Tag();

                tmpTag.TagID[0] = PrvWin32Tag.tagID0;
                tmpTag.TagID[1] = PrvWin32Tag.tagID1;
                tmpTag.TagID[2] = PrvWin32Tag.tagID2;
                tmpTag.TagID[3] = PrvWin32Tag.tagID3;
                tmpTag.TagID[4] = PrvWin32Tag.tagID4;
                tmpTag.TagID[5] = PrvWin32Tag.tagID5;
                tmpTag.TagID[6] = PrvWin32Tag.tagID6;
                tmpTag.TagID[7] = PrvWin32Tag.tagID7;
                tmpTag.TagID[8] = PrvWin32Tag.tagID8;
                tmpTag.TagID[9] = PrvWin32Tag.tagID9;
                tmpTag.TagID[10] = PrvWin32Tag.tagID10;
                tmpTag.TagID[11] = PrvWin32Tag.tagID11;
                tmpTag.TagID[12] = PrvWin32Tag.tagID12;
                tmpTag.TagID[13] = PrvWin32Tag.tagID13;
                tmpTag.TagID[14] = PrvWin32Tag.tagID14;
                tmpTag.TagID[15] = PrvWin32Tag.tagID15;

                // NewTags describes only this call: 1 if a new entry was added, otherwise 0.
                CurrentReaderData.TagList.NewTags = 0;

                // When dataLength is 0 nothing was seen, and the counters and the inventory stay
                // as they are.
                if (PrvWin32Tag.dataLength != 0)
                {
                    // Counts every poll that saw a tag, including repeats and tags that no longer
                    // fit.
                    CurrentReaderData.TagList.TotalReadsNum++;

                    if (ArrayCounter >= 1)
                    {
                        // Searches from the newest entry back to the oldest. Only ID bytes 0 to 3
                        // are compared, so two tags that share their first four bytes count as one
                        // entry.
                        for (int tmpCounter = ArrayCounter - 1; tmpCounter >= 0; tmpCounter--)
                        {

                            if ((tmpTag.TagID[0] != CurrentReaderData.TagList.TagArray[tmpCounter].TagID[0]) |
                            (tmpTag.TagID[1] != CurrentReaderData.TagList.TagArray[tmpCounter].TagID[1]) |
                            (tmpTag.TagID[2] != CurrentReaderData.TagList.TagArray[tmpCounter].TagID[2]) |
                            (tmpTag.TagID[3] != CurrentReaderData.TagList.TagArray[tmpCounter].TagID[3]))
                            {
                                tmpTag.DataLength = PrvWin32Tag.dataLength;

                            }
                            else
                            {
                                tmpTag.DataLength = PrvWin32Tag.dataLength;

                                // The byte cast keeps the count in the range 0 to 255; in the
                                // default unchecked context a 256th read of one tag wraps it to 0.
                                CurrentReaderData.TagList.TagArray[tmpCounter].ReadCount = (byte)(CurrentReaderData.TagList.TagArray[tmpCounter].ReadCount + 1);
                                CurrentReaderData.TagList.TagArray[tmpCounter].LastSeen = DateTime.Now;
                                CurrentReaderData.TagList.TagArray[tmpCounter].DataLength = tmpTag.DataLength;
                                TagMatchFlag = true;
                                break;
                            }
                        }
                    }


                    if (ArrayCounter == 0)
                    {
                        tmpTag.DataLength = PrvWin32Tag.dataLength;
                    }

                    // Adds a new entry only when nothing matched and room is left. With the
                    // default capacity of 20, slots 0 to 19 fill up; a 21st distinct tag is then
                    // counted in TotalReads but not stored.
                    if (((TagMatchFlag == false) & (ArrayCounter < CurrentReaderData.PrvNumOfTagObject)))
                    {

                        // InternalTagList and TagList are the same object, so the new Tag created
                        // here is the one filled below through TagList.
                        CurrentReaderData.InternalTagList.TagArray[ArrayCounter] = new Tag(); 

                        if (tmpTag.DataLength > 0)
                        {
                            CurrentReaderData.TagList.TotalTagsNum++;
                            CurrentReaderData.TagList.TagArray[ArrayCounter].ReadCount = 1;
                            CurrentReaderData.TagList.TagArray[ArrayCounter].LastSeen = DateTime.Now;
                            CurrentReaderData.TagList.TagArray[ArrayCounter].DataLength = tmpTag.DataLength;

                            // Copies dataLength ID bytes and zeroes the rest up to 16. For
                            // example, dataLength 8 keeps bytes 0 to 7 and clears bytes 8 to 15.
                            for (int bt = 0; bt < tmpTag.DataLength; bt++)
                            {
                                CurrentReaderData.TagList.TagArray[ArrayCounter].TagID[bt] = tmpTag.TagID[bt];
                            }
                            for (int cleartmpTagArray = tmpTag.DataLength; cleartmpTagArray < 16; cleartmpTagArray++)
                            {
                                CurrentReaderData.TagList.TagArray[ArrayCounter].TagID[cleartmpTagArray] = 0;
                            }
                            ArrayCounter++;
                            CurrentReaderData.TagList.NewTags = 1;
                        }
                        else
                        {
                            for (int clearArrayCounter = 0; clearArrayCounter < 16; clearArrayCounter++)
                            {
                                CurrentReaderData.TagList.TagArray[ArrayCounter].TagID[clearArrayCounter] = 0;
                            }

                        }
                    }

                }

                // Saves the slot count so the next Read continues after the last stored entry.
                CurrentReaderData.InternalAddNewTagNum = ArrayCounter;

                // Cleared before the pause and the message, so a ReadNotify handler sees the
                // reader as idle.
                CurrentReader.pInfo.PrvIsBusy = false;

                // Each enabled Read blocks its caller for at least 50 ms here.
                Thread.Sleep(50);

                // The message is posted, not handled here: ReadNotify runs later, when the message
                // window processes it.
                CurrentReader.READ_MSG();

                CurrentReaderData.RFIDReturnResult = Results.RFID_GET_TAG_DONE;
 
            }
        }



        /// <summary>
        /// Result of the most recent ReadTag or ProgramTags; Read does not change it.
        /// </summary>
        public RFIDResults AccessResult
        {
            get
            {
                return PrvAccessResult;
            }
        }

        /// <summary>
        /// Authenticates to BlockAddress with AuthKey, trying up to three times. It then checks
        /// that the first TagIDLength bytes of the UID reported by authentication equal TagID, and
        /// reads DataLength bytes of the block. AccessResult becomes RFID_COMMAND_TIMEOUT after
        /// three failed tries, otherwise RFID_TAGID_NOTMATCH, RFID_PORT_READ_ERROR or SUCCESS. The
        /// returned array always has DataLength bytes, and it is all zeros when the method stops
        /// before the read.
        /// </summary>
        public byte[] ReadTag(byte[] TagID, byte TagIDLength, byte DataLength, byte BlockAddress, AuthMode AuthMode, byte[] AuthKey)
        {
            byte[] prvData = new byte[16];
            byte[] Data = new byte[DataLength];
            byte[] prvTagID = new byte[16];
            bool FlagKeyMatch = true;

            bool FlagAuthOK = false;
            // Power is on for this access only and is switched off at the end, whatever the
            // outcome.
            CS_RFID_SetPowerState(true);

            for (int Retry = 0; Retry < 3; Retry++)
            {
                if (RFID_MiFare_Authentication(AuthMode, AuthKey, prvTagID, BlockAddress) == 0)
                {
                    FlagAuthOK = true;
                    break;
                }
            }

            if (FlagAuthOK == false)
            {
                PrvAccessResult = RFIDResults.RFID_COMMAND_TIMEOUT;
            }
            else
            {
                // Every byte is checked even after a mismatch; any mismatch leaves
                // RFID_TAGID_NOTMATCH and skips the read.
                for (int i = 0; i < TagIDLength; i++)
                {
                    if (prvTagID[i] != TagID[i])
                    {
                        PrvAccessResult = RFIDResults.RFID_TAGID_NOTMATCH;
                        FlagKeyMatch = false;
                    }
                }

                if (FlagKeyMatch == true)
                {
                    if (RFID_MiFare_Read(BlockAddress, prvData, DataLength) == 0)
                    {
                        PrvAccessResult = RFIDResults.SUCCESS;
                    }
                    else
                    {
                        PrvAccessResult = RFIDResults.RFID_PORT_READ_ERROR;
                    }
                }
            }
            CS_RFID_SetPowerState(false);

            // Copies only the requested length out of the 16-byte buffer.
            for (int j = 0; j < DataLength; j++)
            {
                Data[j] = prvData[j];
            }
            return Data;
            
        }

        /// <summary>
        /// Writes Data to one MiFare block after the same authentication and UID check as ReadTag,
        /// and leaves the outcome in AccessResult. A block is always written as 16 bytes: a
        /// DataLength above 16 is cut to 16, and shorter data is laid over the block's current
        /// content.
        /// </summary>
        public void ProgramTags(byte[] TagID, byte TagIDLength, byte[] Data, byte DataLength, byte BlockAddress, AuthMode AuthMode, byte[] AuthKey)
        {
            byte[] prvTagID = new byte[16];
            bool FlagKeyMatch = true;
            bool FlagAuthOK = false;

            CS_RFID_SetPowerState(true);

            if (DataLength > 16)
            {
                DataLength = 16;
            }

            for (int Retry = 0; Retry < 3; Retry++)
            {
                if (RFID_MiFare_Authentication(AuthMode, AuthKey, prvTagID, BlockAddress) == 0)
                {
                    FlagAuthOK = true;
                    break;
                }
            }

            if (FlagAuthOK == false)
            {
                PrvAccessResult = RFIDResults.RFID_COMMAND_TIMEOUT;
            }
            else
            {
                for (int i = 0; i < TagIDLength; i++)
                {
                    if (prvTagID[i] != TagID[i])
                    {
                        PrvAccessResult = RFIDResults.RFID_TAGID_NOTMATCH;
                        FlagKeyMatch = false;
                    }
                }

                if (FlagKeyMatch == true)
                {
                    int readResult = 0;
                    byte[] ReadData = new byte[16];

                    if (DataLength != 16)     //When the data is shorter than 16 bytes, the block's current content is read first
                    {
                        // Preset so that a failed read leaves RFID_PORT_READ_ERROR as the result.
                        // For example, with DataLength 4 all 16 bytes are read, bytes 0 to 3 are
                        // replaced and the 16 bytes are written back.
                        PrvAccessResult = RFIDResults.RFID_PORT_READ_ERROR;
                        readResult = RFID_MiFare_Read(BlockAddress, ReadData, 16);
                    }
                    else
                    {
                        PrvAccessResult = RFIDResults.RFID_PORT_WRITE_ERROR;

                    }

                    // readResult stays 0 when no read was made, so the write path also runs for full
                    // 16-byte data.
                    if (readResult == 0)
                    {
                        for (int j = 0; j < DataLength; j++)
                        {
                            ReadData[j] = Data[j];
                        }

                        // Writes the full 16-byte buffer, not just DataLength bytes.
                        if (RFID_MiFare_Write(BlockAddress, ReadData, 16) == 0)
                        {
                            PrvAccessResult = RFIDResults.SUCCESS;

                        }
                        else
                        {
                            PrvAccessResult = RFIDResults.RFID_PORT_WRITE_ERROR;

                        }
                    }

                }

            }

            CS_RFID_SetPowerState(false);

        }


        private void CS_RFID_SetPowerState(bool bPowerState)
        {
            RFID_SetPowerState(bPowerState);
        }

        #region API Wrapper Stubs .NET <=> Native

        private void RFID_SetPowerState(bool bPowerState)
        {
            RFID_SetPowerState(hReader, bPowerState);
        }

        /// <summary>
        /// fixed pins the managed array so the native code gets a stable address during the call.
        /// Taking &amp;pData[0] needs at least one element, so an empty array throws
        /// IndexOutOfRangeException before the native call.
        /// </summary>
        private unsafe int RFID_MiFare_Read(byte blockAddress, byte[] pData, byte byteCount)
        {
            fixed (byte* pData_temp = &pData[0])
            {
                return RFID_MiFare_Read(hReader, blockAddress, pData_temp, byteCount);
            }
        }

        private unsafe int RFID_MiFare_Write(byte blockAddress, byte[] pData, byte byteCount)
        {
            fixed (byte* pData_temp = &pData[0])
            {
                return RFID_MiFare_Write(hReader, blockAddress, pData_temp, byteCount);
            }
        }

        /// <summary>
        /// Pins both the key and the UID buffer for the call; ReadTag and ProgramTags read the
        /// tag's UID back from pUID afterwards.
        /// </summary>
        private unsafe int RFID_MiFare_Authentication(AuthMode authMode, byte[] pKey, byte[] pUID, byte blockAddress)
        {
            fixed (byte* pKey_temp = &pKey[0])
            {
                fixed (byte* pUID_temp = &pUID[0])
                {
                    return RFID_MiFare_Authentication(hReader, authMode, pKey_temp, pUID_temp, blockAddress);
                }
            }
        }

        /// <summary>
        /// Pins the PrvWin32Tag field so the native call writes straight into it.
        /// </summary>
        private unsafe void RFID_GetTagID()
        {
            fixed (TYPE_TAG* i = &PrvWin32Tag)
            {
                RFID_GetTagID(hReader, i);
            }
        }
        #endregion //API Wrapper Stubs .NET <=> Native

    }
}
