using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents a mock coverflow control model.
	/// </summary>
	/// <see cref="Infragistics.Prototypes.Model.Views.Controls.MockBase"/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class CoverFlowMock : Infragistics.Prototypes.Model.Views.Controls.MockBase
	{
		/// <summary>
		/// The type instance for the CoverFlowMock type.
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
		
		static CoverFlowMock()
		{
			DataTypeInstance = new global::Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "CoverFlowMock", global::Infragistics.Models.Data.DataTypeKind.Class, typeof(global::Infragistics.Prototypes.Model.Views.Controls.CoverFlowMock), typeof(global::Infragistics.Prototypes.Model.Views.Controls.MockBase), null, (t) => { return new global::Infragistics.Prototypes.Model.Views.Controls.CoverFlowMock(); }, null, null);
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, new global::Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata()
			{
				Width = 450,
				Height = 180,
				Index = 4,
				Category = global::Infragistics.Prototypes.Model.Views.Design.ControlCategory.Mockups,
				/// <summary>
				/// Search terms for looking up the the control in the toolbox based on a string in the display name or in these search terms.
				/// </summary>
				SearchTerms =
				{
					"Music",
					"CoverFlow",
					"ITunes",
					"Cover",
				},
				ControlName = "CoverFlow",
				ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.UpAndDown | Infragistics.Prototypes.Model.Design.ResizeDirections.LeftAndRight,
				ResizeKeepsProportions = false,
				LoadDefault = Infragistics.Prototypes.Model.Views.Controls.MockBase.LoadDefault,
			});
		}
		
		public static MockElementControlPickerDefinition[] ElementList 
		{ 
			get
			{
				return new MockElementControlPickerDefinition[]
				{
					new MockElementControlPickerDefinition() { Description = "CoverFlow", Name = "CoverFlowMockControl" }
				};
			}
		}
		
		/// <summary>
		/// Gets the list of available mock controls.
		/// </summary>
		public override MockElementControlPickerDefinition[] Definitions
		{
			get { return ElementList; }
		}
	}
}
