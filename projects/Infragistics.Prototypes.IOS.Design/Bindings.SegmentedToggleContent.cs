/*
 * Builds and caches a data-binding group that connects a SegmentedToggle model object to a WPF
 * ItemsControl, and a nested group for each SegmentedToggleItem and its SegmentedControlButton.
 * The outer group has two definitions: one copies the toggle's Style, and one pairs the model's
 * Items with the control's Items using the nested item group. Each of the sixteen item definitions
 * reads one value from the item or its parent toggle through a DataEvaluation, and writes it to
 * one property of the button. The whole graph is built on the first read of the property and then
 * reused.
 */
namespace Infragistics.Prototypes.IOS.Design
{
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;
	using Infragistics.Prototypes.IOS.Model;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Model.Views;
	
    public static partial class Bindings
    {
        /// <summary>
        /// Returns one shared instance for the process. Every caller gets the same DataBindingGroup
        /// object, so its definitions must not hold state tied to a single toggle.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.SegmentedToggle, System.Windows.Controls.ItemsControl> SegmentedToggleContent
        {
            get
            {
                // Lazy creation. The arrays and the group are built only while the cached field is
                // still null, and the getter returns the cached instance on every later read.
                if ((object)_segmentedToggleContent == null)
                {
                    // Two outer slots: index 0 binds Style and index 1 binds the item collection.
                    // The length must match the number of runtimeDefinitions assignments below, or
                    // a slot would stay null or an index would fall outside the array.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] runtimeDefinitions = new Infragistics.Models.Data.Bindings.DataBindingDefinition[2];
                    // The group is created from the array before the array is filled, and it is
                    // stored in the field straight away. The slots are assigned further down in
                    // this same block, before the getter returns.
                    _segmentedToggleContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.SegmentedToggle, System.Windows.Controls.ItemsControl>(runtimeDefinitions);

                    // Sixteen slots. Indices 0 through 15 below are each assigned exactly once.
                    // Adding a binding means enlarging this array and using the next free index.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] itemDefinitions = new Infragistics.Models.Data.Bindings.DataBindingDefinition[16];
                    // Per-item group, typed from SegmentedToggleItem (source) to
                    // SegmentedControlButton (target). It is handed to the SourceItems definition
                    // at runtimeDefinitions[1], which is the only place it is used.
                    Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton> itemGroup = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton>(itemDefinitions);

					// Style binding. The generic arguments declare a string source and a
					// System.Windows.Style target, so the model's Style string is not assigned to
					// the button directly. The setter only ever receives a Style value.
					itemDefinitions[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,string,System.Windows.Style>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								// The read goes through e.RegisterDependency with the object and
								// the name "Style", so the evaluation records which model property
								// this value comes from. The cast to Control selects which Style
								// member is read.
								return ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style;
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								return o.Style;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v) =>
							{
								((System.Windows.FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v;
                            },
                            null,
                            null);
					// Text-to-Content binding. The source is the item's Text as a ButtonBarItem,
					// and the target is the button's Content, typed object, which the setter
					// assigns through ContentControl.
					itemDefinitions[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,string,object>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								return ((Infragistics.Prototypes.IOS.Model.ButtonBarItem)e.RegisterDependency(o, "Text")).Text;
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								return o.Content;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, object v) =>
							{
								((System.Windows.Controls.ContentControl)e.RegisterBoundProperty(o, null, "Content")).Content = v;
                            },
                            null,
                            null);
					// Selection binding. The model's bool IsSelected maps to the button's nullable
					// IsChecked, so the target type is bool? while the source type is plain bool.
					itemDefinitions[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,bool,bool?>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								// IsSelected is read through the ItemBase cast, so this binding
								// depends on that base class's property, not on a member declared
								// on SegmentedToggleItem itself.
								return ((Infragistics.Prototypes.Model.Views.Controls.ItemBase)e.RegisterDependency(o, "IsSelected")).IsSelected;
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								return o.IsChecked;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, bool? v) =>
							{
								((System.Windows.Controls.Primitives.ToggleButton)e.RegisterBoundProperty(o, null, "IsChecked")).IsChecked = v;
                            },
                            null,
                            null);
					// Opacity binding. The value written to the button is computed from four model
					// values, not copied from Opacity alone.
					itemDefinitions[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,double,double>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								// Each of Opacity, IsVisible, IsEnabled and HasDisabledParent is
								// read through its own RegisterDependency call, so every input of
								// the calculation is recorded. The DataEvaluation e is also passed
								// into CalculateControlOpacity. HasDisabledParent is read through
								// DesignMetadata.GetHasDisabledParent, not as a member of the
								// item.
								return Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Opacity")).Opacity, ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsVisible")).IsVisible, ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsEnabled")).IsEnabled, Infragistics.Prototypes.Model.Design.DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e);
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								return o.Opacity;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v) =>
							{
								((System.Windows.UIElement)e.RegisterBoundProperty(o, null, "Opacity")).Opacity = v;
                            },
                            null,
                            null);
					// Enabled-state binding. It targets an attached IsEnabled property from
					// CustomAttachedProperties, not the button's own UIElement.IsEnabled.
					itemDefinitions[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,bool,bool>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								// CalculateIsEnabled gets the model's IsEnabled plus the same
								// opacity result that binding [3] computes. Inside the opacity
								// call, IsEnabled is read directly from o without
								// RegisterDependency, because the first argument has already
								// registered the "IsEnabled" dependency for this evaluation.
								return Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateIsEnabled(((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsEnabled")).IsEnabled, Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateControlOpacity(((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Opacity")).Opacity, ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "IsVisible")).IsVisible, ((Infragistics.Prototypes.Model.Views.Control)o).IsEnabled, Infragistics.Prototypes.Model.Design.DesignMetadata.GetHasDisabledParent(e.RegisterDependency(o, "HasDisabledParent")), e));
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								// Current target value: it reads the attached property through its
								// static getter, matching the attached setter below.
								return Infragistics.Prototypes.Controls.CustomAttachedProperties.GetIsEnabled(o);
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, bool v) =>
							{
								// For attached properties, RegisterBoundProperty gets the owner
								// type (CustomAttachedProperties) as its second argument.
								// Element-owned properties elsewhere in this group pass null
								// there.
								Infragistics.Prototypes.Controls.CustomAttachedProperties.SetIsEnabled(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.CustomAttachedProperties), "IsEnabled"), v);
                            },
                            null,
                            null);
					// FontSize is taken from the parent SegmentedToggle, not from the item. Every
					// button in one toggle therefore gets the toggle's font size.
					itemDefinitions[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,double,double>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								// The condition passed to Validate checks that o is non-null and
								// that its SegmentedToggle is non-null. The lambda then reads
								// o2.SegmentedToggle, so it relies on that guard. What is produced
								// when the guard is false is decided by Validate. The lambda
								// registers "FontSize" on the toggle, not the item, through the
								// IConvertContext e2.
								return e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => { return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.ButtonBarItem, Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs>)e2.RegisterDependency(o2.SegmentedToggle, "FontSize")).FontSize; });
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								return o.FontSize;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v) =>
							{
								((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontSize")).FontSize = v;
                            },
                            null,
                            null);
					// FontFamily is also taken from the parent toggle. The source is a string and
					// the target a WPF FontFamily, so the two sides differ in type.
					itemDefinitions[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,string,System.Windows.Media.FontFamily>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								// Same guard pattern as [5]: the item and its SegmentedToggle must
								// be non-null before the inner lambda reads the toggle's
								// FontFamily through the TextItemsControl cast.
								return e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => { return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.ButtonBarItem, Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs>)e2.RegisterDependency(o2.SegmentedToggle, "FontFamily")).FontFamily; });
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								return o.FontFamily;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.FontFamily v) =>
							{
								((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontFamily")).FontFamily = v;
                            },
                            null,
                            null);
					// The source is the parent toggle's model FontStyle and the target is the
					// button's System.Windows.FontWeight. The source and target types differ, as
					// the generic arguments state.
					itemDefinitions[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,Infragistics.Prototypes.Model.Views.Controls.FontStyle,System.Windows.FontWeight>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								// This reads the same "FontStyle" property of the toggle that
								// definition [8] reads. One model value feeds two target
								// properties, FontWeight here and FontStyle in [8].
								return e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => { return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.ButtonBarItem, Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs>)e2.RegisterDependency(o2.SegmentedToggle, "FontStyle")).FontStyle; });
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								// The current target value is the button's FontWeight, matching
								// the property this definition writes.
								return o.FontWeight;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontWeight v) =>
							{
								((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontWeight")).FontWeight = v;
                            },
                            null,
                            null);
					// Model FontStyle (from the Infragistics views namespace) to WPF
					// System.Windows.FontStyle. The two enums share a name but are distinct types,
					// as the generic arguments spell out.
					itemDefinitions[8] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,Infragistics.Prototypes.Model.Views.Controls.FontStyle,System.Windows.FontStyle>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								// Same guarded read of the toggle's FontStyle as in [7], so both
								// bindings register the same dependency on the parent toggle.
								return e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => { return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.ButtonBarItem, Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs>)e2.RegisterDependency(o2.SegmentedToggle, "FontStyle")).FontStyle; });
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								return o.FontStyle;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontStyle v) =>
							{
								((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "FontStyle")).FontStyle = v;
                            },
                            null,
                            null);
					// Foreground: the source is a Media.Color and the target a Media.Brush. The
					// setter receives a Brush, not the Color read from the model.
					itemDefinitions[9] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,System.Windows.Media.Color,System.Windows.Media.Brush>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								// The toggle is read as TextItemsControl<ButtonBarItem,
								// ButtonBarItemEventArgs> to reach Foreground, so this needs the
								// toggle to derive from that generic type.
								return e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => { return ((Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.IOS.Model.ButtonBarItem, Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs>)e2.RegisterDependency(o2.SegmentedToggle, "Foreground")).Foreground; });
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								return o.Foreground;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) =>
							{
								((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Foreground")).Foreground = v;
                            },
                            null,
                            null);
					// Selected foreground, again Color to Brush, from the parent toggle to a
					// property declared on SegmentedControlButton.
					itemDefinitions[10] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,System.Windows.Media.Color,System.Windows.Media.Brush>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								// Unlike [9], there is no cast here: SelectedForeground is read
								// directly from the value RegisterDependency returns, so the
								// member is reached on the toggle's own type.
								return e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => { return e2.RegisterDependency(o2.SegmentedToggle, "SelectedForeground").SelectedForeground; });
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								return o.SelectedForeground;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) =>
							{
								// No cast on the target either. SelectedForeground is set on what
								// RegisterBoundProperty returns, with a null owner type, as for
								// the other element-owned properties.
								e.RegisterBoundProperty(o, null, "SelectedForeground").SelectedForeground = v;
                            },
                            null,
                            null);
					// Selected background: Color to Brush, toggle to button, with the same
					// structure as [10].
					itemDefinitions[11] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,System.Windows.Media.Color,System.Windows.Media.Brush>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								return e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => { return e2.RegisterDependency(o2.SegmentedToggle, "SelectedBackground").SelectedBackground; });
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								return o.SelectedBackground;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) =>
							{
								e.RegisterBoundProperty(o, null, "SelectedBackground").SelectedBackground = v;
                            },
                            null,
                            null);
					// Background comes from the parent toggle, with the same guard as the other
					// toggle-level bindings. The setter writes it through the WPF Control cast.
					itemDefinitions[12] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,System.Windows.Media.Color,System.Windows.Media.Brush>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								// Background is read without a cast on the toggle, while the
								// target side casts to System.Windows.Controls.Control before
								// assigning.
								return e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => { return e2.RegisterDependency(o2.SegmentedToggle, "Background").Background; });
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								return o.Background;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) =>
							{
								((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Background")).Background = v;
                            },
                            null,
                            null);
					// Content type: the same SegmentedToggleContentType enum on both sides, copied
					// from the toggle to each button.
					itemDefinitions[13] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType,Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								return e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => { return e2.RegisterDependency(o2.SegmentedToggle, "ContentType").ContentType; });
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								return o.ContentType;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType v) =>
							{
								e.RegisterBoundProperty(o, null, "ContentType").ContentType = v;
                            },
                            null,
                            null);
					// Icon path: produces the string written to the button's PathData from two
					// inputs.
					itemDefinitions[14] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,string,string>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								// GetSegmentedControlItemIcon receives the item's own Icon and the
								// toggle's ContentType. Both are registered as dependencies here:
								// "Icon" on o2 and "ContentType" on o2.SegmentedToggle. The guard
								// makes sure o2.SegmentedToggle is non-null before it is
								// dereferenced.
								return e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => { return GetSegmentedControlItemIcon(e2.RegisterDependency(o2, "Icon").Icon, e2.RegisterDependency(o2.SegmentedToggle, "ContentType").ContentType); });
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								// The current target value is the button's PathData string, the
								// same property the setter writes.
								return o.PathData;
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, string v) =>
							{
								e.RegisterBoundProperty(o, null, "PathData").PathData = v;
                            },
                            null,
                            null);
					// Gradient type: the same GradientType enum on both sides, copied from the
					// toggle and written to an attached property.
					itemDefinitions[15] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem,Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton,Infragistics.Prototypes.IOS.Model.GradientType,Infragistics.Prototypes.IOS.Model.GradientType>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								return e.Validate(o != null && e.RegisterDependency(o, "SegmentedToggle").SegmentedToggle != null, o, (Infragistics.Prototypes.IOS.Model.SegmentedToggleItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => { return e2.RegisterDependency(o2.SegmentedToggle, "GradientType").GradientType; });
                            },
                            (Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o) =>
                            { 
								// The target value is read through the
								// IOSControlAttachedProperties static getter, because GradientType
								// is attached rather than declared on the button.
								return Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType(o);
                            },
							(Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, Infragistics.Prototypes.IOS.Model.GradientType v) =>
							{
								// The owner type IOSControlAttachedProperties is passed to
								// RegisterBoundProperty, matching the attached-property pattern
								// used for IsEnabled in [4].
								Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties), "GradientType"), v);
                            },
                            null,
                            null);
					// Outer Style binding: the toggle's Style string goes to the ItemsControl's
					// WPF Style, mirroring item definition [0] one level up.
					runtimeDefinitions[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggle,System.Windows.Controls.ItemsControl,string,System.Windows.Style>(
                            null,
                            null,
                            (Infragistics.Prototypes.IOS.Model.SegmentedToggle o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
                            { 
								return ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style;
                            },
                            (System.Windows.Controls.ItemsControl o) =>
                            { 
								return o.Style;
                            },
							(System.Windows.Controls.ItemsControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v) =>
							{
								((System.Windows.FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v;
                            },
                            null,
                            null);
					// Collection binding. It supplies a source-items lambda, a target-items lambda
					// and itemGroup, so the items of the model and of the ItemsControl are paired
					// and bound with the sixteen item definitions above.
					runtimeDefinitions[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceItems<Infragistics.Prototypes.IOS.Model.SegmentedToggle, System.Windows.Controls.ItemsControl>(
							(Infragistics.Prototypes.IOS.Model.SegmentedToggle o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
							{
								// The source items are read through the
								// ItemsControl<ButtonBarItem, ButtonBarItemEventArgs> model base.
								// "Items" is registered as a dependency so the evaluation records
								// the collection as an input.
								return ((Infragistics.Prototypes.Model.Views.Controls.ItemsControl<Infragistics.Prototypes.IOS.Model.ButtonBarItem, Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs>)e.RegisterDependency(o, "Items")).Items;
							},
							(System.Windows.Controls.ItemsControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) =>
							{
								// The target collection is obtained by registering the
								// ItemsControl's "Items" first as a dependency and then as a bound
								// property, with a null owner type, and reading Items from the
								// result.
								return e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").Items;
							},
							itemGroup,
							null);
                }
                
				// The cached instance: after the first call, every read skips the construction
				// block and returns this same group.
				return _segmentedToggleContent;
            }
        }

    }
}
