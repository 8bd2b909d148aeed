/*
 * Lazily builds and caches a binding group that pushes values from a TabBar model object onto a
 * TabBar design control, plus a nested group that does the same for each TabBarItem. The property
 * getter is the only entry point: on its first call it builds the definitions and stores the group
 * in _tabBarContent, and later calls return that stored group. Each definition pairs three
 * delegates: a source read that registers the model properties it touches with the DataEvaluation,
 * a plain target read, and a target write that registers the control property it assigns. The last
 * top-level definition carries the item collection and hands each item to the nested group.
 */
#pragma warning disable 1591

namespace Infragistics.Prototypes.IOS.Design
{
	
	/// <summary>
	/// A static class that contains binding definitions.
	/// </summary>
	public static partial class Bindings
	{
		
		/// <summary>
		/// Returns the set of binding definitions for binding the TabBar data to the TabBar view.
		/// </summary>
		public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.TabBar, Infragistics.Prototypes.IOS.Design.Controls.TabBar> TabBarContent
		{
			// The group is built only on the first call that finds the backing field null. The
			// same instance is then returned for the life of the process, so changing a definition
			// here needs a restart to take effect.
			get
			{
				// Everything up to the return runs once per process. Later reads skip straight to
				// returning the cached group, so none of the definition code below runs again.
				if ((_tabBarContent == null))
				{
					// The six slots are, in order: Style, strip background, background, items
					// mode, gradient type, and the item collection. The collection entry is filled
					// last because it needs the nested item group, which is finished first.
					Infragistics.Models.Data.Bindings.DataBindingDefinition[] bindings = new Infragistics.Models.Data.Bindings.DataBindingDefinition[6];
					// The group is created around the array before any slot is assigned. The slots
					// are then filled through this same local array further down.
					_tabBarContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.TabBar, Infragistics.Prototypes.IOS.Design.Controls.TabBar>(bindings);
					// There are eighteen per-item definitions. Slots 0 to 5 and 15 to 16 read the
					// item's own properties, and the other slots read a property from the item's
					// parent Tabs or TabBar.
					Infragistics.Models.Data.Bindings.DataBindingDefinition[] nesteds = new Infragistics.Models.Data.Bindings.DataBindingDefinition[18];
					// The nested group is typed on the item model and the item control. Slot 5 of
					// the top-level array passes it to SourceItems so that each item in the
					// collection gets these definitions.
					Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem> nested = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(nesteds);
					// The source type is string and the target type is a WPF Style, yet no
					// converter argument is passed. Turning the string into a Style is therefore
					// left to the binding definition itself.
					nesteds[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, string, System.Windows.Style>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							// RegisterDependency receives the item and the name "Style" before the
							// value is read. This is how the evaluation learns which model
							// property the result depends on.
							return ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "Style"))).Style;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							// This target getter reads the control's current Style without
							// registering anything. Only the setter below registers the control
							// property, together with its owner type, which is null for ordinary
							// properties.
							return ((System.Windows.FrameworkElement)(o)).Style;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v) => 
						{
							((System.Windows.FrameworkElement)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "Style"))).Style = v;
						}));
					// This is the only per-item definition created with OneTime rather than
					// SourceToTarget. Its source is the item model object itself, which ends up in
					// the control's Tag, so the control can reach back to its model.
					nesteds[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.OneTime<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Infragistics.Prototypes.IOS.Model.TabBarItem, object>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							// No dependency is registered here because the whole object is the
							// value. No property change on the item can alter the result.
							return o;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							// Tag is typed object, so the target getter and setter work with
							// object. The model item is stored in Tag without any conversion.
							return ((object)(((System.Windows.FrameworkElement)(o)).Tag));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, object v) => 
						{
							((System.Windows.FrameworkElement)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "Tag"))).Tag = v;
						}));
					// The Header is read as a string from the model and written to the control's
					// object-typed Header. The string is placed as content as is.
					nesteds[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, string, object>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							// The model item is cast to TabItem to reach Header. The registration
							// still names the item object itself as the dependency owner.
							return ((Infragistics.Prototypes.Model.Views.Controls.TabItem)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "Header"))).Header;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							return ((object)(o.Header));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, object v) => 
						{
							(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "Header")).Header = v;
						}));
					// Opacity is a double on both sides. The value passes through without any
					// conversion.
					nesteds[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, double, double>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "Opacity"))).Opacity;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							return ((System.Windows.UIElement)(o)).Opacity;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v) => 
						{
							((System.Windows.UIElement)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "Opacity"))).Opacity = v;
						}));
					// The model Tooltip string is stored on the control through the
					// CustomAttachedProperties attached property, not through a property on the
					// control itself.
					nesteds[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, string, string>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "Tooltip"))).Tooltip;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							// Attached properties are read through static accessors on their owner
							// class. That is why the control is cast to DependencyObject here.
							return Infragistics.Prototypes.Controls.CustomAttachedProperties.GetTooltip(((System.Windows.DependencyObject)(o)));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, string v) => 
						{
							// For attached properties the owner type is passed to
							// RegisterBoundProperty instead of null. This tells the evaluation
							// which class defines the "Tooltip" property that is being set.
							Infragistics.Prototypes.Controls.CustomAttachedProperties.SetTooltip(((System.Windows.DependencyObject)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, typeof(Infragistics.Prototypes.Controls.CustomAttachedProperties), "Tooltip"))), v);
						}));
					// Content is a model Container, while the control expects an object it can
					// display. This is the only definition here that passes an explicit converter:
					// the RenderConverter instance fetched from DataConverterCatalog, which sits
					// after the setter delegate.
					nesteds[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Infragistics.Prototypes.Model.Views.Container, object>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return ((Infragistics.Prototypes.Model.Views.Controls.TabItem)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "Content"))).Content;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							return ((object)(((System.Windows.Controls.ContentControl)(o)).Content));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, object v) => 
						{
							((System.Windows.Controls.ContentControl)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "Content"))).Content = v;
						}), Infragistics.Models.Data.Bindings.DataConverterCatalog.GetConverterInstance(typeof(Infragistics.Models.Presentation.RenderConverter)));
					// The Foreground comes from the parent Tabs, not from the item, and is
					// converted from a Color to a Brush. Slots 11 to 14 follow the same
					// parent-lookup pattern.
					nesteds[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							// The guard requires both the item and its Tabs parent to be non-null.
							// Validate receives that guard, the item, and a lambda that reads the
							// parent's value, so the lookup is not run inline here.
							return e.Validate<Infragistics.Prototypes.IOS.Model.TabBarItem, System.Windows.Media.Color>(((o != null) 
										&& (((Infragistics.Prototypes.Model.Views.Controls.TabItem)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "Tabs"))).Tabs != null)), o, ((Infragistics.Prototypes.IOS.Model.TabBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => 
									{
										// Inside the lambda, the Tabs parent is registered as a
										// dependency under "Foreground". A change on the parent,
										// and not only on the item, is therefore tied to this
										// binding.
										return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.TabItem, Infragistics.Prototypes.Model.Views.Controls.TabItemEventArgs>)(e2.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Tabs>(o2.Tabs, "Foreground"))).Foreground;
									}));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							return ((System.Windows.Controls.Control)(o)).Foreground;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => 
						{
							((System.Windows.Controls.Control)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "Foreground"))).Foreground = v;
						}));
					// Slots 7 to 10 and 17 take their value from the item's TabBar parent, a model
					// TabBar, instead of Tabs. Its StripBackground colour becomes the item
					// control's Background brush.
					nesteds[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							// "TabBar" is registered on the item before the null check. If the
							// item is later attached to a different bar, that change is tied to
							// this binding as well.
							return e.Validate<Infragistics.Prototypes.IOS.Model.TabBarItem, System.Windows.Media.Color>(((o != null) 
										&& (e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "TabBar").TabBar != null)), o, ((Infragistics.Prototypes.IOS.Model.TabBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => 
									{
										return e2.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBar>(o2.TabBar, "StripBackground").StripBackground;
									}));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							return ((System.Windows.Controls.Control)(o)).Background;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => 
						{
							((System.Windows.Controls.Control)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "Background"))).Background = v;
						}));
					// The bar's SelectedForeground colour is pushed to each item as a brush. The
					// item's own SelectedForeground property receives it.
					nesteds[8] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return e.Validate<Infragistics.Prototypes.IOS.Model.TabBarItem, System.Windows.Media.Color>(((o != null) 
										&& (e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "TabBar").TabBar != null)), o, ((Infragistics.Prototypes.IOS.Model.TabBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => 
									{
										return e2.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBar>(o2.TabBar, "SelectedForeground").SelectedForeground;
									}));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							return ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(o)).SelectedForeground;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => 
						{
							(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "SelectedForeground")).SelectedForeground = v;
						}));
					// The bar's SelectedIconFill is copied onto every item control. Each item then
					// carries the fill it uses when selected.
					nesteds[9] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return e.Validate<Infragistics.Prototypes.IOS.Model.TabBarItem, System.Windows.Media.Color>(((o != null) 
										&& (e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "TabBar").TabBar != null)), o, ((Infragistics.Prototypes.IOS.Model.TabBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => 
									{
										return e2.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBar>(o2.TabBar, "SelectedIconFill").SelectedIconFill;
									}));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							return ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(o)).SelectedIconFill;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => 
						{
							(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "SelectedIconFill")).SelectedIconFill = v;
						}));
					// The model property is named IconFill, but it lands on the control's
					// UnselectedIconFill. The two names differ across the source and the target.
					nesteds[10] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return e.Validate<Infragistics.Prototypes.IOS.Model.TabBarItem, System.Windows.Media.Color>(((o != null) 
										&& (e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "TabBar").TabBar != null)), o, ((Infragistics.Prototypes.IOS.Model.TabBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => 
									{
										return e2.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBar>(o2.TabBar, "IconFill").IconFill;
									}));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							// The target getter reads UnselectedIconFill, matching the setter. It
							// does not read a property named IconFill.
							return ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(o)).UnselectedIconFill;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => 
						{
							(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "UnselectedIconFill")).UnselectedIconFill = v;
						}));
					// The font size comes from the parent Tabs, cast to TextItemsControl. It
					// passes as a double without conversion.
					nesteds[11] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, double, double>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return e.Validate<Infragistics.Prototypes.IOS.Model.TabBarItem, double>(((o != null) 
										&& (((Infragistics.Prototypes.Model.Views.Controls.TabItem)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "Tabs"))).Tabs != null)), o, ((Infragistics.Prototypes.IOS.Model.TabBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => 
									{
										return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.TabItem, Infragistics.Prototypes.Model.Views.Controls.TabItemEventArgs>)(e2.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Tabs>(o2.Tabs, "FontSize"))).FontSize;
									}));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							return ((System.Windows.Controls.Control)(o)).FontSize;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v) => 
						{
							((System.Windows.Controls.Control)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "FontSize"))).FontSize = v;
						}));
					// The model FontStyle has its own type and is mapped to
					// System.Windows.FontStyle. No converter argument is given for that mapping.
					nesteds[12] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return e.Validate<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.Model.Views.Controls.FontStyle>(((o != null) 
										&& (((Infragistics.Prototypes.Model.Views.Controls.TabItem)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "Tabs"))).Tabs != null)), o, ((Infragistics.Prototypes.IOS.Model.TabBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => 
									{
										return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.TabItem, Infragistics.Prototypes.Model.Views.Controls.TabItemEventArgs>)(e2.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Tabs>(o2.Tabs, "FontStyle"))).FontStyle;
									}));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							return ((System.Windows.Controls.Control)(o)).FontStyle;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontStyle v) => 
						{
							((System.Windows.Controls.Control)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "FontStyle"))).FontStyle = v;
						}));
					// The source read here is the parent's FontStyle, the same value used in slot
					// 12, but the target is the control's FontWeight. The two sides have different
					// value types, and no converter argument is supplied.
					nesteds[13] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return e.Validate<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.Model.Views.Controls.FontStyle>(((o != null) 
										&& (((Infragistics.Prototypes.Model.Views.Controls.TabItem)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "Tabs"))).Tabs != null)), o, ((Infragistics.Prototypes.IOS.Model.TabBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => 
									{
										return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.TabItem, Infragistics.Prototypes.Model.Views.Controls.TabItemEventArgs>)(e2.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Tabs>(o2.Tabs, "FontStyle"))).FontStyle;
									}));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							// The target read returns FontWeight, which matches the setter below.
							// It does not match the FontStyle that the source delegate reads.
							return ((System.Windows.Controls.Control)(o)).FontWeight;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontWeight v) => 
						{
							((System.Windows.Controls.Control)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "FontWeight"))).FontWeight = v;
						}));
					// The font family name is a string on the Tabs parent. It becomes a WPF
					// FontFamily on the control.
					nesteds[14] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, string, System.Windows.Media.FontFamily>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return e.Validate<Infragistics.Prototypes.IOS.Model.TabBarItem, string>(((o != null) 
										&& (((Infragistics.Prototypes.Model.Views.Controls.TabItem)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "Tabs"))).Tabs != null)), o, ((Infragistics.Prototypes.IOS.Model.TabBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => 
									{
										return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.TabItem, Infragistics.Prototypes.Model.Views.Controls.TabItemEventArgs>)(e2.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Tabs>(o2.Tabs, "FontFamily"))).FontFamily;
									}));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							return ((System.Windows.Controls.Control)(o)).FontFamily;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.FontFamily v) => 
						{
							((System.Windows.Controls.Control)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "FontFamily"))).FontFamily = v;
						}));
					// The selection state is read from the item cast to ItemBase. It is copied
					// bool to bool onto the control's IsSelected.
					nesteds[15] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, bool, bool>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return ((Infragistics.Prototypes.Model.Views.Controls.ItemBase)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "IsSelected"))).IsSelected;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							return ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(o)).IsSelected;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, bool v) => 
						{
							(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "IsSelected")).IsSelected = v;
						}));
					// The control's PathData string is computed rather than copied. It comes from
					// ControlBindings.GetIconPath, applied to three properties of the item's Icon.
					nesteds[16] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, string, string>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							// First "Icon" is registered on the item, then "CatalogId", "Path" and
							// "IsSelected" are registered on the Icon. The later reads use o.Icon
							// directly because the Icon dependency is already recorded. The icon's
							// own IsSelected is used here, not the item's.
							return Infragistics.Prototypes.Controls.Views.Bindings.ControlBindings.GetIconPath(e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Icon>(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "Icon").Icon, "CatalogId").CatalogId, e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Icon>(o.Icon, "Path").Path, e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Icon>(o.Icon, "IsSelected").IsSelected);
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							return ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem)(o)).PathData;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, string v) => 
						{
							(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, null, "PathData")).PathData = v;
						}));
					// The bar's GradientType is copied onto each item through the
					// IOSControlAttachedProperties attached property. The same attached property
					// is set on the bar itself in slot 4 of the top-level array.
					nesteds[17] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Design.Controls.TabBarItem, Infragistics.Prototypes.IOS.Model.GradientType, Infragistics.Prototypes.IOS.Model.GradientType>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return e.Validate<Infragistics.Prototypes.IOS.Model.TabBarItem, Infragistics.Prototypes.IOS.Model.GradientType>(((o != null) 
										&& (e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBarItem>(o, "TabBar").TabBar != null)), o, ((Infragistics.Prototypes.IOS.Model.TabBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => 
									{
										return e2.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBar>(o2.TabBar, "GradientType").GradientType;
									}));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o) => 
						{
							// The value is read back through the attached property's static
							// getter. It does not come from a member of TabBarItem.
							return Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType(((System.Windows.DependencyObject)(o)));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, Infragistics.Prototypes.IOS.Model.GradientType v) => 
						{
							Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType(((System.Windows.DependencyObject)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBarItem>(o, typeof(Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties), "GradientType"))), v);
						}));
					// From here on, the top-level definitions bind the model TabBar to the TabBar
					// control. They follow the same three-delegate pattern as the item
					// definitions.
					bindings[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBar, Infragistics.Prototypes.IOS.Design.Controls.TabBar, string, System.Windows.Style>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return ((Infragistics.Prototypes.Model.Views.Control)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBar>(o, "Style"))).Style;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBar o) => 
						{
							return ((System.Windows.FrameworkElement)(o)).Style;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v) => 
						{
							((System.Windows.FrameworkElement)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBar>(o, null, "Style"))).Style = v;
						}));
					// StripBackground is read straight from the bar, with no guard. This is the
					// same colour that slot 7 of the nested group passes down to each item's
					// Background.
					bindings[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBar, Infragistics.Prototypes.IOS.Design.Controls.TabBar, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBar>(o, "StripBackground").StripBackground;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBar o) => 
						{
							return ((Infragistics.Prototypes.IOS.Design.Controls.TabBar)(o)).StripBackground;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => 
						{
							(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBar>(o, null, "StripBackground")).StripBackground = v;
						}));
					bindings[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBar, Infragistics.Prototypes.IOS.Design.Controls.TabBar, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							// The model bar is cast to Tabs to reach its Background colour. It
							// becomes the control's Background brush.
							return ((Infragistics.Prototypes.Model.Views.Controls.Tabs)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBar>(o, "Background"))).Background;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBar o) => 
						{
							return ((System.Windows.Controls.Control)(o)).Background;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => 
						{
							((System.Windows.Controls.Control)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBar>(o, null, "Background"))).Background = v;
						}));
					// ItemsMode is the same enum on both sides. It passes through unchanged.
					bindings[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBar, Infragistics.Prototypes.IOS.Design.Controls.TabBar, Infragistics.Prototypes.IOS.Model.TabBarItemsMode, Infragistics.Prototypes.IOS.Model.TabBarItemsMode>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBar>(o, "ItemsMode").ItemsMode;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBar o) => 
						{
							return ((Infragistics.Prototypes.IOS.Design.Controls.TabBar)(o)).ItemsMode;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, Infragistics.Prototypes.IOS.Model.TabBarItemsMode v) => 
						{
							(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBar>(o, null, "ItemsMode")).ItemsMode = v;
						}));
					// Both the bar control here and each item control in nested slot 17 get this
					// GradientType on the same attached property.
					bindings[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.TabBar, Infragistics.Prototypes.IOS.Design.Controls.TabBar, Infragistics.Prototypes.IOS.Model.GradientType, Infragistics.Prototypes.IOS.Model.GradientType>(null, null, ((Infragistics.Prototypes.IOS.Model.TabBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							return e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBar>(o, "GradientType").GradientType;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBar o) => 
						{
							return Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType(((System.Windows.DependencyObject)(o)));
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, Infragistics.Prototypes.IOS.Model.GradientType v) => 
						{
							// The owner type is passed to RegisterBoundProperty for the attached
							// property, as in the tooltip definition. This tells the evaluation
							// which class defines "GradientType".
							Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType(((System.Windows.DependencyObject)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBar>(o, typeof(Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties), "GradientType"))), v);
						}));
					// SourceItems links the model's item collection to the control's Items. The
					// nested group is the last argument, and it supplies the definitions used for
					// each item.
					bindings[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceItems<Infragistics.Prototypes.IOS.Model.TabBar, Infragistics.Prototypes.IOS.Design.Controls.TabBar>(((Infragistics.Prototypes.IOS.Model.TabBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							// The model bar is cast to ItemsControl of TabItem to reach Items.
							// "Items" is registered as its dependency.
							return ((Infragistics.Prototypes.Model.Views.Controls.ItemsControl<Infragistics.Prototypes.Model.Views.Controls.TabItem, Infragistics.Prototypes.Model.Views.Controls.TabItemEventArgs>)(e.RegisterDependency<Infragistics.Prototypes.IOS.Model.TabBar>(o, "Items"))).Items;
						}), ((Infragistics.Prototypes.IOS.Design.Controls.TabBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => 
						{
							// Unlike the property getters above, this collection getter takes the
							// evaluation. It registers the control's Items both as a dependency
							// and as the bound property before returning the ItemCollection.
							return ((System.Windows.Controls.ItemsControl)(e.RegisterBoundProperty<Infragistics.Prototypes.IOS.Design.Controls.TabBar>(e.RegisterDependency<Infragistics.Prototypes.IOS.Design.Controls.TabBar>(o, "Items"), null, "Items"))).Items;
						}), nested);
				}
				// On every call after the first, this returns the group built earlier, including
				// the nested item group it holds.
				return _tabBarContent;
			}
		}
	}
}
