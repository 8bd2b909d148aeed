/*
 * Builds, on first read, a group of eight one-way bindings that copy an IOS7 Header model's look
 * and text onto a WPF ContentControl. Each binding has three parts. A source reader registers the
 * Header property it reads with the DataEvaluation. A target reader returns the current
 * ContentControl value. A target writer registers the ContentControl property it sets and then
 * assigns it. The finished group is kept in a static field, so every later read returns that same
 * instance with the same definitions.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Controls.Views.Bindings;
namespace Infragistics.Prototypes.IOS.Design {
    public static partial class BindingsIOS7 {
        /// <summary>
        /// Binding group from a Header model to a ContentControl, built once and then reused for
        /// all callers.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Header, System.Windows.Controls.ContentControl> HeaderContent {
            get {
                // The group is built only while the cached field is null. Later reads skip this
                // branch and go straight to the return below.
                if ((BindingsIOS7._headerContent == null)) {
                    // The length of eight matches slots 0 to 7, filled below. Adding a binding
                    // means raising this count, or the new index throws IndexOutOfRangeException.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] bindingDefinitions = new Infragistics.Models.Data.Bindings.DataBindingDefinition[8];
                    // The group is created from the array before any slot is assigned, and it is
                    // stored in the cache at once.
                    BindingsIOS7._headerContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Header, System.Windows.Controls.ContentControl>(bindingDefinitions);
                    // Each SourceToTarget call receives its lambdas in this order: source reader,
                    // target reader, target writer. The leading and trailing null arguments are
                    // passed unchanged in every slot.
                    bindingDefinitions[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Header, System.Windows.Controls.ContentControl, string, System.Windows.Style>(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                // The name given to RegisterDependency is the Header property read
                                // on the same line. Keep the two in step when renaming, because
                                // the string is not checked against the member.
                                return e.RegisterDependency(o, "Style").Style;
                            }
                            , (System.Windows.Controls.ContentControl o) => {
                                // The target reader returns the control's current value, so the
                                // binding can see what the ContentControl holds now.
                                return o.Style;
                            }
                            , (System.Windows.Controls.ContentControl o, DataEvaluation e, System.Windows.Style v) => {
                                // RegisterBoundProperty is called before the assignment, so the
                                // evaluation records which ContentControl property this binding
                                // writes.
                                e.RegisterBoundProperty(o, null, "Style").Style = v;
                            }
                            , null, null);
                    bindingDefinitions[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Header, System.Windows.Controls.ContentControl, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                // Both IsEnabled and Background are registered, so this brush
                                // depends on two Header properties, not one. CalculateColor
                                // combines them, and its result is the value handed to the
                                // Background writer.
                                return Infragistics.Prototypes.Controls.Views.BindingsHelper.CalculateColor(e.RegisterDependency(o, "IsEnabled").IsEnabled, e.RegisterDependency(o, "Background").Background);
                            }
                            , (System.Windows.Controls.ContentControl o) => {
                                return o.Background;
                            }
                            , (System.Windows.Controls.ContentControl o, DataEvaluation e, System.Windows.Media.Brush v) => {
                                // The control's Background is written only through this registered
                                // path, matching the reader above.
                                e.RegisterBoundProperty(o, null, "Background").Background = v;
                            }
                            , null, null);
                    bindingDefinitions[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Header, System.Windows.Controls.ContentControl, string, object>(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                // The Header's Text is the only source for the control's content
                                // in this group.
                                return e.RegisterDependency(o, "Text").Text;
                            }
                            , (System.Windows.Controls.ContentControl o) => {
                                return o.Content;
                            }
                            , (System.Windows.Controls.ContentControl o, DataEvaluation e, object v) => {
                                // Content is typed object, so the text is stored as the control's
                                // content without conversion here.
                                e.RegisterBoundProperty(o, null, "Content").Content = v;
                            }
                            , null, null);
                    bindingDefinitions[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Header, System.Windows.Controls.ContentControl, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                // Foreground is read directly from the Header, with no IsEnabled
                                // check, unlike Background.
                                return e.RegisterDependency(o, "Foreground").Foreground;
                            }
                            , (System.Windows.Controls.ContentControl o) => {
                                return o.Foreground;
                            }
                            , (System.Windows.Controls.ContentControl o, DataEvaluation e, System.Windows.Media.Brush v) => {
                                e.RegisterBoundProperty(o, null, "Foreground").Foreground = v;
                            }
                            , null, null);
                    bindingDefinitions[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Header, System.Windows.Controls.ContentControl, double, double>(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                // FontSize is a double on both sides, so the value passes through
                                // unchanged.
                                return e.RegisterDependency(o, "FontSize").FontSize;
                            }
                            , (System.Windows.Controls.ContentControl o) => {
                                return o.FontSize;
                            }
                            , (System.Windows.Controls.ContentControl o, DataEvaluation e, double v) => {
                                e.RegisterBoundProperty(o, null, "FontSize").FontSize = v;
                            }
                            , null, null);
                    bindingDefinitions[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Header, System.Windows.Controls.ContentControl, string, System.Windows.Media.FontFamily>(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                // The model FontFamily is read here and written to the control's
                                // FontFamily by the writer below.
                                return e.RegisterDependency(o, "FontFamily").FontFamily;
                            }
                            , (System.Windows.Controls.ContentControl o) => {
                                return o.FontFamily;
                            }
                            , (System.Windows.Controls.ContentControl o, DataEvaluation e, System.Windows.Media.FontFamily v) => {
                                e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v;
                            }
                            , null, null);
                    bindingDefinitions[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Header, System.Windows.Controls.ContentControl, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                // Slots 6 and 7 both read the Header's FontStyle. This slot feeds
                                // the control's FontWeight and the next feeds its FontStyle, so
                                // one model value drives both settings.
                                return e.RegisterDependency(o, "FontStyle").FontStyle;
                            }
                            , (System.Windows.Controls.ContentControl o) => {
                                return o.FontWeight;
                            }
                            , (System.Windows.Controls.ContentControl o, DataEvaluation e, System.Windows.FontWeight v) => {
                                // The registered target here is FontWeight, even though the source
                                // dependency is FontStyle.
                                e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v;
                            }
                            , null, null);
                    bindingDefinitions[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.IOS7.Header, System.Windows.Controls.ContentControl, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null, (Infragistics.Prototypes.IOS.Model.IOS7.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => {
                                // This reads and registers the same Header property as slot 6, so
                                // both bindings depend on it.
                                return e.RegisterDependency(o, "FontStyle").FontStyle;
                            }
                            , (System.Windows.Controls.ContentControl o) => {
                                return o.FontStyle;
                            }
                            , (System.Windows.Controls.ContentControl o, DataEvaluation e, System.Windows.FontStyle v) => {
                                e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v;
                            }
                            , null, null);
                }
                // Returns the cached group, whether it was built during this read or on an earlier
                // one.
                return BindingsIOS7._headerContent;
            }
        }
    }
}
