/*
 * Keeps a fixed-size array of Entry records, each pairing a GridCell with a min and max float and
 * a skip counter. Callers fetch entries by index and change them in place. Next steps every
 * positive counter down by one. Reset clears counters and cell references but keeps the Min and
 * Max values.
 */
namespace Infragistics.Documents.Reports.Report.Grid
{
    #region BoundsManager
    internal class BoundsManager
    {
        #region Entry
        public class Entry
        {
            #region Member Variables

            /// <summary>
            /// Counts down by one on each Next call and stops at zero, so it is never driven
            /// negative by this class.
            /// </summary>
            int _skipCounter;
            GridCell _cell;
            float _min;
            float _max;

            #endregion Member Variables

            #region Properties

            #region Cell
            public GridCell Cell
            {
                get { return _cell; }
                set { _cell = value; }
            }
            #endregion Cell

            #region Max
            public float Max
            {
                get { return _max; }
                set { _max = value; }
            }
            #endregion Max

            #region Min
            public float Min
            {
                get { return _min; }
                set { _min = value; }
            }
            #endregion Min

            #region SkipCounter

            public int SkipCounter
            {
                get { return _skipCounter; }
                set { _skipCounter = value; }
            }
            #endregion SkipCounter

            #endregion Properties
        }
        #endregion Entry

        #region Member Variables

        Entry[] _buffer;

        #endregion Member Variables

        #region Construction

        /// <summary>
        /// Initializes a new instance of the BoundsManager class.
        /// </summary>
        /// <param name="capacity">Amount of elements buffered.</param>
        public BoundsManager(int capacity)
        {
            // Capacity fixes the buffer size for the object's lifetime. A negative value makes the
            // array allocation throw OverflowException.
            _buffer = new Entry[capacity];

            // Entries are created eagerly, so the indexer never returns null for an index in
            // range.
            for (int i = 0; i < capacity; i++)
                _buffer[i] = new Entry();
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Returns the stored Entry itself, so changes a caller makes to it persist in the buffer.
        /// An index outside 0..capacity-1 throws IndexOutOfRangeException.
        /// </summary>
        public Entry this[int index]
        {
            get { return _buffer[index]; }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Counters 2, 0, 1 become 1, 0, 0 after one call. Zero counters stay at zero.
        /// </summary>
        public void Next()
        {
            foreach (Entry entry in _buffer)
            {
                if (entry.SkipCounter > 0)
                    entry.SkipCounter--;
            }
        }

        /// <summary>
        /// Min and Max keep their previous values, so they must be assigned again before they are
        /// relied on.
        /// </summary>
        public void Reset()
        {
            foreach (Entry entry in _buffer)
            {
                entry.SkipCounter = 0;
                entry.Cell = null;
            }
        }

        #endregion Methods
    }
    #endregion BoundsManager
}
