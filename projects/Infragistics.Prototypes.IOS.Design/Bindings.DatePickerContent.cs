/*
 * Builds and caches a group of source-to-target bindings that copy property values from a model
 * date picker (alias M) onto the design-surface date picker control (alias CO). The static
 * DatePickerContent property constructs a DataBindingGroup on first access, stores it in
 * _datePickerContent and returns that same instance from then on. Each of the twelve definitions
 * pairs a source reader, a target reader and an assigner. The source reader and the assigner
 * report the property names they touch to the DataEvaluation they receive.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using System.Windows.Media;
using System.Windows.Controls;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Controls;
using CO = Infragistics.Prototypes.IOS.Design.Controls;
using M = Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design {
	public static partial class Bindings
	{
        /// <summary>
        /// Because this is a static property, every user of Bindings shares one group for pairing
        /// M.DatePicker models with CO.DatePicker controls. The first generic argument is the type
        /// each source lambda reads. The second is the type each assign lambda writes.
        /// </summary>
        public static DataBindingGroup<M.DatePicker, CO.DatePicker> DatePickerContent
        {
            // Example: take a model whose FontSize is 17, and let the group evaluate the fontSize
            // entry. The source lambda registers "FontSize" on the model and yields 17. The assign
            // lambda registers "FontSize" on the control and sets the control's FontSize to 17.
            // The format entry hands the model's M.DatePickerFormat value to the control in the
            // same way.
            get
            {
                // A null field means no group has been built yet, so only the first read
                // constructs the whole definition list below. Every later read skips this branch
                // and reuses the stored definitions rather than rebuilding them. The getter never
                // reassigns the field once it is set.
                if (_datePickerContent == null)
                {
                    // Every SourceToTarget entry follows one pattern. The two typed null casts
                    // carry no values; they only give the compiler the model and control types for
                    // the lambdas. The source lambda calls RegisterDependency with the model
                    // property's name and reads that property from the returned object, so the
                    // evaluation records which model property the value came from. The target
                    // lambda reads the control's current value and registers nothing. The assign
                    // lambda calls RegisterBoundProperty with the control property's name and a
                    // null second argument, then writes v onto the returned control.
                    _datePickerContent = new DataBindingGroup<M.DatePicker, CO.DatePicker>(
                        // style
                        DataBindingDefinition.SourceToTarget(
                            (M.DatePicker)null, (CO.DatePicker)null,
                            // source
                             (M.DatePicker o, DataEvaluation e) => e.RegisterDependency(o, "Style").Style
                            ,
                            // target
                             (CO.DatePicker o) => o.Style
                            ,
                            // assign
                            (CO.DatePicker o, DataEvaluation e, Style v) => e.RegisterBoundProperty(o, null, "Style").Style = v
                        ),
                        // label
                        DataBindingDefinition.SourceToTarget(
                            (M.DatePicker)null, (CO.DatePicker)null,
                            // source
                             (M.DatePicker o, DataEvaluation e) => e.RegisterDependency(o, "Text").Text
                            ,
                            // target
                             (CO.DatePicker o) => o.Text
                            ,
                            // assign
                            (CO.DatePicker o, DataEvaluation e, string v) => e.RegisterBoundProperty(o, null, "Text").Text = v
                        ),
                        // foregroundColor
                        DataBindingDefinition.SourceToTarget(
                            (M.DatePicker)null, (CO.DatePicker)null,
                            // source
                             (M.DatePicker o, DataEvaluation e) => e.RegisterDependency(o, "Foreground").Foreground
                            ,
                            // target
                             (CO.DatePicker o) => o.Foreground
                            ,
                            // assign
                            (CO.DatePicker o, DataEvaluation e, Brush v) => e.RegisterBoundProperty(o, null, "Foreground").Foreground = v
                        ),
                        // fontSize
                        DataBindingDefinition.SourceToTarget(
                            (M.DatePicker)null, (CO.DatePicker)null,
                            // source
                             (M.DatePicker o, DataEvaluation e) => e.RegisterDependency(o, "FontSize").FontSize
                            ,
                            // target
                             (CO.DatePicker o) => o.FontSize
                            ,
                            // assign
                            (CO.DatePicker o, DataEvaluation e, double v) => e.RegisterBoundProperty(o, null, "FontSize").FontSize = v
                        ),
                        // fontFamily
                        DataBindingDefinition.SourceToTarget(
                            (M.DatePicker)null, (CO.DatePicker)null,
                            // source
                             (M.DatePicker o, DataEvaluation e) => e.RegisterDependency(o, "FontFamily").FontFamily
                            ,
                            // target
                             (CO.DatePicker o) => o.FontFamily
                            ,
                            // assign
                            (CO.DatePicker o, DataEvaluation e, FontFamily v) => e.RegisterBoundProperty(o, null, "FontFamily").FontFamily = v
                        ),
                        // fontStyle
                        DataBindingDefinition.SourceToTarget(
                            (M.DatePicker)null, (CO.DatePicker)null,
                            // source
                             (M.DatePicker o, DataEvaluation e) => e.RegisterDependency(o, "FontStyle").FontStyle
                            ,
                            // target
                             (CO.DatePicker o) => o.FontWeight
                            ,
                            // assign
                            (CO.DatePicker o, DataEvaluation e, FontWeight v) => e.RegisterBoundProperty(o, null, "FontWeight").FontWeight = v
                        ),
                        // fontStyle
                        DataBindingDefinition.SourceToTarget(
                            (M.DatePicker)null, (CO.DatePicker)null,
                            // source
                             (M.DatePicker o, DataEvaluation e) => e.RegisterDependency(o, "FontStyle").FontStyle
                            ,
                            // target
                             (CO.DatePicker o) => o.FontStyle
                            ,
                            // assign
                            (CO.DatePicker o, DataEvaluation e, FontStyle v) => e.RegisterBoundProperty(o, null, "FontStyle").FontStyle = v
                        ),
                        // fontStyle
                        DataBindingDefinition.SourceToTarget(
                            (M.DatePicker)null, (CO.DatePicker)null,
                            // source
                             (M.DatePicker o, DataEvaluation e) => e.RegisterDependency(o, "FontStyle").FontStyle
                            ,
                            // target
                             (CO.DatePicker o) => o.TextDecorations
                            ,
                            // assign
                            (CO.DatePicker o, DataEvaluation e, TextDecorationCollection v) => e.RegisterBoundProperty(o, null, "TextDecorations").TextDecorations = v
                        ),
                        // align
                        DataBindingDefinition.SourceToTarget(
                            (M.DatePicker)null, (CO.DatePicker)null,
                            // source
                             (M.DatePicker o, DataEvaluation e) => e.RegisterDependency(o, "Align").Align
                            ,
                            // target
                             (CO.DatePicker o) => o.TextAlignment
                            ,
                            // assign
                            (CO.DatePicker o, DataEvaluation e, TextAlignment v) => e.RegisterBoundProperty(o, null, "TextAlignment").TextAlignment = v
                        ),
                        // displayCurrentDate
                        DataBindingDefinition.SourceToTarget(
                            (M.DatePicker)null, (CO.DatePicker)null,
                            // source
                             (M.DatePicker o, DataEvaluation e) => e.RegisterDependency(o, "DisplayCurrentDate").DisplayCurrentDate
                            ,
                            // target
                             (CO.DatePicker o) => o.DisplayCurrentDate
                            ,
                            // assign
                            (CO.DatePicker o, DataEvaluation e, bool v) => e.RegisterBoundProperty(o, null, "DisplayCurrentDate").DisplayCurrentDate = v
                        ),
                        // format
                        DataBindingDefinition.SourceToTarget(
                            (M.DatePicker)null, (CO.DatePicker)null,
                            // source
                             (M.DatePicker o, DataEvaluation e) => e.RegisterDependency(o, "Format").Format
                            ,
                            // target
                             (CO.DatePicker o) => o.Format
                            ,
                            // assign
                            (CO.DatePicker o, DataEvaluation e, M.DatePickerFormat v) => e.RegisterBoundProperty(o, null, "Format").Format = v
                        ),
                        // customFormat
                        DataBindingDefinition.SourceToTarget(
                            (M.DatePicker)null, (CO.DatePicker)null,
                            // source
                             (M.DatePicker o, DataEvaluation e) => e.RegisterDependency(o, "DateTime").DateTime
                            ,
                            // target
                             (CO.DatePicker o) => o.DateTime
                            ,
                            // assign
                            (CO.DatePicker o, DataEvaluation e, DateTime v) => e.RegisterBoundProperty(o, null, "DateTime").DateTime = v
                        )
                    );
                }
                // Returns the cached group. After the first call, every caller receives this same
                // instance, so any state held inside the group is shared by all of them rather
                // than kept per caller.
                return _datePickerContent;
            }
        }
	}
}
