using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents a mock gauge control model.
	/// </summary>
	/// <see cref="Infragistics.Prototypes.Model.Views.Controls.MockBase"/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class GaugeMock : Infragistics.Prototypes.Model.Views.Controls.MockBase
	{
		/// <summary>
		/// The type instance for the GaugeMock type.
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
		
		static GaugeMock()
		{
			DataTypeInstance = new global::Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "GaugeMock", global::Infragistics.Models.Data.DataTypeKind.Class, typeof(global::Infragistics.Prototypes.Model.Views.Controls.GaugeMock), typeof(global::Infragistics.Prototypes.Model.Views.Controls.MockBase), null, (t) => { return new global::Infragistics.Prototypes.Model.Views.Controls.GaugeMock(); }, null, null);
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, new global::Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata()
			{
				Width = 130,
				Height = 130,
				Index = 3,
				Category = global::Infragistics.Prototypes.Model.Views.Design.ControlCategory.Mockups,
				/// <summary>
				/// Search terms for looking up the the control in the toolbox based on a string in the display name or in these search terms.
				/// </summary>
				SearchTerms =
				{
					"Image",
					"Chart",
					"Gauge",
				},
				ControlName = "Gauge",
				ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.UpAndDown | Infragistics.Prototypes.Model.Design.ResizeDirections.LeftAndRight,
				ResizeKeepsProportions = true,
				LoadDefault = Infragistics.Prototypes.Model.Views.Controls.MockBase.LoadDefault,
			});
		}

		public static MockElementControlPickerDefinition[] ElementList
		{
			get
			{
				return new MockElementControlPickerDefinition[]
				{
					new MockElementControlPickerDefinition() { Description = "Radial Gauge", Name = "RadialGaugeMockControl" },
					new MockElementControlPickerDefinition() { Description = "Linear Gauge", Name = "LineGaugeMockControl" }
				};
			}
		}

		public override MockElementControlPickerDefinition[] Definitions
		{
			get { return ElementList; }
		}
	}
}
