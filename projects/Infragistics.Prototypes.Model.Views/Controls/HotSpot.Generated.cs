#pragma warning disable 1591 // warning CS1591: Missing XML comment for publicly visible type or member 'Type_or_Member'

namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Prototypes.Model.Primitives;

	/// <summary>
	/// Designates an area that should have specialized behavior when clicked.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class HotSpot : Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline
	{
		
		#region Static DataObject type accessor

		/// <summary>
		/// The <see cref="DataType"/> metadata instance for the data object type.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		#endregion // Static DataObject type accessor

		#region Constructors

		// Creates an instance of Infragistics.Prototypes.Model.Views.Controls.HotSpot
		/// <summary>
		/// Initializes a new instance of the <see cref="HotSpot"/> class.
		/// </summary>
		public HotSpot(bool doLoad) : base(doLoad)
		{
			this.OnInitialized();
		}
		#region constructors
		private static void LoadDefault(DataObject obj)
		{
			HotSpot target = (HotSpot)obj;
			target.Opacity = 0.25;
			target.StartPoint = new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = 0, Y = 0 };
			target.Segments.Add(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Segment(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = 0, Y = 100 }));
			target.Segments.Add(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Segment(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = 100, Y = 100 }));
			target.Segments.Add(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Segment(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = 100, Y = 0 }));
			target.Segments.Add(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Segment(new Infragistics.Prototypes.Model.Views.Controls.Shapes.Point { X = 0, Y = 0 }));
			target.IsClosed = true;
			Bounds b = Bounds.Create(0, 0, 100, 100);
			Infragistics.Prototypes.Model.Design.BoundsHelper.SetBounds((DataObject)target, b);
		}
		private void OnInitialized()
		{
			this.Type = Infragistics.Prototypes.Model.Views.Controls.Shapes.ShapeType.HotSpot;
		}
		static HotSpot()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "HotSpot", DataTypeKind.Class, typeof(HotSpot), typeof(Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline), null,
				(t) => new HotSpot(), null);
			
			DataObjectImpl.SetMetadataCapacity(HotSpot.DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata typeControlDesignMD = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata() 
				{ Width = 100
				  , Height = 100
				  , MinWidth = 1
				  , MinHeight = 1
				  , Index = 8
				  , ControlName = "Hot Spot"
				  , Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.CommonContent};
			
			DataCollection<string> col = typeControlDesignMD.SearchTerms;
			col.Capacity = 3;
			col.Add("Clickable Area");
			col.Add("Button");
			col.Add("Navigation");
			
			typeControlDesignMD.InteractiveCreationEnabled = false;
			typeControlDesignMD.LoadDefault = LoadDefault;
			DataObjectImpl.AddMetadata(HotSpot.DataTypeInstance, typeControlDesignMD);
		
		}
		#endregion // constructors
		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="HotSpot"/> class.
		/// </summary>
		public HotSpot()
		{
			this.OnInitialized();
		}
		#endregion // constructors

		#endregion // Constructors

		#region Methods

		#region GetDataType
		/// <summary>
		/// Gets the <see cref="DataType"/> metadata instance for this data object.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion // GetDataType

		#endregion // Methods

	}
}
