/*
 * Builds the binding description that turns a SegmentedControlButtons model into a WPF
 * ItemsControl, and each of its SegmentedToggleItem entries into a SegmentedControlButton. The
 * description is built lazily as one static DataBindingGroup and cached. It contains a style
 * binding for the whole control and a SourceItems binding whose nested group holds the per-item
 * definitions. Every definition has the same three parts: s2t computes the value from the model
 * through the evaluation context e, t2s reads the current value back from the control, and apply
 * writes a value to the control. Most per-item values are read from the parent SegmentedToggle
 * rather than from the item itself.
 */
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.IOS.Design;
using Prim3 = Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Design;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.IOS.Design.Controls;
namespace Infragistics.Prototypes.IOS.Design {
	public static partial class Bindings
	{
		/// <summary>
		/// Exposes the cached binding group for a segmented control. At the top level it binds only
		/// the model's Style string to the ItemsControl Style and projects the model's Items into
		/// the control's Items. In s2t, the source is read through e.RegisterDependency with a
		/// property selector, and the property is then taken from what that call returns. In apply,
		/// the target is written through e.RegisterBoundProperty, and the value is assigned to the
		/// returned object. Any new definition should keep both wrappers so that it matches its
		/// siblings.
		/// </summary>
		public static DataBindingGroup<Infragistics.Prototypes.IOS.Model.SegmentedControlButtons, ItemsControl> SegmentedControlButtonsContent {
			// Builds the group on the first read only. Each definition is an argument of a single
			// constructor call, so the order of the arguments is the order of the definitions in
			// the group. Adding a property means inserting one more SourceToTarget call with the
			// right four type arguments. These are the model type, the control type, the source
			// value type and the target value type, for example string to System.Windows.Style, or
			// bool to bool? for IsSelected to IsChecked.
			get {
				// Runs the builder only while the backing field is still null; later reads reuse
				// the stored instance. Inside the builder, the per-item group binds Style, Text to
				// Content, and IsSelected to IsChecked directly from the item. Opacity comes from
				// BindingsHelper.CalculateControlOpacity, which combines Opacity, IsVisible,
				// IsEnabled and the HasDisabledParent design metadata. IsEnabled feeds that
				// computed opacity into CalculateIsEnabled and is stored as a
				// CustomAttachedProperties attached value. The remaining definitions use
				// e.Validate, which runs its lambda only when the item and its SegmentedToggle
				// parent are both non-null.
				if (_segmentedControlButtonsContent == null)
					_segmentedControlButtonsContent = new DataBindingGroup<Infragistics.Prototypes.IOS.Model.SegmentedControlButtons, ItemsControl>(
						DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedControlButtons, ItemsControl, string, System.Windows.Style>(
							o: null, t: null,
							s2t: (o, e) => e.RegisterDependency(o, (o2) => o2.Style).Style,
							t2s: (o) => o.Style,
							apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.Style).Style = v
						)
						, DataBindingDefinition.SourceItems<Infragistics.Prototypes.IOS.Model.SegmentedControlButtons, ItemsControl>(
							(o, e) => e.RegisterDependency(o, (o2) => o2.Items).Items,
							(o, e) => e.RegisterBoundProperty(e.RegisterDependency(o, (o2) => o2.Items), null, (o2) => o2.Items).Items,
							new DataBindingGroup<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton>(
								DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, string, System.Windows.Style>(
									o: null, t: null,
									s2t: (o, e) => e.RegisterDependency(o, (o2) => o2.Style).Style,
									t2s: (o) => o.Style,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.Style).Style = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, string, object>(
									o: null, t: null,
									s2t: (o, e) => e.RegisterDependency(o, (o2) => o2.Text).Text,
									t2s: (o) => o.Content,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.Content).Content = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, bool, bool?>(
									o: null, t: null,
									s2t: (o, e) => e.RegisterDependency(o, (o2) => o2.IsSelected).IsSelected,
									t2s: (o) => o.IsChecked,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.IsChecked).IsChecked = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, double, double>(
									o: null, t: null,
									s2t: (o, e) => BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, (o2) => o2.Opacity).Opacity, e.RegisterDependency(o, (o2) => o2.IsVisible).IsVisible, e.RegisterDependency(o, (o2) => o2.IsEnabled).IsEnabled, DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e),
									t2s: (o) => o.Opacity,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.Opacity).Opacity = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, bool, bool>(
									o: null, t: null,
									s2t: (o, e) => BindingsHelper.CalculateIsEnabled(e.RegisterDependency(o, (o2) => o2.IsEnabled).IsEnabled, BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, (o2) => o2.Opacity).Opacity, e.RegisterDependency(o, (o2) => o2.IsVisible).IsVisible, o.IsEnabled, DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e)),
									t2s: (o) => CustomAttachedProperties.GetIsEnabled(o),
									apply: (o, e, v) => CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "IsEnabled"), v)
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, double, double>(
									o: null, t: null,
									s2t: (o, e) => e.Validate(o != null && e.RegisterDependency(o, (o2) => o2.SegmentedToggle).SegmentedToggle != null,
										o,
										(o2, e2) => e2.RegisterDependency(o2.SegmentedToggle, (o3) => o3.FontSize).FontSize
									),
									t2s: (o) => o.FontSize,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.FontSize).FontSize = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, string, FontFamily>(
									o: null, t: null,
									s2t: (o, e) => e.Validate(o != null && e.RegisterDependency(o, (o2) => o2.SegmentedToggle).SegmentedToggle != null,
										o,
										(o2, e2) => e2.RegisterDependency(o2.SegmentedToggle, (o3) => o3.FontFamily).FontFamily
									),
									t2s: (o) => o.FontFamily,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.FontFamily).FontFamily = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(
									o: null, t: null,
									s2t: (o, e) => e.Validate(o != null && e.RegisterDependency(o, (o2) => o2.SegmentedToggle).SegmentedToggle != null,
										o,
										(o2, e2) => e2.RegisterDependency(o2.SegmentedToggle, (o3) => o3.FontStyle).FontStyle
									),
									t2s: (o) => o.FontWeight,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.FontWeight).FontWeight = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
									o: null, t: null,
									s2t: (o, e) => e.Validate(o != null && e.RegisterDependency(o, (o2) => o2.SegmentedToggle).SegmentedToggle != null,
										o,
										(o2, e2) => e2.RegisterDependency(o2.SegmentedToggle, (o3) => o3.FontStyle).FontStyle
									),
									t2s: (o) => o.FontStyle,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.FontStyle).FontStyle = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, System.Windows.Media.Color, System.Windows.Media.Brush>(
									o: null, t: null,
									s2t: (o, e) => e.Validate(o != null && e.RegisterDependency(o, (o2) => o2.SegmentedToggle).SegmentedToggle != null,
										o,
										(o2, e2) => e2.RegisterDependency(o2.SegmentedToggle, (o3) => o3.Foreground).Foreground
									),
									t2s: (o) => o.Foreground,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.Foreground).Foreground = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, System.Windows.Media.Color, System.Windows.Media.Brush>(
									o: null, t: null,
									s2t: (o, e) => e.Validate(o != null && e.RegisterDependency(o, (o2) => o2.SegmentedToggle).SegmentedToggle != null,
										o,
										(o2, e2) => e2.RegisterDependency(o2.SegmentedToggle, (o3) => o3.SelectedForeground).SelectedForeground
									),
									t2s: (o) => o.SelectedForeground,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.SelectedForeground).SelectedForeground = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, System.Windows.Media.Color, System.Windows.Media.Brush>(
									o: null, t: null,
									s2t: (o, e) => e.Validate(o != null && e.RegisterDependency(o, (o2) => o2.SegmentedToggle).SegmentedToggle != null,
										o,
										(o2, e2) => e2.RegisterDependency(o2.SegmentedToggle, (o3) => o3.SelectedBackground).SelectedBackground
									),
									t2s: (o) => o.SelectedBackground,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.SelectedBackground).SelectedBackground = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, System.Windows.Media.Color, System.Windows.Media.Brush>(
									o: null, t: null,
									s2t: (o, e) => e.Validate(o != null && e.RegisterDependency(o, (o2) => o2.SegmentedToggle).SegmentedToggle != null,
										o,
										(o2, e2) => e2.RegisterDependency(o2.SegmentedToggle, (o3) => o3.Background).Background
									),
									t2s: (o) => o.Background,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.Background).Background = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType, Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType>(
									o: null, t: null,
									s2t: (o, e) => e.Validate(o != null && e.RegisterDependency(o, (o2) => o2.SegmentedToggle).SegmentedToggle != null,
										o,
										(o2, e2) => e2.RegisterDependency(o2.SegmentedToggle, (o3) => o3.ContentType).ContentType
									),
									t2s: (o) => o.ContentType,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.ContentType).ContentType = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, string, string>(
									o: null, t: null,
									s2t: (o, e) => e.Validate(o != null && e.RegisterDependency(o, (o2) => o2.SegmentedToggle).SegmentedToggle != null,
										o,
										(o2, e2) => GetSegmentedControlItemIcon(e2.RegisterDependency(o2, (o3) => o3.Icon).Icon, e2.RegisterDependency(o2.SegmentedToggle, (o3) => o3.ContentType).ContentType)
									),
									t2s: (o) => o.PathData,
									apply: (o, e, v) => e.RegisterBoundProperty(o, null, (o2) => o2.PathData).PathData = v
								)
								, DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, SegmentedControlButton, Infragistics.Prototypes.IOS.Model.GradientType, Infragistics.Prototypes.IOS.Model.GradientType>(
									o: null, t: null,
									s2t: (o, e) => e.Validate(o != null && e.RegisterDependency(o, (o2) => o2.SegmentedToggle).SegmentedToggle != null,
										o,
										(o2, e2) => e2.RegisterDependency(o2.SegmentedToggle, (o3) => o3.GradientType).GradientType
									),
									t2s: (o) => IOSControlAttachedProperties.GetGradientType(o),
									apply: (o, e, v) => IOSControlAttachedProperties.SetGradientType(e.RegisterBoundProperty(o, typeof(IOSControlAttachedProperties), "GradientType"), v)
								)
							)
						)
					);
				// Returns the same group on every call after the first, including the single
				// nested item group inside it. The parent-derived item bindings cover font size
				// and family, colours, ContentType and GradientType. The parent's FontStyle value
				// feeds two targets, FontWeight and the WPF FontStyle, so a change to that one
				// model property is read by both. PathData comes from GetSegmentedControlItemIcon,
				// which is given the item's own Icon together with the parent's ContentType.
				// GradientType is written through IOSControlAttachedProperties rather than through
				// a property on the button.
				return _segmentedControlButtonsContent;
			}
		}
	}
}
