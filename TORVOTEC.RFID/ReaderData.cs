/*
 * Holds one inventory of tag reads: a TagList whose capacity is fixed at construction, the next
 * free slot used by Actions.Read, and the result of the last Read. Capacity is 20 by default and
 * never grows; ClearInventory starts a fresh list with the same capacity.
 */
namespace TORVOTEC.RFID
{
    public class ReaderData
    {
        internal int ReaderData_numTags;
        internal TagList InternalTagList;
        internal int InternalAddNewTagNum;
        internal Results RFIDReturnResult;
        Tag[] TagArray;

        bool ClearListFlag;
        internal int PrvNumOfTagObject;

        public ReaderData()
        {
            InternalTagList = new TagList();
            InternalTagList.TagArray = new Tag[20];
            PrvNumOfTagObject = 20; //Same number as in line above -- number of tag objects in the array. 
        }

        public ReaderData(int numTags)
        {
            InternalTagList = new TagList();
            // numTags 0 gives an inventory that stores no tags; a negative value throws
            // OverflowException when the array is allocated.
            InternalTagList.TagArray = new Tag[numTags];
            PrvNumOfTagObject = numTags; //Same number as in line above -- number of tag objects in the array. 
        }

        public void Dispose()
        { 
        }

        public TagList TagList
        {
            get
            {
                return InternalTagList;
            }
        }


        /// <summary>
        /// Setting true replaces TagList with a new, empty list and resets the insert slot to 0;
        /// setting false does nothing. Code that kept the old TagList still sees the old data.
        /// </summary>
        public bool ClearInventory
        {
            get
            {
                return ClearListFlag;
            }
            set
            {
                if (value == true)
                {
                    InternalTagList = new TagList();
                    InternalTagList.TagArray = new Tag[PrvNumOfTagObject];
                    InternalAddNewTagNum = 0;
                }

            }
        }


        public Results Result
        {
            get
            {
                return RFIDReturnResult;
            }
        }
    }
}
