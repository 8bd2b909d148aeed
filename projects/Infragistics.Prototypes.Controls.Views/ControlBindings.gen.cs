/*
 * Builds, once and on demand, a group of ten binding definitions that connect properties of a
 * Callout model object to properties of a CustomAnnotation view element. Each definition has three
 * lambdas. The first reads a value off the model through e.RegisterDependency and casts the result
 * to a model type such as Note or Text. The second reads the property from o. The third fetches
 * the view element through e.RegisterBoundProperty, casts it to a WPF type such as Control or
 * TextBox, and assigns the value. The finished group is stored in a static field and returned on
 * every later read of CalloutContent.
 */
namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Prototypes.Model.Views.Controls;
    using System.Windows;
    using System;
    using System.Windows.Media;
    using System.Windows.Controls;
    using TextBox = System.Windows.Controls.TextBox;

    
    
    public static partial class ControlBindings
    {
        /// <summary>
        /// Cache for the group returned by CalloutContent. It stays null until the first read of
        /// the property. After that the same instance is returned each time, since nothing in this
        /// class assigns it again.
        /// </summary>
        private static DataBindingGroup<Callout, CustomAnnotation> _calloutContent;
        /// <summary>
        /// Read-only property whose getter is the only place the cache is filled. Callers receive a
        /// group typed for Callout on the model side and CustomAnnotation on the view side.
        /// </summary>
        public static DataBindingGroup<Callout, CustomAnnotation> CalloutContent 
        { 
            // All the work happens on the first call: allocate the array, create the group, fill
            // slots 0 to 9 in order, then return the field. Each definition passes null for its
            // first two arguments and names properties only through string literals. These names
            // can differ between the two sides, as in slot 8 ("Align" on the model,
            // "TextAlignment" on the view) and slot 9 ("Border" against "BorderBrush"). A renamed
            // property therefore has to be changed in both the literal and the member access of
            // the same lambda.
            get
            {
                // This null test is what makes the build happen only once. If the field were ever
                // set back to null, the next read would allocate a fresh array and a new group
                // with new lambda instances.
                if (_calloutContent == null) {
                    // The length of 10 matches slots 0 through 9 exactly. Adding an eleventh
                    // binding needs a larger array, since writing bindings[10] here would throw
                    // IndexOutOfRangeException.
                    DataBindingDefinition[] bindings = new DataBindingDefinition[10];
                    // The group is constructed while every slot in the array is still null, and
                    // the assignments below write into that same array object afterwards. Because
                    // the field is set before the slots are filled, an exception in any step below
                    // leaves the field non-null. Later reads would then skip the build and return
                    // this group with the remaining slots still null.
                    _calloutContent = new DataBindingGroup<Callout, CustomAnnotation>(bindings);
                    
                    // <CustomAnnotation -> Callout> >> Model
                    bindings[0] = 
                        DataBindingDefinition.SourceToTarget<Callout, CustomAnnotation, String, Style>(
                        null, // "Style"
                        null, // "Style"
                        (o, e) => {
                            // <CustomAnnotation.Style -> Callout.Style>
                            return ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<Callout>(o, "Style")).Style;
                        },
                        (o) => {
                            // <CustomAnnotation.Style -> Callout.Style>
                            return o.Style;
                        },
                        (o, e, v) => {
                            // <CustomAnnotation.Style -> Callout.Style>
                            ((FrameworkElement)e.RegisterBoundProperty<CustomAnnotation>(o, null, "Style")).Style = v;
                        });
                    
                    // <CustomAnnotation -> Callout> >> Model
                    bindings[1] = 
                        DataBindingDefinition.SourceToTarget<Callout, CustomAnnotation, String, String>(
                        null, // "Text"
                        null, // "Text"
                        (o, e) => {
                            // <CustomAnnotation.Text -> Callout.Text>
                            return ((Note)e.RegisterDependency<Callout>(o, "Text")).Text;
                        },
                        (o) => {
                            // <CustomAnnotation.Text -> Callout.Text>
                            return o.Text;
                        },
                        (o, e, v) => {
                            // <CustomAnnotation.Text -> Callout.Text>
                            ((TextBox)e.RegisterBoundProperty<CustomAnnotation>(o, null, "Text")).Text = v;
                        });
                    
                    // <CustomAnnotation -> Callout> >> Model
                    bindings[2] = 
                        DataBindingDefinition.SourceToTarget<Callout, CustomAnnotation, Color, Brush>(
                        null, // "Foreground"
                        null, // "Foreground"
                        (o, e) => {
                            // <CustomAnnotation.Foreground -> Callout.Foreground>
                            return ((Text)e.RegisterDependency<Callout>(o, "Foreground")).Foreground;
                        },
                        (o) => {
                            // <CustomAnnotation.Foreground -> Callout.Foreground>
                            return o.Foreground;
                        },
                        (o, e, v) => {
                            // <CustomAnnotation.Foreground -> Callout.Foreground>
                            ((Control)e.RegisterBoundProperty<CustomAnnotation>(o, null, "Foreground")).Foreground = v;
                        });
                    
                    // <CustomAnnotation -> Callout> >> Model
                    bindings[3] = 
                        DataBindingDefinition.SourceToTarget<Callout, CustomAnnotation, Color, Brush>(
                        null, // "Background"
                        null, // "Background"
                        (o, e) => {
                            // <CustomAnnotation.Background -> Callout.Background>
                            return ((Note)e.RegisterDependency<Callout>(o, "Background")).Background;
                        },
                        (o) => {
                            // <CustomAnnotation.Background -> Callout.Background>
                            return o.Background;
                        },
                        (o, e, v) => {
                            // <CustomAnnotation.Background -> Callout.Background>
                            ((Control)e.RegisterBoundProperty<CustomAnnotation>(o, null, "Background")).Background = v;
                        });
                    
                    // <CustomAnnotation -> Callout> >> Model
                    bindings[4] = 
                        DataBindingDefinition.SourceToTarget<Callout, CustomAnnotation, Double, Double>(
                        null, // "FontSize"
                        null, // "FontSize"
                        (o, e) => {
                            // <CustomAnnotation.FontSize -> Callout.FontSize>
                            return ((Text)e.RegisterDependency<Callout>(o, "FontSize")).FontSize;
                        },
                        (o) => {
                            // <CustomAnnotation.FontSize -> Callout.FontSize>
                            return o.FontSize;
                        },
                        (o, e, v) => {
                            // <CustomAnnotation.FontSize -> Callout.FontSize>
                            ((Control)e.RegisterBoundProperty<CustomAnnotation>(o, null, "FontSize")).FontSize = v;
                        });
                    
                    // <CustomAnnotation -> Callout> >> Model
                    bindings[5] = 
                        DataBindingDefinition.SourceToTarget<Callout, CustomAnnotation, String, FontFamily>(
                        null, // "FontFamily"
                        null, // "FontFamily"
                        (o, e) => {
                            // <CustomAnnotation.FontFamily -> Callout.FontFamily>
                            return ((Text)e.RegisterDependency<Callout>(o, "FontFamily")).FontFamily;
                        },
                        (o) => {
                            // <CustomAnnotation.FontFamily -> Callout.FontFamily>
                            return o.FontFamily;
                        },
                        (o, e, v) => {
                            // <CustomAnnotation.FontFamily -> Callout.FontFamily>
                            ((Control)e.RegisterBoundProperty<CustomAnnotation>(o, null, "FontFamily")).FontFamily = v;
                        });
                    
                    // <CustomAnnotation -> Callout> >> Model
                    bindings[6] = 
                        DataBindingDefinition.SourceToTarget<Callout, CustomAnnotation, Infragistics.Prototypes.Model.Views.Controls.FontStyle, FontWeight>(
                        null, // "FontWeight"
                        null, // "FontWeight"
                        (o, e) => {
                            // <CustomAnnotation.FontWeight -> Callout.FontStyle>
                            return ((Text)e.RegisterDependency<Callout>(o, "FontStyle")).FontStyle;
                        },
                        (o) => {
                            // <CustomAnnotation.FontWeight -> Callout.FontStyle>
                            return o.FontWeight;
                        },
                        (o, e, v) => {
                            // <CustomAnnotation.FontWeight -> Callout.FontStyle>
                            ((Control)e.RegisterBoundProperty<CustomAnnotation>(o, null, "FontWeight")).FontWeight = v;
                        });
                    
                    // <CustomAnnotation -> Callout> >> Model
                    bindings[7] = 
                        DataBindingDefinition.SourceToTarget<Callout, CustomAnnotation, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
                        null, // "FontStyle"
                        null, // "FontStyle"
                        (o, e) => {
                            // <CustomAnnotation.FontStyle -> Callout.FontStyle>
                            return ((Text)e.RegisterDependency<Callout>(o, "FontStyle")).FontStyle;
                        },
                        (o) => {
                            // <CustomAnnotation.FontStyle -> Callout.FontStyle>
                            return o.FontStyle;
                        },
                        (o, e, v) => {
                            // <CustomAnnotation.FontStyle -> Callout.FontStyle>
                            ((Control)e.RegisterBoundProperty<CustomAnnotation>(o, null, "FontStyle")).FontStyle = v;
                        });
                    
                    // <CustomAnnotation -> Callout> >> Model
                    bindings[8] = 
                        DataBindingDefinition.SourceToTarget<Callout, CustomAnnotation, TextAlignment, TextAlignment>(
                        null, // "TextAlignment"
                        null, // "TextAlignment"
                        (o, e) => {
                            // <CustomAnnotation.TextAlignment -> Callout.Align>
                            return ((Note)e.RegisterDependency<Callout>(o, "Align")).Align;
                        },
                        (o) => {
                            // <CustomAnnotation.TextAlignment -> Callout.Align>
                            return o.TextAlignment;
                        },
                        (o, e, v) => {
                            // <CustomAnnotation.TextAlignment -> Callout.Align>
                            ((TextBox)e.RegisterBoundProperty<CustomAnnotation>(o, null, "TextAlignment")).TextAlignment = v;
                        });
                    
                    // <CustomAnnotation -> Callout> >> Model
                    bindings[9] = 
                        DataBindingDefinition.SourceToTarget<Callout, CustomAnnotation, Color, Brush>(
                        null, // "BorderBrush"
                        null, // "BorderBrush"
                        (o, e) => {
                            // <CustomAnnotation.BorderBrush -> Callout.Border>
                            return ((Note)e.RegisterDependency<Callout>(o, "Border")).Border;
                        },
                        (o) => {
                            // <CustomAnnotation.BorderBrush -> Callout.Border>
                            return o.BorderBrush;
                        },
                        (o, e, v) => {
                            // <CustomAnnotation.BorderBrush -> Callout.Border>
                            ((Control)e.RegisterBoundProperty<CustomAnnotation>(o, null, "BorderBrush")).BorderBrush = v;
                        });
                }
                // Returns the cached group. In several definitions above, the third and fourth
                // generic arguments differ, such as Color and Brush for Foreground or String and
                // Style for Style. None of the lambdas converts between them: the model reader
                // returns the model member as is, and the writer assigns v straight to the WPF
                // property. Any conversion between the two types therefore takes place outside
                // this getter.
                return _calloutContent;
            }
        }
    }
}
