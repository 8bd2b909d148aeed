/*
 * Builds, on first use, a cached binding group that carries a segmented toggle model onto a WPF
 * ItemsControl. The group copies the toggle's Style string to the control's Style and ties the
 * toggle's Items to the control's Items. A nested group fills each SegmentedControlButton from one
 * SegmentedToggleItem and from that item's parent toggle. Every definition pairs a source reader
 * with a target reader and a target writer. The source reader registers each model property it
 * reads with the DataEvaluation, and the writer registers the bound property before assigning to
 * it. The built group lives in a static field and is handed out on every later access.
 */
using System.CodeDom.Compiler;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using ModelViews = Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Presentation;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design
{
	#region Class BindingsIOS7

	/// <summary>
	/// Class BindingsIOS7
	/// </summary>
	public static partial class BindingsIOS7
	{
		#region Members

		/// <summary>
		/// Holds the single group instance shared by every caller, since both the class and the
		/// field are static. It stays null until the getter below first runs. Nothing in the shown
		/// code writes it anywhere else, so once set it is never replaced or reset. Each access to
		/// SegmentedToggleContent after that returns this same object rather than a fresh set of
		/// definitions.
		/// </summary>
		private static DataBindingGroup<Prototypes.IOS.Model.IOS7.SegmentedToggle, System.Windows.Controls.ItemsControl> _segmentedToggleContent;

		#endregion // Members

		#region Methods

		#endregion // Methods

		#region Properties

		#region SegmentedToggleContent

		/// <summary>
		/// Gets a data binding group for SegmentedToggle binding SegmentedToggle data from the <see cref="Prototypes.IOS.Model.IOS7.SegmentedToggle"/> object to the <see cref="System.Windows.Controls.ItemsControl"/> object. 
		/// </summary>
		public static DataBindingGroup<Prototypes.IOS.Model.IOS7.SegmentedToggle, System.Windows.Controls.ItemsControl> SegmentedToggleContent
		{
			// Item values that come from the parent toggle fall back when the item's
			// SegmentedToggle is null. FontSize becomes 0; FontFamily, Foreground,
			// SelectedForeground and Path become null; FontWeight, FontStyle and ContentType take
			// the default of their type. The null test itself goes through RegisterDependency on
			// SegmentedToggle, so that property is registered even when it is null and the parent
			// is then never read. FontWeight and FontStyle on the button are both fed from the
			// toggle's single FontStyle value, so one model setting drives two WPF properties.
			get
			{
				// The null test means construction happens once: the first access builds the
				// group, and later accesses go straight to the return. Within the group built
				// below, Opacity comes from BindingsHelper.CalculateControlOpacity, given the
				// item's Opacity, IsVisible, IsEnabled and the HasDisabledParent flag read through
				// DesignMetadata. The button's enabled state is written to the
				// CustomAttachedProperties IsEnabled attached property, not the control's own
				// IsEnabled. Its value comes from BindingsHelper.CalculateIsEnabled applied to the
				// item's IsEnabled and that same opacity calculation, which there reads
				// o.IsEnabled directly because the same reader has already registered IsEnabled.
				if (_segmentedToggleContent == null)
				{
					// The outer group holds two definitions: Style, and a SourceItems definition.
					// SourceItems receives three things: the toggle's Items as
					// IEnumerable<ButtonBarItem>, and the control's Items list registered both as
					// a dependency and as a bound property. It also receives the per-item group
					// applied to each button. Each SourceToTarget call passes two leading nulls,
					// then the source reader, the target reader and the target writer. Its generic
					// arguments name the model value type and the target value type, for example
					// bool to bool? for IsSelected onto IsChecked. Content comes from the item's
					// Text, and PathData from GetSegmentedControlItemIcon given the item's Icon
					// and the toggle's ContentType.
					var xSegmentedToggleContent = new DataBindingGroup<Prototypes.IOS.Model.IOS7.SegmentedToggle, System.Windows.Controls.ItemsControl>(
						/*Style*/
						DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggle, System.Windows.Controls.ItemsControl, string, System.Windows.Style>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggle, DataEvaluation, string>((o, e) => e.RegisterDependency(o, r => r.Style).Style),
						new Func<System.Windows.Controls.ItemsControl, System.Windows.Style>(o => o.Style),
						new Action<System.Windows.Controls.ItemsControl, DataEvaluation, System.Windows.Style>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.Style).Style = v)
					  )
					/* Items */,
					DataBindingDefinition.SourceItems<Prototypes.IOS.Model.IOS7.SegmentedToggle, System.Windows.Controls.ItemsControl>(
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggle, DataEvaluation, IEnumerable<Prototypes.IOS.Model.ButtonBarItem>>((o, e) => e.RegisterDependency(o, r => r.Items).Items),
						new Func<System.Windows.Controls.ItemsControl, DataEvaluation, System.Collections.IList>((o, e) => e.RegisterBoundProperty(e.RegisterDependency(o, r => r.Items), null, o2 => o2.Items).Items),
						new DataBindingGroup<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton>(
						/*Style*/
						DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, string, System.Windows.Style>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, string>((o, e) => e.RegisterDependency(o, r => r.Style).Style),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, System.Windows.Style>(o => o.Style),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, System.Windows.Style>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.Style).Style = v)
					  )
					/*Content*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, string, object>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, string>((o, e) => e.RegisterDependency(o, r => r.Text).Text),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, object>(o => o.Content),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, object>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.Content).Content = v)
					  )
					/*IsChecked*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, bool, bool?>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, bool>((o, e) => e.RegisterDependency(o, r => r.IsSelected).IsSelected),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, bool?>(o => o.IsChecked),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, bool?>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.IsChecked).IsChecked = v)
					  )
					/*Opacity*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, double, double>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, double>((o, e) => BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, r => r.Opacity).Opacity, e.RegisterDependency(o, r => r.IsVisible).IsVisible, e.RegisterDependency(o, r => r.IsEnabled).IsEnabled, DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, r => r.HasDisabledParent)), e)),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, double>(o => o.Opacity),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, double>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.Opacity).Opacity = v)
					  )
					/*IsEnabled*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, bool, bool>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, bool>((o, e) => BindingsHelper.CalculateIsEnabled(e.RegisterDependency(o, r => r.IsEnabled).IsEnabled, BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, r => r.Opacity).Opacity, e.RegisterDependency(o, r => r.IsVisible).IsVisible, o.IsEnabled, DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, r => r.HasDisabledParent)), e))),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, bool>(o => CustomAttachedProperties.GetIsEnabled(o)),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, bool>((o, e, v) => CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "IsEnabled"), v))
					  )
					/*FontSize*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, double, double>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, double>((o, e) => e.RegisterDependency(o, dr => dr.SegmentedToggle).SegmentedToggle == null ? 0 : e.RegisterDependency(o.SegmentedToggle, r => r.FontSize).FontSize),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, double>(o => o.FontSize),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, double>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.FontSize).FontSize = v)
					  )
					/*FontFamily*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, string, System.Windows.Media.FontFamily>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, string>((o, e) => e.RegisterDependency(o, dr => dr.SegmentedToggle).SegmentedToggle == null ? null : e.RegisterDependency(o.SegmentedToggle, r => r.FontFamily).FontFamily),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, System.Windows.Media.FontFamily>(o => o.FontFamily),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, System.Windows.Media.FontFamily>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.FontFamily).FontFamily = v)
					  )
					/*FontWeight*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, ModelViews.Controls.FontStyle, System.Windows.FontWeight>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, ModelViews.Controls.FontStyle>((o, e) => e.RegisterDependency(o, dr => dr.SegmentedToggle).SegmentedToggle == null ? default(ModelViews.Controls.FontStyle) : e.RegisterDependency(o.SegmentedToggle, r => r.FontStyle).FontStyle),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, System.Windows.FontWeight>(o => o.FontWeight),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, System.Windows.FontWeight>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.FontWeight).FontWeight = v)
					  )
					/*FontStyle*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, ModelViews.Controls.FontStyle, System.Windows.FontStyle>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, ModelViews.Controls.FontStyle>((o, e) => e.RegisterDependency(o, dr => dr.SegmentedToggle).SegmentedToggle == null ? default(ModelViews.Controls.FontStyle) : e.RegisterDependency(o.SegmentedToggle, r => r.FontStyle).FontStyle),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, System.Windows.FontStyle>(o => o.FontStyle),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, System.Windows.FontStyle>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.FontStyle).FontStyle = v)
					  )
					/*Foreground*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, Color, System.Windows.Media.Brush>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, Color>((o, e) => e.RegisterDependency(o, dr => dr.SegmentedToggle).SegmentedToggle == null ? null : e.RegisterDependency(o.SegmentedToggle, r => r.SelectedBackground).SelectedBackground),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, System.Windows.Media.Brush>(o => o.Foreground),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, System.Windows.Media.Brush>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.Foreground).Foreground = v)
					  )
					/*SelectedForeground*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, Color, System.Windows.Media.Brush>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, Color>((o, e) => e.RegisterDependency(o, dr => dr.SegmentedToggle).SegmentedToggle == null ? null : e.RegisterDependency(o.SegmentedToggle, r => r.Background).Background),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, System.Windows.Media.Brush>(o => o.SelectedForeground),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, System.Windows.Media.Brush>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.SelectedForeground).SelectedForeground = v)
					  )
					/*SelectedBackground*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, Color, System.Windows.Media.Brush>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, Color>((o, e) => BindingsHelper.CalculateColor(e.RegisterDependency(o, dr => dr.IsEnabled).IsEnabled, e.RegisterDependency(e.RegisterDependency(o, dr => dr.SegmentedToggle).SegmentedToggle, r => r.SelectedBackground).SelectedBackground)),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, System.Windows.Media.Brush>(o => o.SelectedBackground),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, System.Windows.Media.Brush>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.SelectedBackground).SelectedBackground = v)
					  )
					/*Background*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, Color, System.Windows.Media.Brush>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, Color>((o, e) => BindingsHelper.CalculateColor(e.RegisterDependency(o, dr => dr.IsEnabled).IsEnabled, e.RegisterDependency(e.RegisterDependency(o, dr => dr.SegmentedToggle).SegmentedToggle, r => r.Background).Background)),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, System.Windows.Media.Brush>(o => o.Background),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, System.Windows.Media.Brush>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.Background).Background = v)
					  )
					/*Path*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, string, string>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, string>((o, e) => e.RegisterDependency(o, dr => dr.SegmentedToggle).SegmentedToggle == null ? null : GetSegmentedControlItemIcon(e.RegisterDependency(o, r => r.Icon).Icon, e.RegisterDependency(o.SegmentedToggle, r => r.ContentType).ContentType)),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, string>(o => o.PathData),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, string>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.PathData).PathData = v)
					  )
					/*ContentType*/,
					DataBindingDefinition.SourceToTarget<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, Prototypes.IOS.Design.Controls.SegmentedControlButton, Prototypes.IOS.Model.SegmentedToggleContentType, Prototypes.IOS.Model.SegmentedToggleContentType>(
						null,
						null,
						new Func<Prototypes.IOS.Model.IOS7.SegmentedToggleItem, DataEvaluation, Prototypes.IOS.Model.SegmentedToggleContentType>((o, e) => (e.RegisterDependency(o, dr => dr.SegmentedToggle).SegmentedToggle == null ? default(Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType) : e.RegisterDependency(o.SegmentedToggle, r => r.ContentType).ContentType)),
						new Func<Prototypes.IOS.Design.Controls.SegmentedControlButton, Prototypes.IOS.Model.SegmentedToggleContentType>(o => o.ContentType),
						new Action<Prototypes.IOS.Design.Controls.SegmentedControlButton, DataEvaluation, Prototypes.IOS.Model.SegmentedToggleContentType>((o, e, v) => e.RegisterBoundProperty(o, null, o2 => o2.ContentType).ContentType = v)
					  )
					), null)
				);
					// The field is assigned only after the whole nested constructor call returns,
					// so if building any definition throws, the field stays null and the next
					// access tries again. Colours come from the parent toggle. Foreground reads
					// the toggle's SelectedBackground, and SelectedForeground reads its
					// Background. SelectedBackground and Background pass the toggle's matching
					// colour, together with the item's IsEnabled, through
					// BindingsHelper.CalculateColor. For example, under a toggle whose Background
					// is blue, a button gets blue as its SelectedForeground, and whatever
					// CalculateColor returns for blue and the item's IsEnabled as its Background.
					_segmentedToggleContent = xSegmentedToggleContent;
				}
				// Returns the cached group, so every caller after the first receives the same
				// reference. Changes made to the definitions it holds are therefore seen by all
				// later users of SegmentedToggleContent.
				return _segmentedToggleContent;
			}
		}

		#endregion // SegmentedToggleContent

		#endregion // Properties
	}

	#endregion // BindingsIOS7
}
