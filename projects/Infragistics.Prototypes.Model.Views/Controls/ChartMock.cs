using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents a mock charts control model.
	/// </summary>
	/// <see cref="Infragistics.Prototypes.Model.Views.Controls.MockBase"/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ChartMock : Infragistics.Prototypes.Model.Views.Controls.MockBase
	{
		/// <summary>
		/// The type instance for the ChartMock type.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance;
		
		/// <summary>
		/// Gets the <see cref="Infragistics.Models.Data.DataType"/> for the dynamic instance.
		/// </summary>
		/// <returns>The <see cref="Infragistics.Models.Data.DataType"/> instance.</returns>
		public override global::Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}
		
		static ChartMock()
		{
			DataTypeInstance = new global::Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "ChartMock", global::Infragistics.Models.Data.DataTypeKind.Class, typeof(global::Infragistics.Prototypes.Model.Views.Controls.ChartMock), typeof(global::Infragistics.Prototypes.Model.Views.Controls.MockBase), null, (t) => { return new global::Infragistics.Prototypes.Model.Views.Controls.ChartMock(); }, null, null);
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, new global::Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata()
			{
				Width = 150,
				Height = 150,
				Index = 1,
				Category = global::Infragistics.Prototypes.Model.Views.Design.ControlCategory.Mockups,
				/// <summary>
				/// Search terms for looking up the the control in the toolbox based on a string in the display name or in these search terms.
				/// </summary>
				SearchTerms =
				{
					"Image",
					"Chart",
					"Pie",
					"Column",
					"Bars",
					"Area",
					"Line",
				},
				ControlName = "Chart",
				ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.UpAndDown | Infragistics.Prototypes.Model.Design.ResizeDirections.LeftAndRight,
				ResizeKeepsProportions = false,
				LoadDefault = Infragistics.Prototypes.Model.Views.Controls.MockBase.LoadDefault,
			});
		}
		
		//element categories use display names
		public static string ElementTypeName
		{
			get { return "Chart"; }
		}
		
		public override MockElementControlPickerDefinition[] Definitions
		{
			get { return ElementList; }
		}
		
		public static MockElementControlPickerDefinition[] ElementList
		{
			get
			{
				return new MockElementControlPickerDefinition[] 
				{ 
					new MockElementControlPickerDefinition() { Description = "Column Chart", Name = "ColumnChartMockControl" },
					new MockElementControlPickerDefinition() { Description = "Area Chart", Name = "AreaChartMockControl" },
					new MockElementControlPickerDefinition() { Description = "Bar Chart", Name = "BarChartMockControl" },
					new MockElementControlPickerDefinition() { Description = "Line Chart", Name = "LineChartMockControl" },
					new MockElementControlPickerDefinition() { Description = "Pie Chart", Name = "PieChartMockControl" } 
				};
			}
		}
	}
}
