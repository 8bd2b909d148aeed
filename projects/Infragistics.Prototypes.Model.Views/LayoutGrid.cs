using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;



namespace Infragistics.Prototypes.Model.Views
	{
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class LayoutGrid : ViewElement
    {
		/// <summary>
		/// Provides access to the DataType for this type.
		/// </summary>
		public new static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "LayoutGrid", DataTypeKind.CompositeType, typeof(LayoutGrid), typeof(ViewElement), null, (t) => new LayoutGrid(), LoadTypeMembers, null);

		#region Strongly typed getters on containing types.
		public Content Content {
			get {
				return this.ParentElement as Content; }
		}
		#endregion

		#region Member Properties

		#region ShowGridProperty
		public static readonly DataProperty ShowGridProperty = DataProperty.Create(DataTypeInstance, "ShowGrid", typeof(bool),  (bool)false, (DataPropertyFlags)(DataPropertyFlags.None));
		#endregion

		#region ColumnsProperty
		public static readonly DataProperty ColumnsProperty = DataProperty.Create(DataTypeInstance, "Columns", typeof(int),  (int)12, (DataPropertyFlags)(DataPropertyFlags.None));
		#endregion

		#region GutterProperty
		public static readonly DataProperty GutterProperty = DataProperty.Create(DataTypeInstance, "Gutter", typeof(int),  (int)15, (DataPropertyFlags)(DataPropertyFlags.None));
		#endregion

		#region MarginProperty
		public static readonly DataProperty MarginProperty = DataProperty.Create(DataTypeInstance, "Margin", typeof(int),  (int)10, (DataPropertyFlags)(DataPropertyFlags.None));
		#endregion 
		private bool _showGrid;
	
		public bool ShowGrid
		{
			get
			{
				return _showGrid;
			}
			set
			{
				if (_showGrid != value)
				{
					 DataObjectImpl.SetValue(this, LayoutGrid.ShowGridProperty, value, null, ref  _showGrid);
				}
			}
		}
		private int _columns;
	
		public int Columns
		{
			get
			{
				return _columns;
			}
			set
			{
				if (_columns != value)
				{
					 DataObjectImpl.SetValue(this, LayoutGrid.ColumnsProperty, value, null, ref  _columns);
				}
			}
		}
		private int _gutter;
	
		public int Gutter
		{
			get
			{
				return _gutter;
			}
			set
			{
				if (_gutter != value)
				{
					 DataObjectImpl.SetValue(this, LayoutGrid.GutterProperty, value, null, ref  _gutter);
				}
			}
		}
		private int _margin;
	
		public int Margin
		{
			get
			{
				return _margin;
			}
			set
			{
				if (_margin != value)
				{
					 DataObjectImpl.SetValue(this, LayoutGrid.MarginProperty, value, null, ref  _margin);
				}
			}
		}
		#endregion

		#region Construction Code

		static LayoutGrid()
		{
			DataTypeInstance.SetMetadataCapacity(1);
			

			DesignMetadata __designMetadata = new DesignMetadata();
			__designMetadata.DisplayInToolbox = false;
			__designMetadata.InVisualTree = false;
			DataTypeInstance.AddMetadata(__designMetadata);
		}
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 4;
			collection.Add(ShowGridProperty);
			collection.Add(ColumnsProperty);
			collection.Add(GutterProperty);
			collection.Add(MarginProperty);
		}
		/// <summary>
		/// Constructs a new instance of the LayoutGrid type.
		/// </summary>
		public LayoutGrid()
		{
			this.Initialize();
		}
		/// <summary>
		/// Gets the <see cref="DataType"/> that describes this type.
		/// </summary>
		/// <returns>Returns the DataTypeInstance.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion //Construction Code

		#region Initialization Code


		#region Serialization Code
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteBool(LayoutGrid.ShowGridProperty, _showGrid); 
			writer.WriteInt(LayoutGrid.ColumnsProperty, _columns); 
			writer.WriteInt(LayoutGrid.GutterProperty, _gutter); 
			writer.WriteInt(LayoutGrid.MarginProperty, _margin); 
			base.WriteValues(writer);
		}
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				
				case 6:
				{
					if (object.ReferenceEquals(prop, GutterProperty))
						return _gutter;
					
					if (object.ReferenceEquals(prop, MarginProperty))
						return _margin;
					
					break;
				}				
				
				case 7:
				{
					if (object.ReferenceEquals(prop, ColumnsProperty))
						return _columns;
					
					break;
				}				
				
				case 8:
				{
					if (object.ReferenceEquals(prop, ShowGridProperty))
						return _showGrid;
					
					break;
				}	
				
			}
			return base.GetValue(prop, createDefaultInstance);
		}
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				
				case 6:
				{
					if (object.ReferenceEquals(prop, GutterProperty))
					{
						this.Gutter = (int)value;
						return;
					}
					
					if (object.ReferenceEquals(prop, MarginProperty))
					{
						this.Margin = (int)value;
						return;
					}
					
					break;
				}				
				
				case 7:
				{
					if (object.ReferenceEquals(prop, ColumnsProperty))
					{
						this.Columns = (int)value;
						return;
					}
					
					break;
				}				
				
				case 8:
				{
					if (object.ReferenceEquals(prop, ShowGridProperty))
					{
						this.ShowGrid = (bool)value;
						return;
					}
					
					break;
				}	
			}
			base.SetValue(prop, value);
		}
		#endregion //Serialization Code
		/// <summary>
		/// Initializes the object.
		/// </summary>
		private void Initialize()
		{
			this.Columns = 12;
			this.Gutter = 15;
			this.Margin = 10;
		}
		#endregion Initialization Code

		
	}
}
