/*
 * Lazily builds and caches the group of data bindings that links an iOS 7 progress view model to
 * its WPF design control. Source getters call RegisterDependency with a property name before
 * reading a model value. Target setters call RegisterBoundProperty before assigning to the
 * control. The group is created on the first read of the property and then reused.
 */
using System.Windows;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.IOS.Model.IOS7;

namespace Infragistics.Prototypes.IOS.Design
{
    /// <summary>
    /// Code generated binding initialization provider class.
    /// </summary>
    public static partial class BindingsIOS7
    {
		/// <summary>
        /// Binding definition collection factory method for <see cref="Infragistics.Prototypes.IOS.Design.Controls.ProgressView"/> for bindings of type <see cref="ProgressView"/>.
        /// </summary>
        public static DataBindingGroup<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView> ProgressViewContent
        {
            get
            {
                // Only the first read builds the bindings; every later read returns the same
                // cached group instance.
                if (_progressViewContent == null)
                {
                    // The five definitions cover Style, Foreground, Value, ProgressColor to
                    // ProgressBrush, and TrackColor to TrackBrush. Value is the only TwoWay entry,
                    // so it adds a setter that writes the control's RangeBase.Value back into the
                    // model's ProgressBar.Value. The color entries declare a Color source and a
                    // Brush target, but their lambdas do no conversion themselves.
                    DataBindingDefinition[] bindings = new DataBindingDefinition[]
                    {DataBindingDefinition.SourceToTarget<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView, string, Style>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Control)e.RegisterDependency(o, "Style")).Style, (o) => ((FrameworkElement)o).Style, (o, e, v) => ((FrameworkElement)e.RegisterBoundProperty(o, null, "Style")).Style = v),
DataBindingDefinition.SourceToTarget<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.ProgressBar)e.RegisterDependency(o, "Foreground")).Foreground, (o) =>((System.Windows.Controls.Control)o).Foreground, (o, e, v) => ((System.Windows.Controls.Control)e.RegisterBoundProperty(o, null, "Foreground")).Foreground = v),
DataBindingDefinition.TwoWay<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView, double, double>(null, null, (o, e) => ((Infragistics.Prototypes.Model.Views.Controls.ProgressBar)e.RegisterDependency(o, "Value")).Value, (o, e) => ((System.Windows.Controls.Primitives.RangeBase)e.RegisterDependency(o, "Value")).Value, (o, e, v) => ((Infragistics.Prototypes.Model.Views.Controls.ProgressBar)e.RegisterBoundProperty(e.RegisterDependency(o, "Value"), null, "Value")).Value = v, (o, e, v) => ((System.Windows.Controls.Primitives.RangeBase)e.RegisterBoundProperty(e.RegisterDependency(o, "Value"), null, "Value")).Value = v),
DataBindingDefinition.SourceToTarget<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => ((Infragistics.Prototypes.IOS.Model.ProgressView)e.RegisterDependency(o, "ProgressColor")).ProgressColor, (o) => o.ProgressBrush, (o, e, v) => e.RegisterBoundProperty(o, null, "ProgressBrush").ProgressBrush = v),
DataBindingDefinition.SourceToTarget<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView, System.Windows.Media.Color, System.Windows.Media.Brush>(null, null, (o, e) => ((Infragistics.Prototypes.IOS.Model.ProgressView)e.RegisterDependency(o, "TrackColor")).TrackColor, (o) => o.TrackBrush, (o, e, v) => e.RegisterBoundProperty(o, null, "TrackBrush").TrackBrush = v)}
                    ;

                    // The group wraps the array just built, so the order of entries in the array
                    // is the order passed in.
                    _progressViewContent = new DataBindingGroup<ProgressView, global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView>(bindings);
                }

                // Returns the cached group, which is never null past this point.
                return _progressViewContent;
            }
        }
    }
}
