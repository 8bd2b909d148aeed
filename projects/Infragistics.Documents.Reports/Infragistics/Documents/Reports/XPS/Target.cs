/*
 * Names a position on a page by index and coordinates, and derives a resource name from the index.
 */
namespace Infragistics.Documents.Reports.XPS
{
    internal partial class Target
    {
        #region Fields

        private int _index;
        private float _x;
        private float _y;

        #endregion // Fields

        #region Constructor

        public Target(int index, float x, float y)
        {
            _index = index;
            _x = x;
            _y = y;
        }

        #endregion // Constructor

        #region Properties

        #region Public

        public float X
        {
            get { return _x; }
        }

        public float Y
        {
            get { return _y; }
        }

        #endregion // Public

        #endregion // Properties

        #region Methods

        #region Public

        /// <summary>
        /// Appends the index to a fixed prefix, so index 3 gives Target3, and distinct indexes give
        /// distinct names.
        /// </summary>
        public string ResourceName()
        {
            return "Target" + _index;
        }

        #endregion // Public

        #endregion // Methods
    }
}
