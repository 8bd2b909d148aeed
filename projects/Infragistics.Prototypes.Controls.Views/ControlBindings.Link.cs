/*
 * Builds and caches a single binding group that pushes values from a Link model object onto a
 * HyperlinkButton control. The group holds eight one-way definitions, one per control property.
 * Each definition pairs a source reader on the model with a reader and a writer on the control.
 * Source reads register a dependency on the named model property, and target writes register the
 * bound control property through the same DataEvaluation.
 */
namespace Infragistics.Prototypes.Controls.Views.Bindings {
    
    
    public static partial class ControlBindings {
        
        /// <summary>
        /// The type arguments fix the model side as Link and the control side as HyperlinkButton,
        /// so each definition below must use those same two types.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Link, System.Windows.Controls.HyperlinkButton> LinkContent {
            get {
                // The group is built only on the first read; every later read skips this block and
                // returns the same cached instance.
                if ((_linkContent == null)) {
                    // The slot count must match the eight definitions assigned below; an
                    // unassigned slot would stay null.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] tmp1 = new Infragistics.Models.Data.Bindings.DataBindingDefinition[8];
                    // The array is passed to the constructor while still empty. Arrays are
                    // reference types, so the group receives the same array object that the
                    // following lines fill.
                    _linkContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Link, System.Windows.Controls.HyperlinkButton>(tmp1);
                    // In each SourceToTarget call the third and fourth type arguments are the
                    // model value type and the control value type. Here a string Style on the
                    // model feeds the control's Style. The source lambda passes the model through
                    // RegisterDependency with the property name before reading it. The setter
                    // passes the control through RegisterBoundProperty, with no owner type, before
                    // assigning.
                    tmp1[0] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Link, System.Windows.Controls.HyperlinkButton, string, System.Windows.Style>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.Link o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.Link)(e.RegisterDependency(o, "Style"))).Style), ((System.Windows.Controls.HyperlinkButton o) => o.Style), ((System.Windows.Controls.HyperlinkButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v) => ((System.Windows.Controls.HyperlinkButton)(e.RegisterBoundProperty(o, null, "Style"))).Style = v), null, null);
                    // The model's Text string becomes the button's Content. Unlike its neighbours,
                    // this source read uses the value returned by RegisterDependency directly,
                    // without a cast.
                    tmp1[1] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Link, System.Windows.Controls.HyperlinkButton, string, object>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.Link o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => e.RegisterDependency(o, "Text").Text), ((System.Windows.Controls.HyperlinkButton o) => o.Content), ((System.Windows.Controls.HyperlinkButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, object v) => ((System.Windows.Controls.HyperlinkButton)(e.RegisterBoundProperty(o, null, "Content"))).Content = v), null, null);
                    // The model value is a Color and the control value is a Brush. The source
                    // result is cast to the Text model type before Foreground is read.
                    tmp1[2] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Link, System.Windows.Controls.HyperlinkButton, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.Link o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)(e.RegisterDependency(o, "Foreground"))).Foreground), ((System.Windows.Controls.HyperlinkButton o) => o.Foreground), ((System.Windows.Controls.HyperlinkButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v) => ((System.Windows.Controls.HyperlinkButton)(e.RegisterBoundProperty(o, null, "Foreground"))).Foreground = v), null, null);
                    // Both sides are double, so FontSize needs no change of type between model and
                    // control.
                    tmp1[3] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Link, System.Windows.Controls.HyperlinkButton, double, double>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.Link o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)(e.RegisterDependency(o, "FontSize"))).FontSize), ((System.Windows.Controls.HyperlinkButton o) => o.FontSize), ((System.Windows.Controls.HyperlinkButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v) => ((System.Windows.Controls.HyperlinkButton)(e.RegisterBoundProperty(o, null, "FontSize"))).FontSize = v), null, null);
                    // A string font name on the model is paired with a FontFamily on the control.
                    tmp1[4] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Link, System.Windows.Controls.HyperlinkButton, string, System.Windows.Media.FontFamily>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.Link o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)(e.RegisterDependency(o, "FontFamily"))).FontFamily), ((System.Windows.Controls.HyperlinkButton o) => o.FontFamily), ((System.Windows.Controls.HyperlinkButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.FontFamily v) => ((System.Windows.Controls.HyperlinkButton)(e.RegisterBoundProperty(o, null, "FontFamily"))).FontFamily = v), null, null);
                    // The model's FontStyle value is the source for three definitions, this one
                    // and the next two. This one targets the control's FontWeight, so a single
                    // change to the model's FontStyle registers against all three control
                    // properties.
                    tmp1[5] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Link, System.Windows.Controls.HyperlinkButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.Link o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)(e.RegisterDependency(o, "FontStyle"))).FontStyle), ((System.Windows.Controls.HyperlinkButton o) => o.FontWeight), ((System.Windows.Controls.HyperlinkButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontWeight v) => ((System.Windows.Controls.HyperlinkButton)(e.RegisterBoundProperty(o, null, "FontWeight"))).FontWeight = v), null, null);
                    // The same FontStyle source targets the control's own FontStyle, which is the
                    // platform's FontStyle type rather than the model's type of the same name.
                    tmp1[6] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Link, System.Windows.Controls.HyperlinkButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.Link o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)(e.RegisterDependency(o, "FontStyle"))).FontStyle), ((System.Windows.Controls.HyperlinkButton o) => o.FontStyle), ((System.Windows.Controls.HyperlinkButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontStyle v) => ((System.Windows.Controls.HyperlinkButton)(e.RegisterBoundProperty(o, null, "FontStyle"))).FontStyle = v), null, null);
                    // The target here is an attached property rather than a member of
                    // HyperlinkButton. It is read and written through the static
                    // GetTextDecorations and SetTextDecorations accessors. RegisterBoundProperty
                    // receives the attached-property owner type instead of null, and its result is
                    // cast to DependencyObject for the setter.
                    tmp1[7] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Link, System.Windows.Controls.HyperlinkButton, Infragistics.Prototypes.Model.Views.Controls.FontStyle, Infragistics.Prototypes.Controls.Design.Commons.CustomTextDecorations>(null, null, ((Infragistics.Prototypes.Model.Views.Controls.Link o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e) => ((Infragistics.Prototypes.Model.Views.Controls.Text)(e.RegisterDependency(o, "FontStyle"))).FontStyle), ((System.Windows.Controls.HyperlinkButton o) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetTextDecorations(o)), ((System.Windows.Controls.HyperlinkButton o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, Infragistics.Prototypes.Controls.Design.Commons.CustomTextDecorations v) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetTextDecorations(((System.Windows.DependencyObject)(e.RegisterBoundProperty(o, typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "TextDecorations"))), v)), null, null);
                }
                // Returns the cached group, which was either just built above or built on an
                // earlier read.
                return _linkContent;
            }
        }
    }
}
