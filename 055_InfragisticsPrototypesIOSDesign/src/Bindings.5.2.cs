using System;
using System.Windows;
using System.Windows.Media;

using FontStyleNative = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

using LabelNative = Infragistics.Prototypes.Model.Views.Controls.Label;

using TitleNative = Infragistics.Prototypes.IOS.Model.Title;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.IOS.Design
{
#pragma warning disable 109
	/// <summary>
	/// Contains design-time data binding definitions for the <see cref="TitleNative"/>class.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static partial class Bindings
	{
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<TitleNative, Label> TitleContent {
			get {
				if ( _titleContent == null ) {
					var dataBindingDefinitions = new Infragistics.Models.Data.Bindings.DataBindingDefinition[9];
					_titleContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<TitleNative, Label>( dataBindingDefinitions );
					dataBindingDefinitions[ 0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<TitleNative, Label, global::System.String, global::System.Windows.Style>(
						null, 
						null, 
						( o, e ) => { return e.RegisterDependency<TitleNative>( o, "Style" ).Style; }, 
						o => o.Style, 
						( o, e, v ) => e.RegisterBoundProperty<Label>( o, null, "Style" ).Style = v, 
						null, 
						null
					);
					dataBindingDefinitions[ 1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<TitleNative, Label, global::System.String, global::System.String>(
						null, 
						null, 
						( o, e ) => { return e.RegisterDependency<TitleNative>( o, "Text" ).Text; }, 
						o => o.Text, 
						( o, e, v ) => e.RegisterBoundProperty<Label>( o, null, "Text" ).Text = v, 
						null, 
						null
					);
					dataBindingDefinitions[ 2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<TitleNative, Label, global::System.Windows.Media.Color, global::System.Windows.Media.Brush>(
						null, 
						null, 
						( o, e ) => { return e.RegisterDependency<TitleNative>( o, "Foreground" ).Foreground; }, 
						o => o.Foreground, 
						( o, e, v ) => e.RegisterBoundProperty<Label>( o, null, "Foreground" ).Foreground = v, 
						null, 
						null
					);
					dataBindingDefinitions[ 3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<TitleNative, Label, global::System.Double, global::System.Double>(
						null, 
						null, 
						( o, e ) => { return e.RegisterDependency<TitleNative>( o, "FontSize" ).FontSize; }, 
						o => o.FontSize, 
						( o, e, v ) => e.RegisterBoundProperty<Label>( o, null, "FontSize" ).FontSize = v, 
						null, 
						null
					);
					dataBindingDefinitions[ 4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<TitleNative, Label, global::System.String, global::System.Windows.Media.FontFamily>(
						null, 
						null, 
						( o, e ) => { return e.RegisterDependency<TitleNative>( o, "FontFamily" ).FontFamily; }, 
						o => o.FontFamily, 
						( o, e, v ) => e.RegisterBoundProperty<Label>( o, null, "FontFamily" ).FontFamily = v, 
						null, 
						null
					);
					dataBindingDefinitions[ 5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<TitleNative, Label, global::Infragistics.Prototypes.Model.Views.Controls.FontStyle, global::System.Windows.FontWeight>(
						null, 
						null, 
						( o, e ) => { return e.RegisterDependency<TitleNative>( o, "FontStyle" ).FontStyle; }, 
						o => o.FontWeight, 
						( o, e, v ) => e.RegisterBoundProperty<Label>( o, null, "FontWeight" ).FontWeight = v, 
						null, 
						null
					);
					dataBindingDefinitions[ 6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<TitleNative, Label, global::Infragistics.Prototypes.Model.Views.Controls.FontStyle, global::System.Windows.FontStyle>(
						null, 
						null, 
						( o, e ) => { return e.RegisterDependency<TitleNative>( o, "FontStyle" ).FontStyle; }, 
						o => o.FontStyle, 
						( o, e, v ) => e.RegisterBoundProperty<Label>( o, null, "FontStyle" ).FontStyle = v, 
						null, 
						null
					);
					dataBindingDefinitions[ 7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<TitleNative, Label, global::Infragistics.Prototypes.Model.Views.Controls.FontStyle, global::System.Windows.TextDecorationCollection>(
						null, 
						null, 
						( o, e ) => { return e.RegisterDependency<TitleNative>( o, "FontStyle" ).FontStyle; }, 
						o => o.TextDecorations, 
						( o, e, v ) => e.RegisterBoundProperty<Label>( o, null, "TextDecorations" ).TextDecorations = v, 
						null, 
						null
					);
					dataBindingDefinitions[ 8] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<TitleNative, Label, global::System.Windows.TextAlignment, global::System.Windows.TextAlignment>(
						null, 
						null, 
						( o, e ) => { return e.RegisterDependency<TitleNative>( o, "Align" ).Align; }, 
						o => o.TextAlignment, 
						( o, e, v ) => e.RegisterBoundProperty<Label>( o, null, "TextAlignment" ).TextAlignment = v, 
						null, 
						null
					);
				}
				return _titleContent;
			}
		}
	}
#pragma warning restore 109
}
