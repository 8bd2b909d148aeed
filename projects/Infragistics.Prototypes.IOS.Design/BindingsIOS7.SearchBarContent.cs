/*
 * Lazily builds and caches a single binding group that links an IOS.SearchBar model to a SearchBox
 * control. The group holds ten source-to-target definitions. Each definition has three lambdas.
 * The first reads a model property while registering it as a dependency. The second reads the
 * control's current value. The third registers the control property as bound before assigning the
 * new value. Several definitions pair different value types, such as a string with a Style or a
 * Color with a Brush.
 */
using System.CodeDom.Compiler;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Model;
using PMVP = Infragistics.Prototypes.Model.Views.Primitives;

using System.Windows.Media;
using System.Windows;
using Infragistics.Prototypes.Controls.Views.Bindings;

using Infragistics.Prototypes.Model.Views.Editors;
namespace Infragistics.Prototypes.IOS.Design
{
	using IOS = Infragistics.Prototypes.IOS.Model.IOS7;

	#region IOS7
#pragma warning disable 1591

	public static partial class BindingsIOS7
	{
		/// <summary>
		/// The group is created only on the first read of this property, and later reads return the
		/// same cached instance.
		/// </summary>
		public static DataBindingGroup<IOS.SearchBar, Infragistics.Prototypes.Controls.SearchBox> SearchBarContent
		{ 
			get
			{
				if (_searchBarContent == null)
				{
					// The size ten must match the number of slots filled below, because every
					// index from zero to nine is assigned. The array is passed to the group before
					// its slots are filled in.
					DataBindingDefinition[] definitions = new DataBindingDefinition[10];
					_searchBarContent = new DataBindingGroup<IOS.SearchBar, Infragistics.Prototypes.Controls.SearchBox>( definitions );
					// The two leading nulls and two trailing nulls are left unset in every
					// definition here, so the definitions differ only in their lambdas and type
					// arguments.
					definitions[0] = DataBindingDefinition.SourceToTarget<IOS.SearchBar, Infragistics.Prototypes.Controls.SearchBox, string, Style>(
						null, null,
						(o, e) => e.RegisterDependency( o, "Style" ).Style,
						o => o.Style,
						(o, e, v) => e.RegisterBoundProperty( o, null, "Style" ).Style = v,
						null, null );
					definitions[1] = DataBindingDefinition.SourceToTarget<IOS.SearchBar, Infragistics.Prototypes.Controls.SearchBox, string, string>(
						null, null,
						(o, e) => e.RegisterDependency( o, "Text" ).Text,
						o => o.Text,
						(o, e, v) => e.RegisterBoundProperty( o, null, "Text" ).Text = v,
						null, null );
					definitions[2] = DataBindingDefinition.SourceToTarget<IOS.SearchBar, Infragistics.Prototypes.Controls.SearchBox, string, string>(
						null, null,
						(o, e) => e.RegisterDependency( o, "WatermarkText" ).WatermarkText,
						o => o.WatermarkText,
						(o, e, v) => e.RegisterBoundProperty( o, null, "WatermarkText" ).WatermarkText = v,
						null, null );
					definitions[3] = DataBindingDefinition.SourceToTarget<IOS.SearchBar, Infragistics.Prototypes.Controls.SearchBox, System.Windows.Media.Color, System.Windows.Media.Brush>(
						null, null,
						(o, e) => e.RegisterDependency( o, "Foreground" ).Foreground,
						o => o.Foreground,
						(o, e, v) => e.RegisterBoundProperty( o, null, "Foreground" ).Foreground = v,
						null, null );
					definitions[4] = DataBindingDefinition.SourceToTarget<IOS.SearchBar, Infragistics.Prototypes.Controls.SearchBox, System.Windows.Media.Color, System.Windows.Media.Brush>(
						null, null,
						(o, e) => e.RegisterDependency( o, "Background" ).Background,
						o => o.Background,
						(o, e, v) => e.RegisterBoundProperty( o, null, "Background" ).Background = v,
						null, null );
					// The border brush is computed from two model properties, IsEnabled and
					// Border, and both are registered as dependencies. A change to either one
					// therefore re-evaluates the brush.
					definitions[5] = DataBindingDefinition.SourceToTarget<IOS.SearchBar, Infragistics.Prototypes.Controls.SearchBox, System.Windows.Media.Color, System.Windows.Media.Brush>(
						null, null,
						(o, e) => BindingsHelper.CalculateBorderColor( e.RegisterDependency( o, "IsEnabled" ).IsEnabled, e.RegisterDependency( o, "Border" ).Border ),
						o => o.BorderBrush,
						(o, e, v) => e.RegisterBoundProperty( o, null, "BorderBrush" ).BorderBrush = v,
						null, null );
					definitions[6] = DataBindingDefinition.SourceToTarget<IOS.SearchBar, Infragistics.Prototypes.Controls.SearchBox, double, double>(
						null, null,
						(o, e) => e.RegisterDependency( o, "FontSize" ).FontSize,
						o => o.FontSize,
						(o, e, v) => e.RegisterBoundProperty( o, null, "FontSize" ).FontSize = v,
						null, null );
					definitions[7] = DataBindingDefinition.SourceToTarget<IOS.SearchBar, Infragistics.Prototypes.Controls.SearchBox, string, System.Windows.Media.FontFamily>(
						null, null,
						(o, e) => e.RegisterDependency( o, "FontFamily" ).FontFamily,
						o => o.FontFamily,
						(o, e, v) => e.RegisterBoundProperty( o, null, "FontFamily" ).FontFamily = v,
						null, null );
					// This definition and the next both read the model's single FontStyle value.
					// One drives the control's FontWeight and the other drives its FontStyle.
					definitions[8] = DataBindingDefinition.SourceToTarget<IOS.SearchBar, Infragistics.Prototypes.Controls.SearchBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
						null, null,
						(o, e) => e.RegisterDependency( o, "FontStyle" ).FontStyle,
						o => o.FontWeight,
						(o, e, v) => e.RegisterBoundProperty( o, null, "FontWeight" ).FontWeight = v,
						null, null );
					definitions[9] = DataBindingDefinition.SourceToTarget<IOS.SearchBar, Infragistics.Prototypes.Controls.SearchBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
						null, null,
						(o, e) => e.RegisterDependency( o, "FontStyle" ).FontStyle,
						o => o.FontStyle,
						(o, e, v) => e.RegisterBoundProperty( o, null, "FontStyle" ).FontStyle = v,
						null, null );
				}
				
				// The same instance is returned on every call once it has been built.
				return _searchBarContent;
			}
		}
	}
#pragma warning restore 1591
	#endregion // IOS7
}
