namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// A base cell object for pivot grid cells (contained in <see cref="PivotRowBase"/>s).
    /// </summary>
    public abstract class PivotCellBase : PivotGridCellBase
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        protected PivotCellBase()
        {

        }
        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets the row owning this cell
        /// </summary>
        public PivotRowBase Row
        {
            // Assigned by the owner and null until then.
            get;
            set;
        }

        /// <summary>
        /// Gets the column where this cell belongs to.
        /// </summary>
        public PivotColumnBase Column
        {
            // Assigned by the owner and null until then.
            get;
            set;
        }

        #endregion // Properties

        #region Methods

        #region Public Methods

        #endregion // Public Methods

        #region Internal Methods

        #endregion // Internal Methods

        #endregion // Methods

        #region Event Handlers

        #endregion // Event Handlers
    }
}
