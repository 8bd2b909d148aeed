using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
namespace Infragistics.Olap.Xmla
{
	/// <summary>
	/// Holds settings related to building MDX queries.
	/// </summary>
    public class MdxSettings
    {
		#region Members
		#region Private
        private bool _addVisualTotalsOnRows;
        private bool _addVisualTotalsOnColumns;
        private bool _addCalculatedMembersOnRows;
        private bool _addCalculatedMembersOnColumns;
        private bool _hierarchizeRows;
        private bool _hierarchizeColumns;
        private bool _distinctOnRows;
        private bool _distinctOnColumns;
        private bool _nonEmptyOnRows;
        private bool _nonEmptyOnColumns;

        private bool _addDimensionPropertiesOnRows;
        private bool _addDimensionPropertiesOnColumns;

        #endregion // Private
        #endregion // Members

        #region Constructor
		/// <summary>
		/// Initializes a new instance of MdxSettings class.
		/// </summary>
        public MdxSettings()
        {
            // The per-axis settings must exist before any property setter below runs, because each
            // setter writes through to them.
            this.ColumnsAxisSettings = new MdxDimensionAxisSettings();
            this.RowsAxisSettings = new MdxDimensionAxisSettings();
            this.SlicerAxisSettings = new MdxSlicerAxisSettings();

            // Setters push values to the axis settings only when the value changes, so values that
            // start out false, like visual totals, are never pushed from here.
            this.NonEmptyOnRows = true;
            this.NonEmptyOnColumns = true;

            // The change handler is attached before the defaults are filled, so the reset below
            // also fills the axis settings' copies.
            ObservableCollection<string> originalRowDimensionProperties = new ObservableCollection<string>();
            originalRowDimensionProperties.CollectionChanged += this.DimensionRowPropertiesCollectionChanged;
            this.DimensionPropertiesOnRows = originalRowDimensionProperties;

            ObservableCollection<string> originalColumnDimensionProperties = new ObservableCollection<string>();
            originalColumnDimensionProperties.CollectionChanged += this.DimensionColumnPropertiesCollectionChanged;
            this.DimensionPropertiesOnColumns = originalColumnDimensionProperties;
            this.AddDimensionPropertiesOnRows = true;
            this.AddDimensionPropertiesOnColumns = true;
            this.AddCalculatedMembersOnRows = true;
            this.AddCalculatedMembersOnColumns = true;

            this.ResetToDefaultDimensionPropertiesImpl(this.DimensionPropertiesOnRows);
            this.ResetToDefaultDimensionPropertiesImpl(this.DimensionPropertiesOnColumns);
        }

        #endregion // Constructor

        #region Private methods

        /// <summary>
        /// Rebuilds the whole axis copy on any change, keeping it identical and in the same order
        /// as DimensionPropertiesOnRows.
        /// </summary>
        private void DimensionRowPropertiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.RowsAxisSettings.DimensionProperties.Clear();
            foreach (string property in this.DimensionPropertiesOnRows)
                this.RowsAxisSettings.DimensionProperties.Add(property);
        }

