using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using SWM = System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ProgressView : Infragistics.Prototypes.IOS.Model.ProgressView
	{
		public static new readonly DataType DataTypeInstance;


#pragma warning disable 1591
		protected override SWM.Color GetDefaultTrackColor() { return System.Windows.Media.Color.FromArgb(255, 246, 246, 246); }
		protected override SWM.Color GetDefaultProgressColor() { return System.Windows.Media.Color.FromArgb(255, 0, 122, 255); }
#pragma warning restore 1591

		static ProgressView()
		{
			DataTypeInstance = new DataType(typeof(ProgressView).Namespace, "ProgressView", DataTypeKind.Object, typeof(ProgressView), typeof(Infragistics.Prototypes.IOS.Model.ProgressView), null, (DataType t) => { { return new ProgressView(); } }, null, null);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			var tMetadata = new ControlDesignMetadata()
			{
				MinWidth = 30,
				Width = 150,
				Height = 9,
				MinHeight = 9,
				Index = 2,
				Category = ControlCategory.Misc,
				ResizeDirection = ResizeDirections.Horizontal,
				SearchTerms = { "Indicator", "Range", "Bar" },
				ControlName = SR.ProgressView,
				ImageResource = "IOS7ProgressViewImage",
				LoadDefault = ProgressBar.LoadDefault
			};
			DataObjectImpl.AddMetadata(DataTypeInstance, tMetadata);
		}

		public ProgressView()
		{
		}

#pragma warning disable 1591
		public override DataType GetDataType() { return DataTypeInstance; }
#pragma warning restore 1591
	}
}
