/*
 * Builds, once and on demand, a cached binding description that connects a segmented toggle model
 * to a WPF ItemsControl and each toggle item to a SegmentedControlButton. The outer group copies
 * the toggle's style and supplies its items. A nested per-item group maps fifteen item or
 * parent-toggle properties onto the button. In each definition, the first lambda reads the source
 * value and registers the dependencies the binding engine should watch. The second lambda reads
 * the current target value. The third writes a new value to the target and registers that target
 * property as bound.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    public static partial class Bindings
    {
        /// <summary>
        /// Lazily created binding group from the toggle model to its ItemsControl, kept in a shared
        /// static field after the first get. Every caller after that receives the same instance,
        /// and the definitions below are built only once.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.SegmentedToggle, System.Windows.Controls.ItemsControl> SegmentedToggleContent
        {
            get
            {
                // Construction happens only while the cached field is null; later reads skip
                // straight to the return.
                if ((_segmentedToggleContent == null))
                {
                    // Outer definition slots: one for the control style and one for the item
                    // source. The array size must equal the number of slots filled below.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] a = new Infragistics.Models.Data.Bindings.DataBindingDefinition[2];
                    // The group is created and cached before its definition slots are assigned, so
                    // the array has to be fully populated before this getter returns.
                    _segmentedToggleContent =
                        new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.SegmentedToggle, System.Windows.Controls.ItemsControl>(a);
                    // Fifteen slots for the item-to-button mappings filled below, from index 0 to
                    // 14.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] d2 = new Infragistics.Models.Data.Bindings.DataBindingDefinition[15];
                    // Per-item group that is later passed as the item template to the outer items
                    // definition, so each SegmentedToggleItem is bound to its own
                    // SegmentedControlButton.
                    Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton> d = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton>(d2);
                    // Generic arguments are source type, target type, source value type and target
                    // value type. Here the model holds a string while the button takes a
                    // System.Windows.Style, and these lambdas do no conversion between the two.
                    d2[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, string, System.Windows.Style>(null, null, (o, e) => {
                        // Watching the item's own Style means a change to it re-evaluates only
                        // this definition.
                        return e.RegisterDependency(o, "Style").
                                    Style;
                    }, (o) => {
                        // Reads the button's current Style so the engine can compare it with the
                        // bound value.
                        return o.Style;
                    }
                    , (o, e, v) => {
                        // Passing null as the owner type marks an ordinary instance property on
                        // the button, unlike the attached property used for GradientType.
                        e.RegisterBoundProperty(o, null, "Style").
                            Style = v;
                    }
                    , null, null);
                    // The item's Text becomes the button's Content, which is typed object, so any
                    // string value is accepted as it stands.
                    d2[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, string, object>(null, null, (o, e) => {
                        return e.RegisterDependency(o, "Text").
                                    Text;
                    }, (o) => {
                        return o.Content;
                    }
                    , (o, e, v) => {
                        e.RegisterBoundProperty(o, null, "Content").
                            Content = v;
                    }
                    , null, null);
                    // The model keeps a plain bool, while the button's IsChecked is a nullable
                    // bool. A true or false selection therefore always maps to a non-null check
                    // state.
                    d2[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, bool, bool?>(null, null, (o, e) => {
                        return e.RegisterDependency(o, "IsSelected").
                                    IsSelected;
                    }, (o) => {
                        return o.IsChecked;
                    }
                    , (o, e, v) => {
                        e.RegisterBoundProperty(o, null, "IsChecked").
                            IsChecked = v;
                    }
                    , null, null);
                    // Opacity is a double on both sides and is copied straight through.
                    d2[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, double, double>(null, null, (o, e) => {
                        return e.RegisterDependency(o, "Opacity").
                                    Opacity;
                    }, (o) => {
                        return o.Opacity;
                    }
                    , (o, e, v) => {
                        e.RegisterBoundProperty(o, null, "Opacity").
                            Opacity = v;
                    }
                    , null, null);
                    // From this slot onward, values come from the parent toggle rather than from
                    // the item. All buttons in one toggle therefore share its font, colors,
                    // content type and gradient.
                    d2[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, double, double>(null, null, (o, e) => {
                        // The parent lambda runs only when the item and its SegmentedToggle are
                        // both non-null. Registering SegmentedToggle as a dependency makes moving
                        // an item to another toggle, or clearing its parent, re-evaluate this
                        // binding.
                        return e.Validate(((o != null) 
                                    && (e.RegisterDependency(o, "SegmentedToggle").
                                    SegmentedToggle != null)), o, (o2, e2) => {
                            // The dependency is registered on the parent toggle's FontSize, so
                            // resizing the toggle's font updates every button.
                            return e2.RegisterDependency(o2.SegmentedToggle, "FontSize").
                                        FontSize;
                        }
                        );
                    }, (o) => {
                        return o.FontSize;
                    }
                    , (o, e, v) => {
                        e.RegisterBoundProperty(o, null, "FontSize").
                            FontSize = v;
                    }
                    , null, null);
                    // The toggle stores its font family as a string, while the button takes a
                    // FontFamily object.
                    d2[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, string, System.Windows.Media.FontFamily>(null, null, (o, e) => {
                        return e.Validate(((o != null) 
                                    && (e.RegisterDependency(o, "SegmentedToggle").
                                    SegmentedToggle != null)), o, (o2, e2) => {
                            return e2.RegisterDependency(o2.SegmentedToggle, "FontFamily").
                                        FontFamily;
                        }
                        );
                    }, (o) => {
                        return o.FontFamily;
                    }
                    , (o, e, v) => {
                        e.RegisterBoundProperty(o, null, "FontFamily").
                            FontFamily = v;
                    }
                    , null, null);
                    // The toggle's single FontStyle value drives two button properties: this slot
                    // targets FontWeight, and the next slot targets FontStyle. One model setting
                    // can therefore carry both weight and slant.
                    d2[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null, (o, e) => {
                        return e.Validate(((o != null) 
                                    && (e.RegisterDependency(o, "SegmentedToggle").
                                    SegmentedToggle != null)), o, (o2, e2) => {
                            return e2.RegisterDependency(o2.SegmentedToggle, "FontStyle").
                                        FontStyle;
                        }
                        );
                    }, (o) => {
                        return o.FontWeight;
                    }
                    , (o, e, v) => {
                        e.RegisterBoundProperty(o, null, "FontWeight").
                            FontWeight = v;
                    }
                    , null, null);
                    // Same source as the previous slot, but mapped to WPF's FontStyle. Both slots
                    // watch the toggle's FontStyle, so one change refreshes both.
                    d2[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null, (o, e) => {
                        return e.Validate(((o != null) 
                                    && (e.RegisterDependency(o, "SegmentedToggle").
                                    SegmentedToggle != null)), o, (o2, e2) => {
                            return e2.RegisterDependency(o2.SegmentedToggle, "FontStyle").
                                        FontStyle;
                        }
                        );
                    }, (o) => {
                        return o.FontStyle;
                    }
                    , (o, e, v) => {
                        e.RegisterBoundProperty(o, null, "FontStyle").
                            FontStyle = v;
                    }
                    , null, null);
                    // Colors come from the toggle as Color values, while the button takes Brush
                    // values. The same Color-to-Brush pairing is repeated for each of the four
                    // color slots that follow.
                    d2[8] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => {
                        return e.Validate(((o != null) 
                                    && (e.RegisterDependency(o, "SegmentedToggle").
                                    SegmentedToggle != null)), o, (o2, e2) => {
                            return e2.RegisterDependency(o2.SegmentedToggle, "Foreground").
                                        Foreground;
                        }
                        );
                    }, (o) => {
                        return o.Foreground;
                    }
                    , (o, e, v) => {
                        e.RegisterBoundProperty(o, null, "Foreground").
                            Foreground = v;
                    }
                    , null, null);
                    // Foreground used when a segment is selected, kept separate from the normal
                    // Foreground above.
                    d2[9] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => {
                        return e.Validate(((o != null) 
                                    && (e.RegisterDependency(o, "SegmentedToggle").
                                    SegmentedToggle != null)), o, (o2, e2) => {
                            return e2.RegisterDependency(o2.SegmentedToggle, "SelectedForeground").
                                        SelectedForeground;
                        }
                        );
                    }, (o) => {
                        return o.SelectedForeground;
                    }
                    , (o, e, v) => {
                        e.RegisterBoundProperty(o, null, "SelectedForeground").
                            SelectedForeground = v;
                    }
                    , null, null);
                    // Fill used for the selected segment. It is read from the parent toggle just
                    // like the other colors.
                    d2[10] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => {
                        return e.Validate(((o != null) 
                                    && (e.RegisterDependency(o, "SegmentedToggle").
                                    SegmentedToggle != null)), o, (o2, e2) => {
                            return e2.RegisterDependency(o2.SegmentedToggle, "SelectedBackground").
                                        SelectedBackground;
                        }
                        );
                    }, (o) => {
                        return o.SelectedBackground;
                    }
                    , (o, e, v) => {
                        e.RegisterBoundProperty(o, null, "SelectedBackground").
                            SelectedBackground = v;
                    }
                    , null, null);
                    // Normal background of each segment, taken from the parent toggle.
                    d2[11] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => {
                        return e.Validate(((o != null) 
                                    && (e.RegisterDependency(o, "SegmentedToggle").
                                    SegmentedToggle != null)), o, (o2, e2) => {
                            return e2.RegisterDependency(o2.SegmentedToggle, "Background").
                                        Background;
                        }
                        );
                    }, (o) => {
                        return o.Background;
                    }
                    , (o, e, v) => {
                        e.RegisterBoundProperty(o, null, "Background").
                            Background = v;
                    }
                    , null, null);
                    // Content type is the same enum on both sides, so it is copied straight
                    // through. It also feeds the icon computation in the next slot.
                    d2[12] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType, Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType>(null, null, (o, e) => {
                        return e.Validate(((o != null) 
                                    && (e.RegisterDependency(o, "SegmentedToggle").
                                    SegmentedToggle != null)), o, (o2, e2) => {
                            return e2.RegisterDependency(o2.SegmentedToggle, "ContentType").
                                        ContentType;
                        }
                        );
                    }, (o) => {
                        return o.ContentType;
                    }
                    , (o, e, v) => {
                        e.RegisterBoundProperty(o, null, "ContentType").
                            ContentType = v;
                    }
                    , null, null);
                    // The button's PathData is computed rather than copied. The value depends on
                    // two sources: the item's Icon and the parent toggle's ContentType.
                    d2[13] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, string, string>(null, null, (o, e) => {
                        return e.Validate(((o != null) 
                                    && (e.RegisterDependency(o, "SegmentedToggle").
                                    SegmentedToggle != null)), o, (o2, e2) => {
                            // Both inputs are registered before the helper runs, so a change to
                            // the item's Icon or to the toggle's ContentType recomputes the path
                            // data. This lambda is reached only when the parent toggle is
                            // non-null.
                            return GetSegmentedControlItemIcon(e2.RegisterDependency(o2, "Icon").
                                        Icon, e2.RegisterDependency(o2.SegmentedToggle, "ContentType").
                                        ContentType);
                        }
                        );
                        }, (o) => {
                            // Reads the button's current PathData for comparison with the computed
                            // value.
                            return o.PathData;
                        }
                        , (o, e, v) => {
                            e.RegisterBoundProperty(o, null, "PathData").
                                PathData = v;
                        }
                        , null, null);
                    // The gradient type is the same enum on both sides and is copied from the
                    // parent toggle.
                    d2[14] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggleItem, Infragistics.Prototypes.IOS.Design.Controls.SegmentedControlButton, Infragistics.Prototypes.IOS.Model.GradientType, Infragistics.Prototypes.IOS.Model.GradientType>(null, null, (o, e) => {
                        return e.Validate(((o != null) 
                                    && (e.RegisterDependency(o, "SegmentedToggle").
                                    SegmentedToggle != null)), o, (o2, e2) => {
                            return e2.RegisterDependency(o2.SegmentedToggle, "GradientType").
                                        GradientType;
                        }
                        );
                    }, (o) => {
                        // GradientType is an attached property, so it is read through the static
                        // getter on IOSControlAttachedProperties rather than through a button
                        // member.
                        return Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.GetGradientType(o);
                    }
                    , (o, e, v) => {
                        // For an attached property, RegisterBoundProperty is given the owning type
                        // instead of null. Its return value is passed into the static setter as
                        // the target object.
                        Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties.SetGradientType(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties), "GradientType"), v);
                    }
                    , null, null);
                    // Outer slot 0 copies the toggle's own Style onto the ItemsControl. It uses
                    // the same string-to-Style pairing as the per-item style.
                    a[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.SegmentedToggle, System.Windows.Controls.ItemsControl, string, System.Windows.Style>(null, null, (o, e) => {
                        return e.RegisterDependency(o, "Style").
                                    Style;
                    }, (o) => {
                        return o.Style;
                    }
                    , (o, e, v) => {
                        e.RegisterBoundProperty(o, null, "Style").
                            Style = v;
                    }
                    , null, null);
                    // Outer slot 1 is an items definition rather than a value mapping. Each
                    // element of the toggle's Items is bound to a generated SegmentedControlButton
                    // through the per-item group.
                    a[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceItems<Infragistics.Prototypes.IOS.Model.SegmentedToggle, System.Windows.Controls.ItemsControl>((o, e) => {
                        // Watching the toggle's Items property means that replacing the collection
                        // re-runs this definition.
                        return e.RegisterDependency(o, "Items").
                                    Items;
                    }, (o, e) => {
                            // Registers the ItemsControl's Items as the bound target and returns
                            // it so the engine can fill it.
                            return e.RegisterBoundProperty(e.RegisterDependency(o, "Items"), null, "Items").
                                Items;
                        }
                        , d, null);
                }
                // Returns the cached group, which is built during the first call and reused on
                // every later call.
                return _segmentedToggleContent;
            }
        }
    }
}