        private void DimensionColumnPropertiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.ColumnsAxisSettings.DimensionProperties.Clear();
            foreach (string property in this.DimensionPropertiesOnColumns)
                this.ColumnsAxisSettings.DimensionProperties.Add(property);
        }
        #endregion // Private methods

        #region Properties

        /// <summary>
        /// Gets or sets the settings concerning the columns axis.
        /// </summary>
        public MdxDimensionAxisSettings ColumnsAxisSettings
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the settings concerning the rows axis.
        /// </summary>
        public MdxDimensionAxisSettings RowsAxisSettings
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the settings concerning the slicer axis.
        /// </summary>
        public MdxSlicerAxisSettings SlicerAxisSettings
        {
            get;
            private set;
        }
        /// <summary>
        /// Determines whether to add visual totals on rows axis.
        /// </summary>
        public bool VisualTotalsOnRows 
        {
            get
            {
                return this._addVisualTotalsOnRows;
            }
            set
            {
                // The write-through to the axis settings happens only on a real change, so a
                // direct edit of RowsAxisSettings can leave the two out of step.
                if (this._addVisualTotalsOnRows != value)
                {
                    this._addVisualTotalsOnRows = value;
                    this.RowsAxisSettings.VisualTotals = value;
                }
            }
        }

        /// <summary>
        /// Determines whether to add visual totals on columns axis.
        /// </summary>
        public bool VisualTotalsOnColumns
        {
            get
            {
                return this._addVisualTotalsOnColumns;
            }
            set
            {
                if (this._addVisualTotalsOnColumns != value)
                {
                    this._addVisualTotalsOnColumns = value;
                    this.ColumnsAxisSettings.VisualTotals = value;
                }
            }
        }

        /// <summary>
        /// Determines whether to add calculated members for rows axis.
        /// </summary>
        public bool AddCalculatedMembersOnRows
        {
            get
            {
                return this._addCalculatedMembersOnRows;
            }
            set
            {
                if (this._addCalculatedMembersOnRows != value)
                {
                    this._addCalculatedMembersOnRows = value;
                    this.RowsAxisSettings.AddCalculatedMembers = value;
                }
            }
        }

        /// <summary>
        /// Determines whether to add calculated members for columns axis.
        /// </summary>
        public bool AddCalculatedMembersOnColumns
        {
            get
            {
                return this._addCalculatedMembersOnColumns;
            }
            set
            {
                if (this._addCalculatedMembersOnColumns != value)
                {
                    this._addCalculatedMembersOnColumns = value;
                    this.ColumnsAxisSettings.AddCalculatedMembers = value;
                }
            }
        }

        /// <summary>
        /// Determines whether rows axis members are presented hierarchically.
        /// </summary>
        public bool HierarchizeRows
        {
            get
            {
                return this._hierarchizeRows;
            }
            set
            {
                if (this._hierarchizeRows != value)
                {
                    this._hierarchizeRows = value;
                    this.RowsAxisSettings.Hierarchize = value;
                }
            }
        }

        /// <summary>
        /// Determines whether columns axis member are presented hierarchically.
        /// </summary>
        public bool HierarchizeColumns
        {
            get
            {
                return this._hierarchizeColumns;
            }
            set
            {
                if (this._hierarchizeColumns != value)
                {
                    this._hierarchizeColumns = value;
                    this.ColumnsAxisSettings.Hierarchize = value;
                }
            }
        }

        /// <summary>
        /// Determines whether to filter the duplicate entries on rows axis.
        /// </summary>
        public bool DistinctOnRows
        {
            get
            {
                return this._distinctOnRows;
            }
            set
            {
                if (this._distinctOnRows != value)
                {
                    this._distinctOnRows = value;
                    this.RowsAxisSettings.Distinct = value;
                }
            }
        }

        /// <summary>
        /// Determines whether to filter the duplicate entries on columns axis.
        /// </summary>
        public bool DistinctOnColumns
        {
            get
            {
                return this._distinctOnColumns;
            }
            set
            {
                if (this._distinctOnColumns != value)
                {
                    this._distinctOnColumns = value;
                    this.ColumnsAxisSettings.Distinct = value;
                }
            }
        }

        /// <summary>
        /// Determines whether to filter the empty cells (based on one measure) on rows axis.
        /// </summary>
        public bool NonEmptyOnRows
        {
            get
            {
                return this._nonEmptyOnRows;
            }
            set
            {
                if (this._nonEmptyOnRows != value)
                {
                    this._nonEmptyOnRows = value;
                    this.RowsAxisSettings.NonEmpty = value;
                }
            }
        }

        /// <summary>
        /// Determines whether to filter the empty cells (based on one measure) on columns axis.
        /// </summary>
        public bool NonEmptyOnColumns
        {
            get
            {
                return this._nonEmptyOnColumns;
            }
            set
            {
                if (this._nonEmptyOnColumns != value)
                {
                    this._nonEmptyOnColumns = value;
                    this.ColumnsAxisSettings.NonEmpty = value;
                }
            }
        }

        /// <summary>
        /// Determines whether to add dimension properties on the row axis.
        /// </summary>
        public bool AddDimensionPropertiesOnRows
        {
            get { return _addDimensionPropertiesOnRows; }
            set
            {
                if (this._addDimensionPropertiesOnRows != value)
                {
                    this._addDimensionPropertiesOnRows = value;
                    this.RowsAxisSettings.AddDimensionProperties = value;
                }
            }
        }

        /// <summary>
        /// Determines whether to add dimension properties on the column axis.
        /// </summary>
        public bool AddDimensionPropertiesOnColumns
        {
            get { return _addDimensionPropertiesOnColumns; }
            set
            {
                if (this._addDimensionPropertiesOnColumns != value)
                {
                    this._addDimensionPropertiesOnColumns = value;
                    this.ColumnsAxisSettings.AddDimensionProperties = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the dimension properties that will be displayed on the rows axis.
        /// </summary>
        public IList<string> DimensionPropertiesOnRows { get; private set; }

        /// <summary>
        /// Gets or sets the dimension properties that will be displayed on the columns axis.
        /// </summary>
        public IList<string> DimensionPropertiesOnColumns { get; private set; }

        #endregion // Properties

        /// <summary>
        /// Sets the <see cref="DimensionPropertiesOnRows"/> and <see cref="DimensionPropertiesOnColumns"/> collections 
        /// to contain only "CHILDREN_CARDINALITY" and "PARENT_UNIQUE_NAME"
        /// </summary>
        public virtual void ResetToDefaultDimensionProperties(IList<string> dimensionProperties)
        {
            // Resets only the list that is passed in, not both lists as the summary says; for
            // these two lists the change handler updates the axis copy.
            this.ResetToDefaultDimensionPropertiesImpl(dimensionProperties);
        }

        #region Private methods
        private void ResetToDefaultDimensionPropertiesImpl(IList<string> dimensionProperties)
        {
            dimensionProperties.Clear();
            // Clearing and refilling raises a change event for each step, so the axis copy is
            // rebuilt three times.
            dimensionProperties.Add("CHILDREN_CARDINALITY");
            dimensionProperties.Add("PARENT_UNIQUE_NAME");
        }
        #endregion // Private methods
    }

	/// <summary>
	/// An abstract base for setting classes for query axes.
	/// </summary>
    public abstract class MdxAxisSettings
    {
        #region Constructor

		/// <summary>
		/// Initializes a new instance of <see cref="MdxAxisSettings"/> class.
		/// </summary>
        protected MdxAxisSettings()
        {

        }
        #endregion
    }

	/// <summary>
	/// Represents setting class for slicer axis.
	/// </summary>
    public class MdxSlicerAxisSettings : MdxAxisSettings
    {
	/// <summary>
	/// Initializes a new instance of <see cref="MdxSlicerAxisSettings"/> class.
	/// </summary>
        public MdxSlicerAxisSettings()
        {

        }

    }
}
