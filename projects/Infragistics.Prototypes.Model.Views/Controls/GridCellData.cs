using System;
using System.CodeDom.Compiler;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents shared cell data stored in a header or row grid data projection.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class GridCellData : Control, Infragistics.Models.Data.IVirtualized
	{
		#region Private Members

		private string _columnId;

		private string _value;

		#endregion //Private Members

		#region Data Members

		/// <summary>
		/// The data type of this class.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		/// <summary>
		/// Identifies the <see cref="ColumnId"/> property.
		/// </summary>
		public static readonly DataProperty ColumnIdProperty;

		/// <summary>
		/// Identifies the <see cref="Value"/> property.
		/// </summary>
		public static readonly DataProperty ValueProperty;

		#endregion //Data Members

		#region Constructors

		static GridCellData()
		{
			DataTypeInstance = new DataType(
				"Infragistics.Prototypes.Model.Views.Controls",
				"GridCellData",
				DataTypeKind.Class,
				typeof(GridCellData),
				typeof(Control),
				null,
				t => new GridCellData(),
				LoadTypeMembers,
				null);

			ColumnIdProperty = DataProperty.Create(DataTypeInstance, "ColumnId", typeof(string), string.Empty, DataPropertyFlags.None);
			ValueProperty = DataProperty.Create(DataTypeInstance, "Value", typeof(string), string.Empty, DataPropertyFlags.None);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			DesignMetadata metadata = new DesignMetadata();
			metadata.DisplayInToolbox = false;
			metadata.IsSelectable = false;
			metadata.IsCollapsable = false;
			metadata.ControlName = SR.GridCellControlName;
			metadata.HasHorizontalAutoSize = false;
			metadata.HasVerticalAutoSize = false;
			metadata.IsSubSelectable = false;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
		}

		/// <summary>
		/// Creates new cell data.
		/// </summary>
		public GridCellData()
		{
			this.Initialize();
		}

		#endregion //Constructors

		#region Public Properties

		/// <summary>
		/// Gets the grid cell that this is a shareable store for.
		/// </summary>
		public DataObject Target
		{
			get { return this.GetCell(); }
		}

		/// <summary>
		/// Gets/sets the id of the column this data belongs to.
		/// </summary>
		public string ColumnId
		{
			get { return _columnId; }
			set
			{
				if (_columnId != value)
				{
					DataObjectImpl.ValidateStringValue(value, "ColumnId");
					DataObjectImpl.SetValue<string>(this, ColumnIdProperty, value, (Action<string, string>)null, ref _columnId);
				}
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

		#endregion //Public Properties

		#region Private Methods

        /// <summary>
        /// Returns the cell corresponding with the same column as this GridCellData, if any.
        /// </summary>
        /// <returns>The corresponding Grid Cell</returns>
        protected GridCell GetCell()
        {
            var row = this.ParentElement as GridRow;
            if (row != null)
                return row.GetCell(this.ColumnId);

            var column = this.ParentElement as GridColumn;
            if (column != null && column.Grid != null)
                return column.Grid.HeaderRow.GetCell(this.ColumnId);

            return null;
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(ColumnIdProperty);
            collection.Add(ValueProperty);
        }

        private void Initialize()
        {
            this.ColumnId = string.Empty;
            this.Value = string.Empty;
        }

		#endregion //Private Methods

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
            writer.WriteString(ColumnIdProperty, _columnId);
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

            if (prop == ColumnIdProperty)
                return this.ColumnId;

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

            if (prop == ColumnIdProperty)
            {
                this.ColumnId = (string)value;
                return;
            }

            base.SetValue(prop, value);
        }

        #endregion //DataObject Members
        #endregion //Framework Overrides

        #region Event Handlers

        #region OnPropertyChanged

        private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property.IsUndoable && e.Property != ViewElement.IdProperty)
            {
                var cell = this.GetCell();
                if (cell != null)
                {
                    if (e.Property == ColumnIdProperty)
                        cell.UpdatePropertyValues(this);
                    else if (e.Property == ValueProperty)
                        cell.Value = (string)e.NewValue;
                    else
                        e.Property.SetValue(cell, e.NewValue);
                }
            }
        }

        #endregion //OnPropertyChanged
        #endregion //Event Handlers
    }
}
