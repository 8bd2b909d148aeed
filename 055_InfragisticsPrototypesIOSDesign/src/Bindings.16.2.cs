/*
 * Declares, as static properties of a partial class, the binding groups that carry values from two
 * iOS model objects onto WPF content controls. Each property builds its group once on first read
 * and keeps it in a backing field, so every later caller shares the same instance. A group is made
 * of source-to-target definitions. In each one, a source getter reads a model property through the
 * evaluation context, a target getter reads the control's current value, and a target setter
 * writes the control property through that same context. Data flows one way only, from model to
 * control.
 */
namespace Infragistics.Prototypes.IOS.Design
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using System.CodeDom.Compiler;

	public static partial class Bindings
	{
		#region Model Static Groups

		/// <summary>
		/// Binding group from a Header model onto a ContentControl, with ten definitions. Four
		/// cover appearance: Style, Background, GradientType and CornerRadius. Six cover text:
		/// Content from Text, plus Foreground, FontSize, FontFamily, FontWeight and FontStyle. The
		/// model's FontStyle value feeds two definitions, one targeting FontWeight and one
		/// targeting FontStyle. Several definitions declare different source and target value
		/// types, such as Color to Brush, String to FontFamily and String to Style; the lambdas
		/// themselves do no converting.
		/// </summary>
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl> HeaderContent
		{
			// Lazy getter: the first call allocates the group and every later call returns the
			// cached field.
			get
			{
				// A null field means the group has not been built yet. Once it is set, this branch
				// is skipped, so the definitions are created only once.
				if (_headerContent == null)
				{
					// Every source getter reads its model property from the object that
					// e.RegisterDependency returns for the property name, so reading a value and
					// recording it go through one call. Style is read after a cast to
					// Views.Control, and the font and foreground values after a cast to
					// Controls.Text. Every setter likewise assigns to the object that
					// e.RegisterBoundProperty returns. That call gets null as the owner for the
					// control's own properties, and the attached-property class's type for
					// GradientType and CornerRadius. Those two are then written through the static
					// Set methods.
					_headerContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl>(new Infragistics.Models.Data.Bindings.DataBindingDefinition[] {
// 1
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, System.String, System.Windows.Style> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => ( ( Infragistics.Prototypes.Model.Views.Control ) e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Header> ( o, "Style" ) ).Style,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => ( o ).Style,
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v ) => ( ( System.Windows.FrameworkElement ) e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, null, "Style" ) ).Style = v
),
// 2
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, System.Windows.Media.Color, System.Windows.Media.Brush> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Header> ( o, "Background" ).Background,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => ( o ).Background,
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v ) => ( ( System.Windows.Controls.Control ) e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, null, "Background" ) ).Background = v
),
// 3
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, System.String, System.Object> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Header> ( o, "Text" ).Text,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => o.Content,
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Object v ) => e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, null, "Content" ).Content = v
),
// 4
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, System.Windows.Media.Color, System.Windows.Media.Brush> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => ( ( Infragistics.Prototypes.Model.Views.Controls.Text ) e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Header> ( o, "Foreground" ) ).Foreground,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => ( o ).Foreground,
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v ) => ( ( System.Windows.Controls.Control ) e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, null, "Foreground" ) ).Foreground = v
),
// 5
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, System.Double, System.Double> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => ( ( Infragistics.Prototypes.Model.Views.Controls.Text ) e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Header> ( o, "FontSize" ) ).FontSize,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => ( o ).FontSize,
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Double v ) => ( ( System.Windows.Controls.Control ) e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, null, "FontSize" ) ).FontSize = v
),
// 6
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, System.String, System.Windows.Media.FontFamily> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => ( ( Infragistics.Prototypes.Model.Views.Controls.Text ) e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Header> ( o, "FontFamily" ) ).FontFamily,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => ( o ).FontFamily,
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.FontFamily v ) => ( ( System.Windows.Controls.Control ) e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, null, "FontFamily" ) ).FontFamily = v
),
// 7
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => ( ( Infragistics.Prototypes.Model.Views.Controls.Text ) e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Header> ( o, "FontStyle" ) ).FontStyle,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => ( o ).FontWeight,
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontWeight v ) => ( ( System.Windows.Controls.Control ) e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, null, "FontWeight" ) ).FontWeight = v
),
// 8
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => ( ( Infragistics.Prototypes.Model.Views.Controls.Text ) e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Header> ( o, "FontStyle" ) ).FontStyle,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => ( o ).FontStyle,
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontStyle v ) => ( ( System.Windows.Controls.Control ) e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, null, "FontStyle" ) ).FontStyle = v
),
// 9
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, Infragistics.Prototypes.IOS.Model.GradientType, Infragistics.Prototypes.IOS.Model.GradientType> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Header> ( o, "GradientType" ).GradientType,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType ( ( System.Windows.Controls.ContentControl ) o ),
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, Infragistics.Prototypes.IOS.Model.GradientType v ) => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType ( e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, typeof ( Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties ), "GradientType" ), v )
),
// 10
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, System.Windows.CornerRadius, System.Windows.CornerRadius> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Header> ( o, "CornerRadius" ).CornerRadius,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetCornerRadius ( ( System.Windows.DependencyObject ) o ),
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.CornerRadius v ) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetCornerRadius ( ( System.Windows.DependencyObject ) e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, typeof ( Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties ), "CornerRadius" ), v )
),
					});
				}

				// Returns the cached group, which was built on this call or on an earlier one.
				return _headerContent;
			}
		}

		/// <summary>
		/// Binding group from a Toolbar model onto a ContentControl, with four definitions: Style,
		/// Background, GradientType and CornerRadius. These are the same appearance mappings the
		/// Header group uses, with no text or font bindings. A Toolbar shown through this group
		/// gets no Content, Foreground or font values from its model.
		/// </summary>
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Toolbar, System.Windows.Controls.ContentControl> ToolbarContent
		{
			// Same lazy pattern as HeaderContent, but backed by its own _toolbarContent field, so
			// the two groups are built and cached independently.
			get
			{
				// The group is created only while the field is still null. Later reads skip
				// construction and reuse the stored definitions.
				if (_toolbarContent == null)
				{
					// The definitions mirror entries 1, 2, 9 and 10 of the Header group, with
					// Toolbar as the source type. Background reads a Color from the model and sets
					// a Brush on the control. GradientType and CornerRadius go through
					// attached-property getters and setters, and pass the owning class's type to
					// RegisterBoundProperty instead of null. Style is read through a cast to
					// Views.Control, as in the Header group.
					_toolbarContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Toolbar, System.Windows.Controls.ContentControl>(new Infragistics.Models.Data.Bindings.DataBindingDefinition[] {
// 1
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Toolbar, System.Windows.Controls.ContentControl, System.String, System.Windows.Style> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Toolbar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => ( ( Infragistics.Prototypes.Model.Views.Control ) e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Toolbar> ( o, "Style" ) ).Style,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => ( o ).Style,
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v ) => ( ( System.Windows.FrameworkElement ) e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, null, "Style" ) ).Style = v
),
// 2
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Toolbar, System.Windows.Controls.ContentControl, System.Windows.Media.Color, System.Windows.Media.Brush> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Toolbar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Toolbar> ( o, "Background" ).Background,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => ( o ).Background,
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v ) => ( ( System.Windows.Controls.Control ) e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, null, "Background" ) ).Background = v
),
// 3
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Toolbar, System.Windows.Controls.ContentControl, Infragistics.Prototypes.IOS.Model.GradientType, Infragistics.Prototypes.IOS.Model.GradientType> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Toolbar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Toolbar> ( o, "GradientType" ).GradientType,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType ( ( System.Windows.Controls.ContentControl ) o ),
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, Infragistics.Prototypes.IOS.Model.GradientType v ) => Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType ( e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, typeof ( Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties ), "GradientType" ), v )
),
// 4
Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget <Infragistics.Prototypes.IOS.Model.Toolbar, System.Windows.Controls.ContentControl, System.Windows.CornerRadius, System.Windows.CornerRadius> (
sourceGetValue: ( Infragistics.Prototypes.IOS.Model.Toolbar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e ) => e.RegisterDependency <Infragistics.Prototypes.IOS.Model.Toolbar> ( o, "CornerRadius" ).CornerRadius,
targetGetValue: ( System.Windows.Controls.ContentControl o ) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetCornerRadius ( ( System.Windows.DependencyObject ) o ),
targetSetValue: ( System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.CornerRadius v ) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetCornerRadius ( ( System.Windows.DependencyObject ) e.RegisterBoundProperty <System.Windows.Controls.ContentControl> ( o, typeof ( Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties ), "CornerRadius" ), v )
),
					});
				}

				// Returns the shared Toolbar group. Callers get the same instance on every read
				// after the first.
				return _toolbarContent;
			}
		}

		#endregion
	}
}
