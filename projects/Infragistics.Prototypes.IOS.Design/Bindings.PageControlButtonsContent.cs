/*
 * Lazily builds and caches the binding group that maps a PageControlButtons model onto a
 * UniformStretchPanel for designer views. The outer group has two definitions. One copies Style.
 * The other maps the Items collection into the panel's Children and uses a nested group for each
 * item. That nested group binds each PageControlItem to a WPF RadioButton through six
 * source-to-target definitions. Both definition arrays are handed to their group constructors
 * first and filled afterwards, all within the first call to the getter.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Presentation;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Controls.Views.Bindings;


namespace Infragistics.Prototypes.IOS.Design

{

	/// <summary>
	/// A static class containing definition of data bindings which can be used for designer views.
	/// </summary>
	public static partial class Bindings 
	{
		// PageControlButtonsContent
		/// <summary>
		/// A <see cref="DataBindingGroup&lt;PageControlButtons, UniformStretchPanel&gt;"/> instance with definitions for binding PageControlButtons to UniformStretchPanels.
		/// </summary>
		public static DataBindingGroup<PageControlButtons, UniformStretchPanel> PageControlButtonsContent
		{
			// Every definition is built inside this getter. The string given to each
			// RegisterDependency or RegisterBoundProperty call names the property that the lambda
			// beside it reads or writes.
			get 
			{
				// Construction runs only on first access. After that the stored group is reused.
				if (_pageControlButtonsContent == null)
				{
					// There are two slots. Index 0 is the Style copy and index 1 is the
					// Items-to-Children mapping. Both are assigned near the end of this block.
					DataBindingDefinition[] definition = new DataBindingDefinition[2];
					// The field becomes non-null here, before any entry of its definition array
					// has been assigned.
					_pageControlButtonsContent = new DataBindingGroup <PageControlButtons, UniformStretchPanel>(definition);
					// PageControlItemRadioButtonViewBindings
					DataBindingDefinition[] definitions = new DataBindingDefinition[6];
					// This is the per-item group passed to definition[1]. Opacity combines the
					// item's Opacity, IsVisible, IsEnabled and HasDisabledParent through
					// BindingsHelper. IsEnabled is derived from the item's IsEnabled and that same
					// opacity result. It is written to the CustomAttachedProperties IsEnabled
					// attached property rather than to RadioButton.IsEnabled. Background reads
					// ButtonsColor from the owning PageControlButtons, passed through e.Validate
					// with the condition that the item and its PageControlButtons are both
					// non-null.
					var itemDataBinding = new DataBindingGroup<PageControlItem, global::System.Windows.Controls.RadioButton>(definitions);




					// Style
					
					definitions[0] = DataBindingDefinition.SourceToTarget(default(PageControlItem), default(global::System.Windows.Controls.RadioButton), (o, e) => e.RegisterDependency(o, "Style").Style, o => o.Style, (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v);
					

					// Content
					
					definitions[1] = DataBindingDefinition.SourceToTarget(default(PageControlItem), default(global::System.Windows.Controls.RadioButton), (o, e) => e.RegisterDependency(o, "Text").Text, o => o.Content, (o, e, v) => e.RegisterBoundProperty(o, null, "Content").Content = v);
					

					// Opacity
					
					definitions[2] = DataBindingDefinition.SourceToTarget(default(PageControlItem), default(global::System.Windows.Controls.RadioButton), (o, e) => BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, e.RegisterDependency(o, "IsEnabled").IsEnabled, DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e), o => o.Opacity, (o, e, v) => e.RegisterBoundProperty(o, null, "Opacity").Opacity = v);
					

					// IsEnabled
					
					definitions[3] = DataBindingDefinition.SourceToTarget(default(PageControlItem), default(global::System.Windows.Controls.RadioButton), (o, e) => BindingsHelper.CalculateIsEnabled(e.RegisterDependency(o, "IsEnabled").IsEnabled, BindingsHelper.CalculateControlOpacity(e.RegisterDependency(o, "Opacity").Opacity, e.RegisterDependency(o, "IsVisible").IsVisible, o.IsEnabled, DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e)), o => CustomAttachedProperties.GetIsEnabled(o), (o, e, v) => CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(CustomAttachedProperties), "IsEnabled"), v));
					

					// IsChecked
					
					definitions[4] = DataBindingDefinition.SourceToTarget(default(PageControlItem), default(global::System.Windows.Controls.RadioButton), (o, e) => e.RegisterDependency(o, "IsSelected").IsSelected, o => o.IsChecked, (o, e, v) => e.RegisterBoundProperty(o, null, "IsChecked").IsChecked = v);
					

					// Background
					
					definitions[5] = DataBindingDefinition.SourceToTarget(default(PageControlItem), default(global::System.Windows.Controls.RadioButton), (o, e) => e.Validate(o != null && e.RegisterDependency(o, "PageControlButtons").PageControlButtons != null, o, (o2, e2) => e2.RegisterDependency<PageControlButtons>(o2.PageControlButtons, "ButtonsColor").ButtonsColor), o => o.Background, (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v);
					

					// PageControlButtonsContent
					
					definition[0] = DataBindingDefinition.SourceToTarget
					(
						default(PageControlButtons), 
						default(UniformStretchPanel), 
						(o, e) => e.RegisterDependency(o, "Style").Style, 
						o => o.Style, 
						(o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v
					);
					

					// Content
					
					definition[1] = DataBindingDefinition.SourceItems<PageControlButtons, UniformStretchPanel>
					(
						(o, e) => e.RegisterDependency(o, "Items").Items, 
						(o, e) => e.RegisterBoundProperty(
							e.RegisterDependency(o, "Children"), null, "Children"
						).Children
						, 
						itemDataBinding
					);
					
				}
				// Every call after the first returns this same instance.
				return _pageControlButtonsContent;
			}
		}
	}
}
