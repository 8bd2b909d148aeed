/*
 * Builds, on first access, a cached binding group that ties a ButtonBar model to a
 * UniformStretchPanel. The bar's Style and Orientation flow to the panel, and its Items fill the
 * panel's Children, where each item is paired with a RadioButton through a nested group of eight
 * property bindings. Style, Text and IsSelected are read from each item itself. The font and
 * foreground values are read from the item's parent ButtonBar, with a null check on item and
 * parent passed to Validate. Pairs of static helpers attach and detach an IActionInvoker's Raise
 * method on focus, click and mouse-enter/leave events, and a DataType descriptor registers
 * ControlBindings with the data model.
 */
namespace Infragistics.Prototypes.Controls.Views.Bindings {
    
    
    public static partial class ControlBindings {
        
        /// <summary>
        /// Backing field for ButtonBarContent; it stays null until the getter first runs and then
        /// holds the one group that every later call returns.
        /// </summary>
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ButtonBar, UniformStretchPanel> _buttonBarContent;
        
        /// <summary>
        /// Source-to-target binding group for ButtonBar → UniformStretchPanel, built lazily; the
        /// group is assigned to the field before its definitions are filled in, and all three
        /// top-level slots and all eight child slots are set before the getter returns.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ButtonBar, UniformStretchPanel> ButtonBarContent {
            get {
                // Only the first call builds anything; afterwards the null test fails and the
                // cached group is returned unchanged.
                if ((_buttonBarContent == null)) {
                    // Three panel-level definitions follow: Style at index 0, Items→Children at
                    // index 1 and Orientation at index 2.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] items = new Infragistics.Models.Data.Bindings.DataBindingDefinition[3];
                    _buttonBarContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ButtonBar, UniformStretchPanel>(items);
                    // Eight per-item definitions (indices 0–7), applied between a ButtonBarItem
                    // and the RadioButton that represents it in the panel.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] definitions = new Infragistics.Models.Data.Bindings.DataBindingDefinition[8];
                    // The child group is built here so it can be passed into the Items→Children
                    // definition below; its type arguments fix the element pairing as
                    // ButtonBarItem to RadioButton.
                    Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, System.Windows.Controls.RadioButton> childGroup = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, System.Windows.Controls.RadioButton>(definitions);
                    // Each SourceToTarget call takes a source reader (model object plus
                    // evaluation), a target getter and a target setter. The source reader here
                    // yields a string while the setter takes a Style, and none of these lambdas
                    // converts between the two.
                    definitions[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, System.Windows.Controls.RadioButton, string, System.Windows.Style>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                // The item and the property name are registered with the
                                // evaluation before the value is read, so the read is tied to this
                                // item's "Style".
                                Infragistics.Prototypes.Model.Views.Control tempDependent = e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem>(o, "Style");
                                return tempDependent.Style;
                            }), ((System.Windows.Controls.RadioButton o) => {
                                return o.Style;
                            }), ((System.Windows.Controls.RadioButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v) => {
                                // The setter registers the RadioButton's "Style" as the bound
                                // property before assigning, so each write goes through the
                                // evaluation's record of bound targets.
                                System.Windows.Controls.RadioButton tempBound = e.RegisterBoundProperty<System.Windows.Controls.RadioButton>(o, null, "Style");
                                tempBound.Style = v;
                            }), null, null);
                    // Item Text (string) goes into RadioButton.Content (object), so the string is
                    // assigned as the button's content.
                    definitions[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, System.Windows.Controls.RadioButton, string, object>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem tempDependent = e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem>(o, "Text");
                                return tempDependent.Text;
                            }), ((System.Windows.Controls.RadioButton o) => {
                                return o.Content;
                            }), ((System.Windows.Controls.RadioButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, object v) => {
                                System.Windows.Controls.RadioButton tempBound = e.RegisterBoundProperty<System.Windows.Controls.RadioButton>(o, null, "Content");
                                tempBound.Content = v;
                            }), null, null);
                    // IsSelected is a plain bool on the model, while IsChecked is bool?. A
                    // selected item writes true, an unselected one writes false, and the setter
                    // never receives null from this source.
                    definitions[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, System.Windows.Controls.RadioButton, bool, System.Nullable<bool>>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                Infragistics.Prototypes.Model.Views.Controls.ItemBase tempDependent = e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem>(o, "IsSelected");
                                return tempDependent.IsSelected;
                            }), ((System.Windows.Controls.RadioButton o) => {
                                return o.IsChecked;
                            }), ((System.Windows.Controls.RadioButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Nullable<bool> v) => {
                                System.Windows.Controls.RadioButton tempBound = e.RegisterBoundProperty<System.Windows.Controls.RadioButton>(o, null, "IsChecked");
                                tempBound.IsChecked = v;
                            }), null, null);
                    // The item's foreground comes from its parent bar. The source value is a Color
                    // and the target is a Brush, so the value handed to the setter is a Brush
                    // rather than the raw Color.
                    definitions[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, System.Windows.Controls.RadioButton, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                // The guard is evaluated before Validate runs. If o is null, &&
                                // short-circuits, so RegisterDependency is never called on a null
                                // item. If o exists, its "ButtonBar" link is registered and then
                                // tested for null.
                                return e.Validate(((o != null) 
                                                && (e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem>(o, "ButtonBar").ButtonBar != null)), o, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => {
                                            // Inside the reader, o2.ButtonBar is dereferenced.
                                            // That is safe from a null reference only in the case
                                            // the guard above passed, where both o and its
                                            // ButtonBar were non-null.
                                            Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, Infragistics.Prototypes.Model.Views.Controls.ButtonBarItemEventArgs> tempDependent = e2.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBar>(o2.ButtonBar, "Foreground");
                                            return tempDependent.Foreground;
                                        }));
                            }), ((System.Windows.Controls.RadioButton o) => {
                                return o.Foreground;
                            }), ((System.Windows.Controls.RadioButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => {
                                System.Windows.Controls.RadioButton tempBound = e.RegisterBoundProperty<System.Windows.Controls.RadioButton>(o, null, "Foreground");
                                tempBound.Foreground = v;
                            }), null, null);
                    // Same guarded parent read as Foreground, here for FontSize, with double on
                    // both sides. For example, a bar with FontSize 14 gives every attached item's
                    // RadioButton FontSize 14.
                    definitions[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, System.Windows.Controls.RadioButton, double, double>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                return e.Validate(((o != null) 
                                                && (e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem>(o, "ButtonBar").ButtonBar != null)), o, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => {
                                            // The dependency is registered on the parent bar's
                                            // "FontSize", not on the item, so the value tracked is
                                            // the bar's.
                                            Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, Infragistics.Prototypes.Model.Views.Controls.ButtonBarItemEventArgs> tempDependent = e2.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBar>(o2.ButtonBar, "FontSize");
                                            return tempDependent.FontSize;
                                        }));
                            }), ((System.Windows.Controls.RadioButton o) => {
                                return o.FontSize;
                            }), ((System.Windows.Controls.RadioButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v) => {
                                System.Windows.Controls.RadioButton tempBound = e.RegisterBoundProperty<System.Windows.Controls.RadioButton>(o, null, "FontSize");
                                tempBound.FontSize = v;
                            }), null, null);
                    // The bar's FontFamily is a string on the model side and a FontFamily on the
                    // RadioButton side; the guard and parent read follow the same pattern as
                    // Foreground.
                    definitions[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, System.Windows.Controls.RadioButton, string, System.Windows.Media.FontFamily>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                return e.Validate(((o != null) 
                                                && (e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem>(o, "ButtonBar").ButtonBar != null)), o, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => {
                                            Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, Infragistics.Prototypes.Model.Views.Controls.ButtonBarItemEventArgs> tempDependent = e2.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBar>(o2.ButtonBar, "FontFamily");
                                            return tempDependent.FontFamily;
                                        }));
                            }), ((System.Windows.Controls.RadioButton o) => {
                                return o.FontFamily;
                            }), ((System.Windows.Controls.RadioButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.FontFamily v) => {
                                System.Windows.Controls.RadioButton tempBound = e.RegisterBoundProperty<System.Windows.Controls.RadioButton>(o, null, "FontFamily");
                                tempBound.FontFamily = v;
                            }), null, null);
                    definitions[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, System.Windows.Controls.RadioButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                return e.Validate(((o != null) 
                                                && (e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem>(o, "ButtonBar").ButtonBar != null)), o, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => {
                                            Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, Infragistics.Prototypes.Model.Views.Controls.ButtonBarItemEventArgs> tempDependent = e2.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBar>(o2.ButtonBar, "FontStyle");
                                            return tempDependent.FontStyle;
                                        }));
                            }), ((System.Windows.Controls.RadioButton o) => {
                                return o.FontWeight;
                            }), ((System.Windows.Controls.RadioButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontWeight v) => {
                                System.Windows.Controls.RadioButton tempBound = e.RegisterBoundProperty<System.Windows.Controls.RadioButton>(o, null, "FontWeight");
                                tempBound.FontWeight = v;
                            }), null, null);
                    // The bar's FontStyle, typed as the model's own FontStyle enum, feeds the
                    // RadioButton's System.Windows.FontStyle.
                    definitions[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, System.Windows.Controls.RadioButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                return e.Validate(((o != null) 
                                                && (e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem>(o, "ButtonBar").ButtonBar != null)), o, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem o2, Infragistics.Models.Data.Bindings.IConvertContext e2) => {
                                            Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, Infragistics.Prototypes.Model.Views.Controls.ButtonBarItemEventArgs> tempDependent = e2.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBar>(o2.ButtonBar, "FontStyle");
                                            return tempDependent.FontStyle;
                                        }));
                            }), ((System.Windows.Controls.RadioButton o) => {
                                return o.FontStyle;
                            }), ((System.Windows.Controls.RadioButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontStyle v) => {
                                System.Windows.Controls.RadioButton tempBound = e.RegisterBoundProperty<System.Windows.Controls.RadioButton>(o, null, "FontStyle");
                                tempBound.FontStyle = v;
                            }), null, null);
                    // Panel-level Style: the same string-to-Style shape as the item binding, but
                    // registered on the ButtonBar and written to the UniformStretchPanel.
                    items[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ButtonBar, UniformStretchPanel, string, System.Windows.Style>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                Infragistics.Prototypes.Model.Views.Control tempDependent = e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBar>(o, "Style");
                                return tempDependent.Style;
                            }), ((UniformStretchPanel o) => {
                                return o.Style;
                            }), ((UniformStretchPanel o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v) => {
                                UniformStretchPanel tempBound = e.RegisterBoundProperty<UniformStretchPanel>(o, null, "Style");
                                tempBound.Style = v;
                            }), null, null);
                    // Collection binding: the bar's Items list is the source and the panel's
                    // Children is the target. The childGroup passed as the third argument carries
                    // the ButtonBarItem→RadioButton property bindings defined above.
                    items[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceItems<Infragistics.Prototypes.Model.Views.Controls.ButtonBar, UniformStretchPanel>(((Infragistics.Prototypes.Model.Views.Controls.ButtonBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                Infragistics.Prototypes.Model.Views.Controls.ItemsControl<Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem, Infragistics.Prototypes.Model.Views.Controls.ButtonBarItemEventArgs> tempDependent = e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBar>(o, "Items");
                                return tempDependent.Items;
                            }), ((UniformStretchPanel o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                UniformStretchPanel tempDependent = e.RegisterDependency<UniformStretchPanel>(o, "Children");
                                UniformStretchPanel tempBound = e.RegisterBoundProperty<UniformStretchPanel>(tempDependent, null, "Children");
                                return tempBound.Children;
                            }), childGroup, null);
                    // Orientation crosses from the model's Orientation enum to
                    // System.Windows.Controls.Orientation on the panel.
                    items[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ButtonBar, UniformStretchPanel, Infragistics.Prototypes.Model.Views.Controls.Orientation, System.Windows.Controls.Orientation>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.ButtonBar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                Infragistics.Prototypes.Model.Views.Controls.ButtonBar tempDependent = e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ButtonBar>(o, "Orientation");
                                return tempDependent.Orientation;
                            }), ((UniformStretchPanel o) => {
                                return o.Orientation;
                            }), ((UniformStretchPanel o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Controls.Orientation v) => {
                                UniformStretchPanel tempBound = e.RegisterBoundProperty<UniformStretchPanel>(o, null, "Orientation");
                                tempBound.Orientation = v;
                            }), null, null);
                }
                // Returns the same instance on every call after the first, so all callers share
                // one group and its definitions.
                return _buttonBarContent;
            }
        }
        
        /// <summary>
        /// Each Subscribe/Unsubscribe pair wraps h.Raise in the event's delegate type; this only
        /// compiles because h.Raise is convertible to RoutedEventHandler, EventHandler and
        /// MouseEventHandler.
        /// </summary>
        private static void SubscribePasswordBoxGotFocus(System.Windows.Controls.PasswordBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.GotFocus += new System.Windows.RoutedEventHandler(h.Raise);
        }
        
        /// <summary>
        /// Removal uses a fresh delegate, and it still matches because delegate equality compares
        /// target and method. Passing the same invoker that was subscribed removes it, while a
        /// different invoker removes nothing. If one invoker was added twice, one call removes only
        /// one of the two.
        /// </summary>
        private static void UnsubscribePasswordBoxGotFocus(System.Windows.Controls.PasswordBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.GotFocus -= new System.Windows.RoutedEventHandler(h.Raise);
        }
        
        private static void SubscribePasswordBoxLostFocus(System.Windows.Controls.PasswordBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.LostFocus += new System.Windows.RoutedEventHandler(h.Raise);
        }
        
        private static void UnsubscribePasswordBoxLostFocus(System.Windows.Controls.PasswordBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.LostFocus -= new System.Windows.RoutedEventHandler(h.Raise);
        }
        
        /// <summary>
        /// Same attach/detach pattern for the WatermarkedTextBox focus events; Got and Lost focus
        /// are separate pairs, so each must be undone with its own Unsubscribe.
        /// </summary>
        private static void SubscribeWatermarkedTextBoxGotFocus(WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.GotFocus += new System.Windows.RoutedEventHandler(h.Raise);
        }
        
        private static void UnsubscribeWatermarkedTextBoxGotFocus(WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.GotFocus -= new System.Windows.RoutedEventHandler(h.Raise);
        }
        
        private static void SubscribeWatermarkedTextBoxLostFocus(WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.LostFocus += new System.Windows.RoutedEventHandler(h.Raise);
        }
        
        private static void UnsubscribeWatermarkedTextBoxLostFocus(WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.LostFocus -= new System.Windows.RoutedEventHandler(h.Raise);
        }
        
        private static void SubscribeWatermarkedTextBoxGotFocus1(WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.GotFocus += new System.Windows.RoutedEventHandler(h.Raise);
        }
        
        private static void UnsubscribeWatermarkedTextBoxGotFocus1(WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.GotFocus -= new System.Windows.RoutedEventHandler(h.Raise);
        }
        
        private static void SubscribeWatermarkedTextBoxLostFocus1(WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.LostFocus += new System.Windows.RoutedEventHandler(h.Raise);
        }
        
        private static void UnsubscribeWatermarkedTextBoxLostFocus1(WatermarkedTextBox o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.LostFocus -= new System.Windows.RoutedEventHandler(h.Raise);
        }
        
        /// <summary>
        /// LabelDropDownItem's Click is typed as a plain EventHandler, unlike the routed focus
        /// events above, so Raise is wrapped as System.EventHandler.
        /// </summary>
        private static void SubscribeLabelDropDownItemClick(LabelDropDownItem o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.Click += new System.EventHandler(h.Raise);
        }
        
        private static void UnsubscribeLabelDropDownItemClick(LabelDropDownItem o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.Click -= new System.EventHandler(h.Raise);
        }
        
        /// <summary>
        /// ComboBoxItem MouseEnter and MouseLeave use MouseEventHandler. Entering and leaving are
        /// separate pairs, so an item hooked for both needs two Unsubscribe calls to detach fully.
        /// </summary>
        private static void SubscribeComboBoxItemMouseEnter(System.Windows.Controls.ComboBoxItem o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.MouseEnter += new System.Windows.Input.MouseEventHandler(h.Raise);
        }
        
        private static void UnsubscribeComboBoxItemMouseEnter(System.Windows.Controls.ComboBoxItem o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.MouseEnter -= new System.Windows.Input.MouseEventHandler(h.Raise);
        }
        
        private static void SubscribeComboBoxItemMouseLeave(System.Windows.Controls.ComboBoxItem o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.MouseLeave += new System.Windows.Input.MouseEventHandler(h.Raise);
        }
        
        private static void UnsubscribeComboBoxItemMouseLeave(System.Windows.Controls.ComboBoxItem o, Infragistics.Models.Data.Bindings.IActionInvoker h) {
            o.MouseLeave -= new System.Windows.Input.MouseEventHandler(h.Raise);
        }
        
        /// <summary>
        /// Describes ControlBindings to the data model as a Class-kind type named by namespace and
        /// class name, with the CLR type, DataObject as its base, a creation callback and a
        /// member-loading callback.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Controls.Views.Bindings", "ControlBindings", Infragistics.Models.Data.DataTypeKind.Class, typeof(ControlBindings), typeof(Infragistics.Models.Data.DataObject), null, ((Infragistics.Models.Data.DataType t) => {
                // ControlBindings is static, so there is no instance to construct; the creation
                // callback just returns whatever ThrowCreateInstanceNotSupported produces for this
                // type.
                return Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported(t);
            }), ((Infragistics.Models.Data.DataType t, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> m) => {
                // Members are filled in through LoadTypeMembers, which receives this descriptor
                // and the collection to populate.
                ControlBindings.LoadTypeMembers(t, m);
            }), null);
        
        private partial class ControlDoubleClickHandler<T> : Infragistics.Models.Data.Bindings.ICustomEventHandler<T> where T : System.Windows.Controls.Control {
            
            /// <summary>
            /// The invoker passed to the constructor; it is readonly, so one handler instance stays
            /// tied to the same invoker for its whole life.
            /// </summary>
            private readonly Infragistics.Models.Data.Bindings.IActionInvoker _invoker;
            
            /// <summary>
            /// Delegate bound to this instance's LeftButtonUp, created once in the constructor so
            /// the same object is available whenever it is needed.
            /// </summary>
            private readonly System.Windows.Input.MouseButtonEventHandler _mouseUp;
            
            private readonly System.Windows.Input.MouseButtonEventHandler _mouseDown;
            
            /// <summary>
            /// Handler restricted to Control subclasses. The constructor stores the invoker and
            /// prebuilds both mouse-button delegates, so each handler instance owns exactly one
            /// down delegate and one up delegate.
            /// </summary>
            public ControlDoubleClickHandler(Infragistics.Models.Data.Bindings.IActionInvoker invoker) : 
                    base() {
                this._invoker = invoker;
                // Both delegates capture this, so each one calls back into the handler instance
                // that created it.
                this._mouseDown = new System.Windows.Input.MouseButtonEventHandler(this.LeftButtonDown);
                this._mouseUp = new System.Windows.Input.MouseButtonEventHandler(this.LeftButtonUp);
            }
        }
    }
}
