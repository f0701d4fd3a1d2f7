/*
 * Collects the entries and counters that Actions.Read maintains: the stored Tags, the number of
 * reads that saw a tag, the number of distinct tags added, and whether the last Read added one.
 * Slots are filled from 0 upward.
 */
namespace TORVOTEC.RFID
{
    public class TagList
    {
        internal int NewTagsNum;
        internal int ReadTimeMSNum;
        internal int TotalReadsNum;
        internal int TotalTagsNum;
        internal Tag[] TagArray;

        public TagList()
        {
            NewTagsNum = 0;
            ReadTimeMSNum = 0;
            TotalReadsNum = 0;
            TotalTagsNum = 0;
        }

        public int NewTags
        {
            get
            {
                return NewTagsNum;
            }
            set
            {
                NewTagsNum = value;
            }
        }

        public int ReadTimeMS
        {
            get
            {
                return ReadTimeMSNum;
            }
        }

        /// <summary>
        /// Returns null for a slot not yet filled; an index at or past the capacity throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Tag this[int i]
        {
            get
            {
                return TagArray[i];
            }
        }

        public int TotalReads
        {
            get
            {
                return TotalReadsNum;
            }
        }

        public int TotalTags
        {
            get
            {
                return TotalTagsNum;
            }
        }

    }
}
