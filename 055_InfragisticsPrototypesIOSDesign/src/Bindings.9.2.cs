using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.IOS.Model;
using System.Windows;

namespace Infragistics.Prototypes.IOS.Design
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static partial class Bindings
	{
		private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.SearchBar, Infragistics.Prototypes.Controls.SearchBox> _searchBarContent;
		public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.SearchBar, Infragistics.Prototypes.Controls.SearchBox> SearchBarContent
		{
			get
			{
				if (_searchBarContent == null)
				{
					var b = new DataBindingDefinition[10];
					_searchBarContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.SearchBar, Infragistics.Prototypes.Controls.SearchBox>(b);
					// Style
					b[0] = DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.SearchBar o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style, (Infragistics.Prototypes.Controls.SearchBox o) => ((System.Windows.FrameworkElement)o).Style, (Infragistics.Prototypes.Controls.SearchBox o, DataEvaluation e, System.Windows.Style v) => ((System.Windows.FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v, null, null);
					// Text
					b[1] = DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.SearchBar o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.TextBox)e.RegisterDependency(o, "Text")).Text, (Infragistics.Prototypes.Controls.SearchBox o) => o.Text, (Infragistics.Prototypes.Controls.SearchBox o, DataEvaluation e, string v) => e.RegisterBoundProperty(o, null, "Text").Text = v, null, null);
					// Watermark
					b[2] = DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.SearchBar o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.TextBox)e.RegisterDependency(o, "WatermarkText")).WatermarkText, (Infragistics.Prototypes.Controls.SearchBox o) => o.WatermarkText, (Infragistics.Prototypes.Controls.SearchBox o, DataEvaluation e, string v) => e.RegisterBoundProperty(o, null, "WatermarkText").WatermarkText = v, null, null);
					// Foreground
					b[3] = DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.SearchBar o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "Foreground")).Foreground, (Infragistics.Prototypes.Controls.SearchBox o) => ((System.Windows.Controls.Control)o).Foreground, (Infragistics.Prototypes.Controls.SearchBox o, DataEvaluation e, System.Windows.Media.Brush v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Foreground")).Foreground = v, null, null);
					// Background
					b[4] = DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.SearchBar o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.TextBox)e.RegisterDependency(o, "Background")).Background, (Infragistics.Prototypes.Controls.SearchBox o) => ((System.Windows.Controls.Control)o).Background, (Infragistics.Prototypes.Controls.SearchBox o, DataEvaluation e, System.Windows.Media.Brush v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Background")).Background = v, null, null);
					// FontSize
					b[5] = DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.SearchBar o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontSize")).FontSize, (Infragistics.Prototypes.Controls.SearchBox o) => ((System.Windows.Controls.Control)o).FontSize, (Infragistics.Prototypes.Controls.SearchBox o, DataEvaluation e, double v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontSize")).FontSize = v, null, null);
					// FontFamily
					b[6] = DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.SearchBar o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontFamily")).FontFamily, (Infragistics.Prototypes.Controls.SearchBox o) => ((System.Windows.Controls.Control)o).FontFamily, (Infragistics.Prototypes.Controls.SearchBox o, DataEvaluation e, System.Windows.Media.FontFamily v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontFamily")).FontFamily = v, null, null);
					// FontWeight
					b[7] = DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.SearchBar o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle, (Infragistics.Prototypes.Controls.SearchBox o) => ((System.Windows.Controls.Control)o).FontWeight, (Infragistics.Prototypes.Controls.SearchBox o, DataEvaluation e, System.Windows.FontWeight v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontWeight")).FontWeight = v, null, null);
					// BorderBrush
					b[8] = DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.SearchBar o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.TextBox)e.RegisterDependency(o, "Border")).Border, (Infragistics.Prototypes.Controls.SearchBox o) => ((System.Windows.Controls.Control)o).BorderBrush, (Infragistics.Prototypes.Controls.SearchBox o, DataEvaluation e, System.Windows.Media.Brush v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "BorderBrush")).BorderBrush = v, null, null);
					// FontStyle
					b[9] = DataBindingDefinition.SourceToTarget(null, null, (Infragistics.Prototypes.IOS.Model.SearchBar o, DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency(o, "FontStyle")).FontStyle, (Infragistics.Prototypes.Controls.SearchBox o) => ((System.Windows.Controls.Control)o).FontStyle, (Infragistics.Prototypes.Controls.SearchBox o, DataEvaluation e, System.Windows.FontStyle v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontStyle")).FontStyle = v, null, null);
				}
				return _searchBarContent;
			}
		}
	}
}
