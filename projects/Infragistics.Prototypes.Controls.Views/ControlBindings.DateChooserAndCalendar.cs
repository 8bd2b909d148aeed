/*
 * Builds two cached groups of one-way bindings the first time each is read, and returns the same
 * group on later reads. The bindings copy style, font, colour and date values from model objects
 * onto WPF controls: one group pairs a DateChooser model with a DatePicker, the other pairs a
 * model Calendar with the WPF Calendar. Each group holds eight definitions made by
 * DataBindingDefinition.SourceToTarget. In each definition, the source function registers a
 * dependency on a named model property and reads it, and the target function reads the control's
 * current value. The target action registers the named control property as bound and then assigns
 * the value. The two getters share no state apart from each one's own cached field, and they need
 * no call order between them.
 */
namespace Infragistics.Prototypes.Controls.Views.Bindings {
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Model.Views.Controls;
    using CalendarModel = Infragistics.Prototypes.Model.Views.Controls.Calendar;
    using CalendarView = System.Windows.Controls.Calendar;
    
    
    public static partial class ControlBindings {
        /// <summary>
        /// Defines all of the data bindings between <see cref="DateChooser"/> and <see cref="DatePicker"/>.
        /// </summary>
        public static DataBindingGroup<DateChooser, DatePicker> DateChooserContent
        {
            // The group is built lazily on the first read of this property and then kept in the
            // static field, so every caller gets that one group instance and its eight definitions
            // are created once per process, not once per bound control.
            get
            {
                // A null field means nothing has been built yet; once it is assigned below, later
                // reads skip this block and go straight to the return.
                if (_dateChooserContent == null)  {
                    // The array has eight slots, one for each property bound below, at indices 0
                    // to 7. Adding a binding means enlarging this array, or the new index throws
                    // IndexOutOfRangeException. Removing one leaves a null slot unless the size
                    // shrinks too.
                    var bindings = new DataBindingDefinition[8];
                    // The group is created with the array before any slot is filled, and the
                    // definitions are then written into that same array object. The field is
                    // therefore non-null while its entries are still null, until the block
                    // finishes. In each definition below, the sourceObject and target arguments
                    // are default values of reference types, so both are null.
                    _dateChooserContent = new DataBindingGroup<DateChooser, DatePicker>(bindings);
                    // Style
                    bindings[0] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(DateChooser),
                        target: default(DatePicker),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "Style").Style,
                        targetFunc: (o) => o.Style,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v);
                    // SelectedDate
                    bindings[1] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(DateChooser),
                        target: default(DatePicker),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "SelectedDate").SelectedDate,
                        targetFunc: (o) => o.SelectedDate,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "SelectedDate").SelectedDate = v);
                    // Foreground
                    bindings[2] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(DateChooser),
                        target: default(DatePicker),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "Foreground").Foreground,
                        targetFunc: (o) => o.Foreground,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v);
                    // Background
                    bindings[3] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(DateChooser),
                        target: default(DatePicker),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "Background").Background,
                        targetFunc: (o) => o.Background,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v);
                    // FontSize
                    bindings[4] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(DateChooser),
                        target: default(DatePicker),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "FontSize").FontSize,
                        targetFunc: (o) => o.FontSize,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v);
                    // FontFamily
                    bindings[5] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(DateChooser),
                        target: default(DatePicker),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "FontFamily").FontFamily,
                        targetFunc: (o) => o.FontFamily,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v);
                    // FontWeight
                    bindings[6] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(DateChooser),
                        target: default(DatePicker),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
                        targetFunc: (o) => o.FontWeight,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v);
                    // FontStyle
                    bindings[7] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(DateChooser),
                        target: default(DatePicker),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
                        targetFunc: (o) => o.FontStyle,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v);
                }
                // Every read returns the group held in the field, whether it was built just now or
                // by an earlier read.
                return _dateChooserContent;
            }
        }

        /// <summary>
        /// Defines all of the data bindings between <see cref="CalendarModel"/> and <see cref="CalendarView"/>.
        /// </summary>
        public static DataBindingGroup<CalendarModel, CalendarView> CalendarContent
        {
            // Works like DateChooserContent, but for the model Calendar and the WPF Calendar. The
            // CalendarModel and CalendarView aliases at the top tell these two types apart, since
            // both are named Calendar. The view is a System.Windows.Controls.Calendar, so a
            // binding can only set members that control has, such as DisplayDate.
            get
            {
                // This getter is cached separately from DateChooserContent. Reading one property
                // never builds or touches the other's group.
                if (_calendarContent == null)  {
                    // The array again has eight slots, filled at indices 0 to 7 below. Its size
                    // must stay in step with the number of definitions assigned.
                    var bindings = new DataBindingDefinition[8];
                    // As in the other getter, the group is given the array before it is filled,
                    // and each definition is then stored into that same array object by index.
                    _calendarContent = new DataBindingGroup<CalendarModel, CalendarView>(bindings);
                    // Style
                    bindings[0] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(CalendarModel),
                        target: default(CalendarView),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "Style").Style,
                        targetFunc: (o) => o.Style,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v);
                    // DisplayDate
                    bindings[1] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(CalendarModel),
                        target: default(CalendarView),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "SelectedDate").SelectedDate,
                        targetFunc: (o) => o.DisplayDate,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "DisplayDate").DisplayDate = v);
                    // Foreground
                    bindings[2] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(CalendarModel),
                        target: default(CalendarView),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "Foreground").Foreground,
                        targetFunc: (o) => o.Foreground,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v);
                    // Background
                    bindings[3] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(CalendarModel),
                        target: default(CalendarView),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "Background").Background,
                        targetFunc: (o) => o.Background,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v);
                    // FontSize
                    bindings[4] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(CalendarModel),
                        target: default(CalendarView),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "FontSize").FontSize,
                        targetFunc: (o) => o.FontSize,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v);
                    // FontFamily
                    bindings[5] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(CalendarModel),
                        target: default(CalendarView),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "FontFamily").FontFamily,
                        targetFunc: (o) => o.FontFamily,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v);
                    // FontWeight
                    bindings[6] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(CalendarModel),
                        target: default(CalendarView),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
                        targetFunc: (o) => o.FontWeight,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v);
                    // FontStyle
                    bindings[7] = DataBindingDefinition.SourceToTarget(
                        sourceObject: default(CalendarModel),
                        target: default(CalendarView),
                        sourceFunc: (o, e) => e.RegisterDependency(o, "FontStyle").FontStyle,
                        targetFunc: (o) => o.FontStyle,
                        targetAction: (o, e, v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v);
                }
                // The cached calendar group is returned. After the first read, the same instance
                // comes back on every call.
                return _calendarContent;
            }
        }
    }
}
