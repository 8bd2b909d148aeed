/*
 * Builds and caches two groups of data binding definitions that link model view objects to
 * controls: one from a model Slider to an ExtendedSlider, and one from a model ProgressBar to the
 * WPF ProgressBar. Each property builds its group on the first read, stores it in a static field
 * and returns that same instance on every later read. Each definition pairs lambdas that read a
 * model property while registering it as a dependency by name, read the control's current value,
 * and write a value onto the control after registering it as a bound property. Most definitions
 * flow one way from model to control; the two Value definitions flow both ways.
 */
namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    using System.Windows;
    using Infragistics.Models.Injection;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Prototypes.Model;

    ///<summary>
    /// Provides generated data binding configuration for Infragistics.Prototypes.Controls.Views.Bindings.ControlBindings.
    ///</summary>
    public static partial class ControlBindings
    {
        public static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Slider, ExtendedSlider> SliderContent
        {
            get
            {
                // The null check on the cached field means the seven definitions are created only
                // on the first read, and later reads skip straight to the return.
                if (ControlBindings._sliderContent == null)
                {
					// The array length must equal the number of indices assigned below, 0 to 6.
					// Adding a binding without raising this length throws IndexOutOfRangeException
					// on the first read of SliderContent.
					DataBindingDefinition[] __bindings = new DataBindingDefinition[7];
                    // The group is constructed with the array before any entry is filled in, and
                    // the static field is set at the same moment. The cache is therefore non-null
                    // while the assignments below are still running.
                    ControlBindings._sliderContent = 
                        new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Slider, ExtendedSlider>(
                            __bindings);
                                        // The model keeps Style as a string, but the control takes
                                        // a System.Windows.Style. The getter hands back a string
                                        // and the setter receives a Style, so the conversion
                                        // between them is not done in these lambdas. The name
                                        // given to RegisterDependency matches the property read
                                        // right after it, so renaming the property means changing
                                        // both.
                                        __bindings[0] =  DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Slider, ExtendedSlider, string, System.Windows.Style>(
                        null, 
                        null,
                        (o, e) => 
                        {
                            return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Slider>(o, "Style").Style;
                        }, 
                        (o) => 
                        {
                            return o.Style;
                        }, 
                        (o, e, v) => 
                        {
                            e.RegisterBoundProperty<ExtendedSlider>(o, null, "Style").Style = v;
                        },
                        null,
                        null);
                    // The model's MaxValue feeds the control's Maximum. The dependency is
                    // registered under the model name and the bound property under the control
                    // name, so the two strings differ here and each must follow its own side.
                    __bindings[1] =  DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Slider, ExtendedSlider, double, double>(
                        null, 
                        null,
                        (o, e) => 
                        {
                            return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Slider>(o, "MaxValue").MaxValue;
                        }, 
                        (o) => 
                        {
                            return o.Maximum;
                        }, 
                        (o, e, v) => 
                        {
                            e.RegisterBoundProperty<ExtendedSlider>(o, null, "Maximum").Maximum = v;
                        },
                        null,
                        null);
                    // Same pattern as the Maximum entry: the model's MinValue is registered as the
                    // dependency and feeds the control's Minimum, which is registered as the bound
                    // property under its own name.
                    __bindings[2] =  DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Slider, ExtendedSlider, double, double>(
                        null, 
                        null,
                        (o, e) => 
                        {
                            return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Slider>(o, "MinValue").MinValue;
                        }, 
                        (o) => 
                        {
                            return o.Minimum;
                        }, 
                        (o, e, v) => 
                        {
                            e.RegisterBoundProperty<ExtendedSlider>(o, null, "Minimum").Minimum = v;
                        },
                        null,
                        null);
                    // Value is the slider's only two-way binding. The second lambda reads the
                    // control through RegisterDependency, so the control's Value is tracked as
                    // well as the model's. The third and fourth lambdas write to the model and to
                    // the control. Unlike the one-way setters, which pass the object straight in,
                    // each of these setters registers a dependency on its object before
                    // registering the bound property.
                    __bindings[3] =  DataBindingDefinition.TwoWay<Infragistics.Prototypes.Model.Views.Controls.Slider, ExtendedSlider, double, double>(
                        null, 
                        null,
                        (o, e) => 
                        {
                            return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Slider>(o, "Value").Value;
                        }, 
                        (o, e) => 
                        {
                            return e.RegisterDependency<ExtendedSlider>(o, "Value").Value;
                        }, 
                        (o, e, v) => 
                        {
                            // Both value types are double, so no conversion sits between the two
                            // sides. A value of 42.5 arriving from the control side is stored as
                            // the model's Value of 42.5.
                            e.RegisterBoundProperty<Infragistics.Prototypes.Model.Views.Controls.Slider>(e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Slider>(o, "Value"), null, "Value").Value = v;
                        },
                        (o, e, v) => 
                        {
                            e.RegisterBoundProperty<ExtendedSlider>(e.RegisterDependency<ExtendedSlider>(o, "Value"), null, "Value").Value = v;
                        },
                        null,
                        null);
                    // The model stores Background as a Color, while the control takes a Brush. The
                    // value reaching the setter is therefore already a Brush. The same
                    // Color-to-Brush shape repeats for TrackBackground and ThumbBackground below.
                    __bindings[4] =  DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Slider, ExtendedSlider, System.Windows.Media.Color, System.Windows.Media.Brush>(
                        null, 
                        null,
                        (o, e) => 
                        {
                            return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Slider>(o, "Background").Background;
                        }, 
                        (o) => 
                        {
                            return o.Background;
                        }, 
                        (o, e, v) => 
                        {
                            e.RegisterBoundProperty<ExtendedSlider>(o, null, "Background").Background = v;
                        },
                        null,
                        null);
                    // The target type is ExtendedSlider, so the TrackBackground property set here
                    // is a member of that control type.
                    __bindings[5] =  DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Slider, ExtendedSlider, System.Windows.Media.Color, System.Windows.Media.Brush>(
                        null, 
                        null,
                        (o, e) => 
                        {
                            return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Slider>(o, "TrackBackground").TrackBackground;
                        }, 
                        (o) => 
                        {
                            return o.TrackBackground;
                        }, 
                        (o, e, v) => 
                        {
                            e.RegisterBoundProperty<ExtendedSlider>(o, null, "TrackBackground").TrackBackground = v;
                        },
                        null,
                        null);
                    // Last entry, index 6. The array was sized to hold exactly this many
                    // definitions.
                    __bindings[6] =  DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Slider, ExtendedSlider, System.Windows.Media.Color, System.Windows.Media.Brush>(
                        null, 
                        null,
                        (o, e) => 
                        {
                            return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.Slider>(o, "ThumbBackground").ThumbBackground;
                        }, 
                        (o) => 
                        {
                            return o.ThumbBackground;
                        }, 
                        (o, e, v) => 
                        {
                            e.RegisterBoundProperty<ExtendedSlider>(o, null, "ThumbBackground").ThumbBackground = v;
                        },
                        null,
                        null);
                }
                // Every read after the first returns this same instance, so all callers share one
                // set of definitions.
                return ControlBindings._sliderContent;
            }
        }
        
        /// <summary>
        /// Built the same way as SliderContent, except that the target is WPF's own ProgressBar
        /// rather than a derived control.
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ProgressBar, System.Windows.Controls.ProgressBar> ProgressBarContent
        {
            get
            {
                if (ControlBindings._progressBarContent == null)
                {
					// Five entries, at indices 0 to 4. Keep this length in step with the
					// assignments below, or the first read of ProgressBarContent throws.
					DataBindingDefinition[] __bindings = new DataBindingDefinition[5];
                    ControlBindings._progressBarContent = 
                        new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.ProgressBar, System.Windows.Controls.ProgressBar>(
                            __bindings);
                                        // Like the slider's Style entry, this maps a model string
                                        // to a System.Windows.Style, so the getter and setter work
                                        // on different types.
                                        __bindings[0] =  DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ProgressBar, System.Windows.Controls.ProgressBar, string, System.Windows.Style>(
                        null, 
                        null,
                        (o, e) => 
                        {
                            return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ProgressBar>(o, "Style").Style;
                        }, 
                        (o) => 
                        {
                            return o.Style;
                        }, 
                        (o, e, v) => 
                        {
                            e.RegisterBoundProperty<System.Windows.Controls.ProgressBar>(o, null, "Style").Style = v;
                        },
                        null,
                        null);
                    // Foreground follows the Color-to-Brush shape: the model's Color is read, and
                    // the setter receives a Brush to assign.
                    __bindings[1] =  DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ProgressBar, System.Windows.Controls.ProgressBar, System.Windows.Media.Color, System.Windows.Media.Brush>(
                        null, 
                        null,
                        (o, e) => 
                        {
                            return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ProgressBar>(o, "Foreground").Foreground;
                        }, 
                        (o) => 
                        {
                            return o.Foreground;
                        }, 
                        (o, e, v) => 
                        {
                            e.RegisterBoundProperty<System.Windows.Controls.ProgressBar>(o, null, "Foreground").Foreground = v;
                        },
                        null,
                        null);
                    __bindings[2] =  DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ProgressBar, System.Windows.Controls.ProgressBar, System.Windows.Media.Color, System.Windows.Media.Brush>(
                        null, 
                        null,
                        (o, e) => 
                        {
                            return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ProgressBar>(o, "Background").Background;
                        }, 
                        (o) => 
                        {
                            return o.Background;
                        }, 
                        (o, e, v) => 
                        {
                            e.RegisterBoundProperty<System.Windows.Controls.ProgressBar>(o, null, "Background").Background = v;
                        },
                        null,
                        null);
                    // WPF's RangeBase coerces Value into the Minimum to Maximum range, and no
                    // entry in this group binds those. Unless the applied Style sets them, the
                    // control keeps its default range of 0 to 100, so a model Value of 150 is
                    // shown as 100.
                    __bindings[3] =  DataBindingDefinition.TwoWay<Infragistics.Prototypes.Model.Views.Controls.ProgressBar, System.Windows.Controls.ProgressBar, double, double>(
                        null, 
                        null,
                        (o, e) => 
                        {
                            return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ProgressBar>(o, "Value").Value;
                        }, 
                        (o, e) => 
                        {
                            return e.RegisterDependency<System.Windows.Controls.ProgressBar>(o, "Value").Value;
                        }, 
                        (o, e, v) => 
                        {
                            // Writes the control-side value back to the model, registering the
                            // model object as a dependency first, as the slider's Value setter
                            // does.
                            e.RegisterBoundProperty<Infragistics.Prototypes.Model.Views.Controls.ProgressBar>(e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ProgressBar>(o, "Value"), null, "Value").Value = v;
                        },
                        (o, e, v) => 
                        {
                            e.RegisterBoundProperty<System.Windows.Controls.ProgressBar>(e.RegisterDependency<System.Windows.Controls.ProgressBar>(o, "Value"), null, "Value").Value = v;
                        },
                        null,
                        null);
                    // IsIndeterminate passes a bool straight through from the model to the
                    // control, with no conversion.
                    __bindings[4] =  DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.ProgressBar, System.Windows.Controls.ProgressBar, bool, bool>(
                        null, 
                        null,
                        (o, e) => 
                        {
                            return e.RegisterDependency<Infragistics.Prototypes.Model.Views.Controls.ProgressBar>(o, "IsIndeterminate").IsIndeterminate;
                        }, 
                        (o) => 
                        {
                            return o.IsIndeterminate;
                        }, 
                        (o, e, v) => 
                        {
                            e.RegisterBoundProperty<System.Windows.Controls.ProgressBar>(o, null, "IsIndeterminate").IsIndeterminate = v;
                        },
                        null,
                        null);
                }
                // After the first read has built the group, every later read returns it from here.
                return ControlBindings._progressBarContent;
            }
        }
    }
}
