/*
 * Supplies two lazily built, shared sets of one-way binding definitions that copy values from
 * Header and Toolbar model objects onto WPF ContentControl targets. Each property getter builds
 * its group on first access, caches it in a static field, and returns that same instance
 * afterwards. Every definition pairs a source reader that passes an evaluation object and a
 * property name while reading the model, a target reader, and a target writer that passes the
 * evaluation object and the target property name before assigning. Header maps styling, text and
 * font members, while Toolbar maps only style, background, gradient and corner radius.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Controls.Design.Commons;
using Infragistics.Prototypes.IOS.Design.Controls;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Design
{
    public static partial class Bindings
    {
    
        /// <summary>
        /// Cache for HeaderContent; stays null until the getter first runs and is never reset
        /// afterwards in this code.
        /// </summary>
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl> _headerContent;
        /// <summary>
        /// Group mapping a Header onto a ContentControl through ten SourceToTarget definitions;
        /// callers share one instance for the life of the process.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl> HeaderContent
        {
            get
            {
                // The cast to object forces a plain reference comparison, so any == operator
                // defined on DataBindingGroup is not used for the null check.
                if ( (object)_headerContent == null )
                {
                    // The length of 10 must equal the number of definitions filled below, indexes
                    // 0 through 9; adding a binding means enlarging this array, or the new index
                    // throws IndexOutOfRangeException.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] defs = new Infragistics.Models.Data.Bindings.DataBindingDefinition[ 10 ];
                    // The group is built around the still-empty array and stored in the cache
                    // before any slot is filled, so the slots are populated after construction.
                    _headerContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl>( defs );
    
                    // Style binding: the source type argument is string while the target value is
                    // a System.Windows.Style, and the lambdas themselves do no conversion between
                    // them; the cast to the model Control type and the upcast to FrameworkElement
                    // only select where the Style member is declared.
                    defs[ 0 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, string, System.Windows.Style>( null, null, (Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Header>( o, "Style" )).Style, (System.Windows.Controls.ContentControl o)=>((System.Windows.FrameworkElement)o).Style, (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v)=>{((System.Windows.FrameworkElement)e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, null, "Style" )).Style = v;}, null, null );
                    // Background binding with a Color source and a Brush target; as with the Style
                    // entry, no conversion appears in these lambdas, and the target is read and
                    // written through the Control base type.
                    defs[ 1 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, System.Windows.Media.Color, System.Windows.Media.Brush>( null, null, (Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Header>( o, "Background" ).Background, (System.Windows.Controls.ContentControl o)=>((System.Windows.Controls.Control)o).Background, (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v)=>{((System.Windows.Controls.Control)e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, null, "Background" )).Background = v;}, null, null );
                    // Text becomes the control's Content, typed as object on the target side, so
                    // the string is assigned as-is; the name passed when writing is "Content", the
                    // target member, not the source name "Text".
                    defs[ 2 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, string, object>( null, null, (Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Header>( o, "Text" ).Text, (System.Windows.Controls.ContentControl o)=>o.Content, (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, object v)=>{e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, null, "Content" ).Content = v;}, null, null );
                    // Foreground reads through the model Text type and writes through WPF Control;
                    // source is a Color and target a Brush, matching the Background entry.
                    defs[ 3 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, System.Windows.Media.Color, System.Windows.Media.Brush>( null, null, (Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Header>( o, "Foreground" )).Foreground, (System.Windows.Controls.ContentControl o)=>((System.Windows.Controls.Control)o).Foreground, (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v)=>{((System.Windows.Controls.Control)e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, null, "Foreground" )).Foreground = v;}, null, null );
                    // FontSize is the only text member whose source and target value types are
                    // both double.
                    defs[ 4 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, double, double>( null, null, (Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Header>( o, "FontSize" )).FontSize, (System.Windows.Controls.ContentControl o)=>((System.Windows.Controls.Control)o).FontSize, (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, double v)=>{((System.Windows.Controls.Control)e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, null, "FontSize" )).FontSize = v;}, null, null );
                    // FontFamily reads a string from the model and writes a
                    // System.Windows.Media.FontFamily onto the control.
                    defs[ 5 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, string, System.Windows.Media.FontFamily>( null, null, (Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Header>( o, "FontFamily" )).FontFamily, (System.Windows.Controls.ContentControl o)=>((System.Windows.Controls.Control)o).FontFamily, (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.FontFamily v)=>{((System.Windows.Controls.Control)e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, null, "FontFamily" )).FontFamily = v;}, null, null );
                    // The model FontStyle feeds two bindings: this one writes the control's
                    // FontWeight and the next writes its FontStyle, so one source value such as a
                    // bold-italic choice drives both WPF properties. Both read the same
                    // "FontStyle" name.
                    defs[ 6 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>( null, null, (Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Header>( o, "FontStyle" )).FontStyle, (System.Windows.Controls.ContentControl o)=>((System.Windows.Controls.Control)o).FontWeight, (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontWeight v)=>{((System.Windows.Controls.Control)e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, null, "FontWeight" )).FontWeight = v;}, null, null );
                    // Second consumer of the model FontStyle; its target is the WPF FontStyle,
                    // distinct from the model enum of the same name.
                    defs[ 7 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>( null, null, (Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>((Infragistics.Prototypes.Model.Views.Controls.Text)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Header>( o, "FontStyle" )).FontStyle, (System.Windows.Controls.ContentControl o)=>((System.Windows.Controls.Control)o).FontStyle, (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.FontStyle v)=>{((System.Windows.Controls.Control)e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, null, "FontStyle" )).FontStyle = v;}, null, null );
                    defs[ 8 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, Infragistics.Prototypes.IOS.Model.GradientType, Infragistics.Prototypes.IOS.Model.GradientType>( null, null, (Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Header>( o, "GradientType" ).GradientType, (System.Windows.Controls.ContentControl o)=>IOSControlAttachedProperties.GetGradientType( o ), (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, Infragistics.Prototypes.IOS.Model.GradientType v)=>{IOSControlAttachedProperties.SetGradientType( e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, typeof( Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties ), "GradientType" ), v );}, null, null );
                    // CornerRadius goes through ViewsControlAttachedProperties rather than
                    // IOSControlAttachedProperties, and that type is the owner passed when
                    // writing; source and target both use System.Windows.CornerRadius.
                    defs[ 9 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Header, System.Windows.Controls.ContentControl, System.Windows.CornerRadius, System.Windows.CornerRadius>( null, null, (Infragistics.Prototypes.IOS.Model.Header o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Header>( o, "CornerRadius" ).CornerRadius, (System.Windows.Controls.ContentControl o)=>ViewsControlAttachedProperties.GetCornerRadius( o ), (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.CornerRadius v)=>{ViewsControlAttachedProperties.SetCornerRadius( e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, typeof( Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties ), "CornerRadius" ), v );}, null, null );
                }
                // Returns the cached group; after the first call the body above is skipped
                // entirely.
                return _headerContent;
            }
        }
    
        /// <summary>
        /// Cache for ToolbarContent; like the header cache, filled once on first read.
        /// </summary>
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Toolbar, System.Windows.Controls.ContentControl> _toolbarContent;
        /// <summary>
        /// Group mapping a Toolbar onto a ContentControl with four definitions; it has no Text,
        /// Foreground or font entries, so those control properties are left as the style or control
        /// defaults set them.
        /// </summary>
        public static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Toolbar, System.Windows.Controls.ContentControl> ToolbarContent
        {
            get
            {
                // Reference-only null test, same reasoning as the header getter.
                if ( (object)_toolbarContent == null )
                {
                    // Array length 4 matches indexes 0 to 3 below and must change with them.
                    Infragistics.Models.Data.Bindings.DataBindingDefinition[] defs = new Infragistics.Models.Data.Bindings.DataBindingDefinition[ 4 ];
                    // Same order as the header getter: the group receives the array first, and the
                    // slots are assigned afterwards.
                    _toolbarContent = new Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Toolbar, System.Windows.Controls.ContentControl>( defs );
    
                    // Identical in shape to the header Style entry, with Toolbar as the source
                    // type and "Style" as the name passed on both sides.
                    defs[ 0 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Toolbar, System.Windows.Controls.ContentControl, string, System.Windows.Style>( null, null, (Infragistics.Prototypes.IOS.Model.Toolbar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Toolbar>( o, "Style" )).Style, (System.Windows.Controls.ContentControl o)=>((System.Windows.FrameworkElement)o).Style, (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Style v)=>{((System.Windows.FrameworkElement)e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, null, "Style" )).Style = v;}, null, null );
                    // Background: Color from the toolbar model, Brush on the control, with the
                    // same reader and writer shape as the header version.
                    defs[ 1 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Toolbar, System.Windows.Controls.ContentControl, System.Windows.Media.Color, System.Windows.Media.Brush>( null, null, (Infragistics.Prototypes.IOS.Model.Toolbar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Toolbar>( o, "Background" ).Background, (System.Windows.Controls.ContentControl o)=>((System.Windows.Controls.Control)o).Background, (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.Media.Brush v)=>{((System.Windows.Controls.Control)e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, null, "Background" )).Background = v;}, null, null );
                    // GradientType keeps the same enum type on both sides; the writer passes
                    // IOSControlAttachedProperties as owner because GradientType is an attached
                    // property, not a ContentControl member.
                    defs[ 2 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Toolbar, System.Windows.Controls.ContentControl, Infragistics.Prototypes.IOS.Model.GradientType, Infragistics.Prototypes.IOS.Model.GradientType>( null, null, (Infragistics.Prototypes.IOS.Model.Toolbar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Toolbar>( o, "GradientType" ).GradientType, (System.Windows.Controls.ContentControl o)=>IOSControlAttachedProperties.GetGradientType( o ), (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, Infragistics.Prototypes.IOS.Model.GradientType v)=>{IOSControlAttachedProperties.SetGradientType( e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, typeof( Infragistics.Prototypes.IOS.Design.Controls.IOSControlAttachedProperties ), "GradientType" ), v );}, null, null );
                    // CornerRadius mirrors the header entry and uses
                    // ViewsControlAttachedProperties as the attached property owner.
                    defs[ 3 ] = Infragistics.Models.Data.Bindings.DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.IOS.Model.Toolbar, System.Windows.Controls.ContentControl, System.Windows.CornerRadius, System.Windows.CornerRadius>( null, null, (Infragistics.Prototypes.IOS.Model.Toolbar o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e)=>e.RegisterDependency<Infragistics.Prototypes.IOS.Model.Toolbar>( o, "CornerRadius" ).CornerRadius, (System.Windows.Controls.ContentControl o)=>ViewsControlAttachedProperties.GetCornerRadius( o ), (System.Windows.Controls.ContentControl o, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation e, System.Windows.CornerRadius v)=>{ViewsControlAttachedProperties.SetCornerRadius( e.RegisterBoundProperty<System.Windows.Controls.ContentControl>( o, typeof( Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties ), "CornerRadius" ), v );}, null, null );
                }
                // Returns the single cached toolbar group.
                return _toolbarContent;
            }
        }
    
    }
}
