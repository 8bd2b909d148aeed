using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents a position in a data grid or table where a row and column intersect.
	/// </summary>
	/// <remarks>
	/// Reuses data store from header or row based on the column id.
	/// </remarks>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class GridCell : Control, IContentItem
	{
        #region Private Members

        private bool _updatingValues;

        private string _value;

        #endregion //Private Members

        #region Data Members

        /// <summary>
        /// The data type of this class.
        /// </summary>
        public static readonly DataType DataTypeInstance;

        /// <summary>
        /// Identifies the <see cref="Value"/> property.
        /// </summary>
        public static readonly DataProperty ValueProperty;

        #endregion //Data Members

        #region Constructors

        static GridCell()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls",
                "GridCell",
                DataTypeKind.Class,
                typeof(GridCell),
                typeof(Control),
                null,
                t => new GridCell(),
                LoadTypeMembers,
                null);

            ValueProperty = DataProperty.Create(DataTypeInstance, "Value", typeof(string), string.Empty, DataPropertyFlags.None);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            DesignMetadata metadata = new DesignMetadata();
            metadata.DisplayInToolbox = false;
            metadata.IsSelectable = false;
            metadata.IsCollapsable = false;
            metadata.ControlName = SR.GridCellControlName;
            metadata.HasHorizontalAutoSize = false;
            metadata.HasVerticalAutoSize = false;
            metadata.IsSubSelectable = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        /// <summary>
        /// Creates a new cell.
        /// </summary>
        public GridCell()
        {
            this.Initialize();
        }

        #endregion //Constructors

        #region Public Properties

        /// <summary>
        /// Gets/sets the GridColumn reference.
        /// </summary>
        public GridColumn Column { get; set; }

        /// <summary>
        /// Gets the ColumnId property from the grid column, or string.Empty if there is no column.
        /// </summary>
        public string ColumnId
        {
            get
            {
                return this.Column != null ? this.Column.ColumnId : string.Empty;
            }
        }

        /// <summary>
        /// Gets/sets the value shown in the cell.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Value");
                    DataObjectImpl.SetValue<string>(this, ValueProperty, value, (Action<string, string>)null, ref _value);
                }
            }
        }

        // Control is implemented explicitly in Silverlight projects.
        #region Explicit IContentItem Implementation

        #region IContentItem

        Control IContentItem.Content
        {
            get { return this; }
        }
 
        #endregion //IContentItem

        #region IItem

        Control IItem.Control
        {
            get { return this; }
        }

        #endregion //IItem

        #endregion Explicit IContentItem Implementation

        /// <summary>
        /// Gets the grid that this cell belongs to.
        /// </summary>
        public new Grid Grid
        {
            get
            {
                GridRow row = this.Row;
                return row == null ? null : row.Grid;
            }
        }

        /// <summary>
        /// Gets the row of this cell, if any.
        /// </summary>
        public GridRow Row
        {
            get { return this.ParentElement as GridRow; }
        }

        #region IItem

        Control IItem.UnwrapChild()
        {
            return this;
        }

        #endregion //IItem

        #endregion //Public Properties

        #region Public Methods

        /// <summary>
        /// Gets the sharable cell data.
        /// </summary>
        public ViewElement Get()
        {
            GridRow row = this.Row;
            if (row == null)
                return null;

            bool created;
            return row.GetData(this.ColumnId, false, out created);
        }

        /// <summary>
        /// Gets or creates the sharable cell data.
        /// </summary>
        public new ViewElement GetOrCreate(out bool created)
        {
            return this.Row.GetData(this.ColumnId, true, out created);
        }

        #region IContentItem

        /// <summary>
        /// Returns the key frame that owns this object.
        /// </summary>
        /// <param name="getOwner">Delegate to return a keyframe owner of a given data object.</param>
        /// <param name="isParentOf">Returns true if one frame is the parent of another</param>
        /// <returns>The keyframe that owns this object.</returns>
        public KeyFrame GetOwner(
            Func<DataObject, KeyFrame> getOwner,
            Func<KeyFrame, KeyFrame, bool> isParentOf)
        {
            var owner1 = getOwner(this.Column);
            var owner2 = getOwner(this.Row);

            if (owner1 == null || owner2 == null)
                return null;

            return isParentOf(owner1, owner2) == false ?
                owner1 :
                owner2;
        }

        #endregion 


        internal void UpdatePropertyValues()
        {
            GridCellData data = (GridCellData)this.Get();
            if (data != null)
                this.UpdatePropertyValues(data);
        }

        internal void UpdatePropertyValues(GridCellData data)
        {
            this.Value = data.Value;
            this.Opacity = data.Opacity;
            this.Tooltip = data.Tooltip;
        }

        internal void ResetPropertValues()
        {
            _updatingValues = true;
            try
            {
                ValueProperty.Reset(this);
                OpacityProperty.Reset(this);
                TooltipProperty.Reset(this);
            }
            finally
            {
                _updatingValues = false;
            }
        }

        #endregion //Public Methods

        #region Framework Overrides

        #region DataObject

        #region SetParent

        /// <summary>
        /// Called when the object is added to a parent.
        /// </summary>
        protected override void SetParent(DataObject parent, DataProperty property)
        {
            
            base.SetParent(parent, property);
            this.PropertyChanged += this.OnPropertyChanged;

            this.UpdatePropertyValues();
        }

        #endregion //SetParent

        #endregion //DataObject

        #region DataObject

        #region UnsetParent

        /// <summary>
        /// Called when the object is removed from its parent.
        /// </summary>
        /// <param name="parent">The object's parent.</param>
        protected override void UnsetParent(DataObject parent)
        {
            this.PropertyChanged -= this.OnPropertyChanged;
            base.UnsetParent(parent);
        }

        #endregion //UnsetParent

        #endregion //DataObject

        #region DataObject Members

        /// <summary>
        /// Returns the data type of this object.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Writes the values of this object's properties.
        /// </summary>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(ValueProperty, _value);
            base.WriteValues(writer);
        }

        /// <summary>
        /// Gets the value of a property.
        /// </summary>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop == ValueProperty)
                return this.Value;

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of a property.
        /// </summary>
        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop == ValueProperty)
            {
                this.Value = (string)value;
                return;
            }

            base.SetValue(prop, value);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ValueProperty);
        }

        private void Initialize()
        {
            this.Value = string.Empty;
        }

        #endregion //DataObject Members

        #region Control

        #region GetControlBounds


		/// <summary>
		/// Set bounds for assigned <see cref="IItem"></see> view.
		/// </summary>
		protected override void SetControlBounds(Bounds bounds)
		{
		}


		/// <summary>
		/// Access bounds for assigned <see cref="IItem"></see> view.
		/// </summary>
		protected override Bounds GetControlBounds()
		{
			GridColumn column = this.Column;

			if ((null == column))
				return Infragistics.Prototypes.Model.Primitives.Bounds.Zero;

			GridRow row = this.Row;

			if ((null == row))
				return Infragistics.Prototypes.Model.Primitives.Bounds.Zero;

			return	Bounds.Create(
				0,
				0,
				double.IsNaN(column.Width) ? 0 : column.Width,
				double.IsNaN(row.Height) ? 0 : row.Height,
				0,
				int.MaxValue,
				0,
				int.MaxValue,
				double.IsNaN(column.Width),
				double.IsNaN(row.Height));
		}

        #endregion //GetControlBounds

        #endregion //Control

        #endregion //Framework Overrides

        #region Event Handlers

        #region OnPropertyChanged

        private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (_updatingValues)
                return;

            if (e.Property.IsUndoable && e.Property != ViewElement.IdProperty)
            {
                // Retrieve or create a shareable GridCellData.
                bool created;
                GridCellData cellData = (GridCellData)this.GetOrCreate(out created);

                // Perform the change on the cell data.
                if (e.Property == ValueProperty)
                    cellData.Value = (string)e.NewValue;
                else
                    e.Property.SetValue(cellData, e.NewValue);
            }
        }

        #endregion //OnPropertyChanged

        #endregion //Event Handlers

    }
}
