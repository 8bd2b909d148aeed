/*
 * Builds a group of one-way bindings that push values from a SearchBar model object onto a
 * SearchBox control. Each definition pairs a source getter, which registers the source property it
 * reads on the DataEvaluation, with a target getter and a setter that registers the bound target
 * property before assigning it. Most definitions copy a property of the same name, such as Text,
 * WatermarkText, Foreground or FontSize. The border brush is instead derived from two source
 * values through BindingsHelper.CalculateBorderColor. The group is built on first read and the
 * same instance is returned afterwards.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Controls.Views.Bindings;

namespace Infragistics.Prototypes.IOS.Design
{
	/// <summary>
	/// Represents the root Bindings class for the package.
	/// </summary>
	/// <exclude />
	public static partial class Bindings
	{
		/// <summary>
		/// Each definition starts with a (SearchBar)null and a (SearchBox)null argument; a cast
		/// null passes no object, so these only supply the static source and target types for the
		/// generic call and its lambdas.
		/// </summary>
		public static DataBindingGroup<SearchBar, SearchBox> SearchBarContent
		{
			// The definitions are fixed here, so adding or changing a copied property means
			// editing this getter.
			get
			{
				// The group is created only while the cached field is null, so the definitions are
				// evaluated on the first access alone and later reads reuse that result.
				if (_searchBarContent == null) {
					// In the border definition, the source getter calls RegisterDependency for
					// both IsEnabled and Border before combining them, so both properties are
					// recorded as inputs of the computed BorderBrush rather than just one.
					_searchBarContent = new DataBindingGroup<SearchBar, SearchBox>(
						DataBindingDefinition.SourceToTarget(
							(SearchBar)null,
							(SearchBox)null,
							(SearchBar o, DataEvaluation e) => e.RegisterDependency(o, "Style").Style,
							(SearchBox o) => o.Style,
							(SearchBox o, DataEvaluation e, Style v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
							null,
							null),
						DataBindingDefinition.SourceToTarget(
							(SearchBar)null,
							(SearchBox)null,
							(SearchBar o, DataEvaluation e) => e.RegisterDependency(o, "Text").Text,
							(SearchBox o) => o.Text,
							(SearchBox o, DataEvaluation e, string v) => e.RegisterBoundProperty(o, null, "Text").Text = v,
							null,
							null),
						DataBindingDefinition.SourceToTarget(
							(SearchBar)null,
							(SearchBox)null,
							(SearchBar o, DataEvaluation e) => e.RegisterDependency(o, "WatermarkText").WatermarkText,
							(SearchBox o) => o.WatermarkText,
							(SearchBox o, DataEvaluation e, string v) => e.RegisterBoundProperty(o, null, "WatermarkText").WatermarkText = v,
							null,
							null),
						DataBindingDefinition.SourceToTarget(
							(SearchBar)null,
							(SearchBox)null,
							(SearchBar o, DataEvaluation e) => e.RegisterDependency(o, "Foreground").Foreground,
							(SearchBox o) => o.Foreground,
							(SearchBox o, DataEvaluation e, Brush v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v,
							null,
							null),
						DataBindingDefinition.SourceToTarget(
							(SearchBar)null,
							(SearchBox)null,
							(SearchBar o, DataEvaluation e) => e.RegisterDependency(o, "Background").Background,
							(SearchBox o) => o.Background,
							(SearchBox o, DataEvaluation e, Brush v) => e.RegisterBoundProperty(o, null, "Background").Background = v,
							null,
							null),
						DataBindingDefinition.SourceToTarget(
							(SearchBar)null,
							(SearchBox)null,
							(SearchBar o, DataEvaluation e) => e.RegisterDependency(o, "FontSize").FontSize,
							(SearchBox o) => o.FontSize,
							(SearchBox o, DataEvaluation e, double v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v,
							null,
							null),
						DataBindingDefinition.SourceToTarget(
							(SearchBar)null,
							(SearchBox)null,
							(SearchBar o, DataEvaluation e) => e.RegisterDependency(o, "FontFamily").FontFamily,
							(SearchBox o) => o.FontFamily,
							(SearchBox o, DataEvaluation e, FontFamily v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v,
							null,
							null),
						DataBindingDefinition.SourceToTarget(
							(SearchBar)null,
							(SearchBox)null,
							(SearchBar o, DataEvaluation e) => e.RegisterDependency(o, "FontStyle").FontStyle,
							(SearchBox o) => o.FontWeight,
							(SearchBox o, DataEvaluation e, FontWeight v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v,
							null,
							null),
						DataBindingDefinition.SourceToTarget(
							(SearchBar)null,
							(SearchBox)null,
							(SearchBar o, DataEvaluation e) => BindingsHelper.CalculateBorderColor(e.RegisterDependency(o, "IsEnabled").IsEnabled, e.RegisterDependency(o, "Border").Border),
							(SearchBox o) => o.BorderBrush,
							(SearchBox o, DataEvaluation e, Brush v) => e.RegisterBoundProperty(o, null, "BorderBrush").BorderBrush = v,
							null,
							null),
						DataBindingDefinition.SourceToTarget(
							(SearchBar)null,
							(SearchBox)null,
							(SearchBar o, DataEvaluation e) => e.RegisterDependency(o, "FontStyle").FontStyle,
							(SearchBox o) => o.FontStyle,
							(SearchBox o, DataEvaluation e, System.Windows.FontStyle v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v,
							null,
							null)
					);
				}

				// Every read after the first returns this same group instance.
				return _searchBarContent;
			}
		}
	}
}
