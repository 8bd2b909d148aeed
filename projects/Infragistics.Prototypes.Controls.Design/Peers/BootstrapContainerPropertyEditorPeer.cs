/*
 * Builds the property-editor entries for a child placed inside a Bootstrap container. Every child
 * gets a visibility dropdown, and only children that are not a Row also get column offset and span
 * dropdowns. Each entry reads and writes through the shared BootstrapBoxEditor for the form factor
 * that the container's visual reports when the list is built. Each entry is filed under a category
 * whose name carries that form factor. The dropdowns are supplied as factory delegates: with a
 * single selection their captions resolve an unset value to the value the child actually inherits
 * from a smaller form factor, and with multiple selection they use static labels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    /// <summary>
    /// One peer serves one container control and keeps three things: the control, the design helper
    /// that maps it to a visual and reports selection state, and the editor that stores
    /// per-form-factor values.
    /// </summary>
    public class BootstrapContainerPropertyEditorPeer : IContainerPropertyEditorPeer
    {
        private const string ResponsiveCategoryName = "Responsive Options";
        /// <summary>
        /// The two placeholders take the short breakpoint code and a device label, for example
        /// "Responsive Options (SM - Tablet)".
        /// </summary>
        private const string ResponsiveCategoryNameFormat = "Responsive Options ({0} - {1})";
        private const string ResponsiveCategoryTips = "The responsive options you set for smaller breakpoints will apply to the larger ones, unless you change them specifically.";

        private readonly Infragistics.Prototypes.Model.Views.Control _control;
        private readonly IDesignManagerHelper _helper;
        private readonly BootstrapBoxEditor _editor;

        /// <summary>
        /// Category with the plain name. GetResponsiveCategoryWithFormFactor builds a separate
        /// instance with the same index and tips but a per-form-factor name.
        /// </summary>
        public static readonly EditablePropertyCategory _ResponsiveCategory = new EditablePropertyCategory()
        {
            Name = ResponsiveCategoryName,
            Index = int.MaxValue,
            Tips = ResponsiveCategoryTips
        };

        public BootstrapContainerPropertyEditorPeer(Infragistics.Prototypes.Model.Views.Control control, IDesignManagerHelper helper, BootstrapBoxEditor editor)
        {
            this._control = control;
            this._helper = helper;
            this._editor = editor;
        }

        /// <summary>
        /// Resolved through the helper on every access rather than cached, so GetCurrentFormFactor
        /// always inspects the control's current visual.
        /// </summary>
        private UIElement Visual
        {
            get { return this._helper.ToVisual(this._control); }
        }

        /// <summary>
        /// The form factor is read once here and captured by every getter, setter and editor
        /// factory below. The returned entries keep targeting that breakpoint even if the
        /// container's form factor changes after the list is built.
        /// </summary>
        IEnumerable<IEditableProperty> IContainerPropertyEditorPeer.GetChildEditableProperties(Infragistics.Prototypes.Model.Views.Control child)
        {
            var formFactor = this.GetCurrentFormFactor();
            var columnPlacementEditableProperties = new List<IEditableProperty>();

            // Row children get only the visibility entry; every other child also gets offset and
            // span.
            bool isRow = child is Row;

            // These calls only choose factory delegates; no editor control is built until a
            // delegate is invoked.
            var offsetEditor = CreateOffsetEditor(child, formFactor);
            var spanEditor = CreateSpanEditor(child, formFactor);
            var visibilityEditor = CreateVisibilityEditor(child, formFactor);

            // The visibility entry comes first and is added for rows and columns alike. Its value
            // goes through GetVisibility/SetVisibility for the captured form factor.
            columnPlacementEditableProperties.AddRange(new EditableProperty[]
                {
                    EditableProperty.Create<Infragistics.Prototypes.Model.Views.Control, BootstrapVisibility>(
                        model => this._editor.GetVisibility(model, formFactor),
                        (model, value) => this._editor.SetVisibility(model, value, formFactor),
                        BootstrapBoxEditor.GetVisibilityProperty(formFactor).Name,
                        GetResponsiveCategoryWithFormFactor(formFactor),
                        0 /*BootstrapVisibility.Default*/,
                        isRow ? 0 : 1,
                        0,
                        PrimitiveExtensions.ToNative(System.Windows.VerticalAlignment.Stretch),
                        null,
                        "Visibility",
                        editor: visibilityEditor,
                        customEditTemplateName: "ReadonlyComboBoxEditorWithVerticalCaption")
                });

            // Offset and span are added together, after visibility, so a column's list holds three
            // entries and a row's holds one.
            if (!isRow)
            {
                columnPlacementEditableProperties.AddRange(new EditableProperty[] {
                    EditableProperty.Create<Infragistics.Prototypes.Model.Views.Control, int>(
                        model => this._editor.GetOffset(model, formFactor),
                        (model, value) => this._editor.SetOffset(model, value, formFactor),
                        BootstrapBoxEditor.GetOffsetProperty(formFactor).Name,
                        GetResponsiveCategoryWithFormFactor(formFactor),
                        1,
                        0,                     
                        0,
                        verticalAlignment:PrimitiveExtensions.ToNative(System.Windows.VerticalAlignment.Stretch),
                        controlLabelOverride:"Column Offset",
                        editor: offsetEditor,
                        customEditTemplateName: "ReadonlyComboBoxEditorWithVerticalCaption" ),                   
                    EditableProperty.Create<Infragistics.Prototypes.Model.Views.Control, int>(
                        model => this._editor.GetSpan(model, formFactor),
                        (model, value) => this._editor.SetSpan(model, value, formFactor),
                        BootstrapBoxEditor.GetSpanProperty(formFactor).Name,
                        GetResponsiveCategoryWithFormFactor(formFactor),
                        0,
                        0,                      
                        0,
                        verticalAlignment:PrimitiveExtensions.ToNative(System.Windows.VerticalAlignment.Stretch),
                        controlLabelOverride:"Column Span",
                        editor: spanEditor,
                        customEditTemplateName: "ReadonlyComboBoxEditorWithVerticalCaption") });
            }
            // A fresh list is returned on each call, so callers can modify it without affecting
            // later calls.
            return columnPlacementEditableProperties;
        }

        /// <summary>
        /// Returns a new category object on every call, named after the given breakpoint with Index
        /// int.MaxValue. A form factor outside the four handled cases leaves the name as the empty
        /// string.
        /// </summary>
        public static EditablePropertyCategory GetResponsiveCategoryWithFormFactor(Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapFormFactor formFactor)
        {
            var categoryName = string.Empty;

            switch (formFactor)
            {
                case BootstrapFormFactor.XS:
                    categoryName = string.Format(ResponsiveCategoryNameFormat, "XS", "Phone");
                    break;

                case BootstrapFormFactor.SM:
                    categoryName = string.Format(ResponsiveCategoryNameFormat, "SM", "Tablet");
                    break;

                case BootstrapFormFactor.MD:
                    categoryName = string.Format(ResponsiveCategoryNameFormat, "MD", "Desktop");
                    break;

                case BootstrapFormFactor.LG:
                    categoryName = string.Format(ResponsiveCategoryNameFormat, "LG", "Lrg. Desktop");
                    break;
            }

            // Used to be _ResponsiveCategory and we didn't want to change behavior there, so we create a new one if we want the form factor.
            return new EditablePropertyCategory()
            {
                Name = categoryName,
                Index = int.MaxValue,
                Tips = ResponsiveCategoryTips
            };
        }

        /// <summary>
        /// Short code used as the prefix of inherited-value captions such as "From SM (6)". Any
        /// other form factor yields the empty string.
        /// </summary>
        private static string GetResponsiveDisplayName(BootstrapFormFactor formFactor)
        {
            switch (formFactor)
            {
                case BootstrapFormFactor.XS:
                    return "XS";

                case BootstrapFormFactor.SM:
                    return "SM";

                case BootstrapFormFactor.MD:
                    return "MD";

                case BootstrapFormFactor.LG:
                    return "LG";
            }

            return string.Empty;
        }

        /// <summary>
        /// The first factory uses the static VisibilityToStringConverter. The second, used only
        /// with a single selection, replaces it with a converter that resolves Default against the
        /// child's inherited visibility.
        /// </summary>
        private Func<PropertyEditorControl> CreateVisibilityEditor(Infragistics.Prototypes.Model.Views.Control child, BootstrapFormFactor formFactor)
        {
            Func<PropertyEditorControl> editor = () => new EditableComboBoxEditor("Visibility")
            {
                Values = new object[] {
                                BootstrapVisibility.Default,
                                BootstrapVisibility.Visible,
                                BootstrapVisibility.Hidden
                            },
                ToStringConverter = VisibilityToStringConverter,
                ControlTooltip = "Determines whether the UI element/cell is displayed for the selected form factor",
                Margin = new Thickness(0, 5, 0, 0) // Fix vertical caption positioning
            };

            // With a single selection the caption can describe this one child. With multiple
            // selection the static labels avoid showing one child's inherited value for all of
            // them.
            if (!this._helper.HasMultipleSelection)
            {
                editor = () => new EditableComboBoxEditor("Visibility")
                {
                    Values = new object[] {
                                    BootstrapVisibility.Default,
                                    BootstrapVisibility.Visible,
                                    BootstrapVisibility.Hidden
                                },
                    ToStringConverter = value => this.ConvertValue<BootstrapVisibility>(value, child, formFactor, this._editor.GetDefaultVisibility(), BootstrapVisibility.Default, this._editor.GetActualVisibility),
                    ControlTooltip = "Determines whether the UI element/cell is displayed for the selected form factor",
                    Margin = new Thickness(0, 5, 0, 0) // Fix vertical caption positioning
                };
            }

            return editor;
        }

        /// <summary>
        /// Span choices are -1 plus 1 to 12. ConvertValue is given -1 as the unset value, and the
        /// static converter shows -1 as "Default".
        /// </summary>
        private Func<PropertyEditorControl> CreateSpanEditor(Infragistics.Prototypes.Model.Views.Control child, BootstrapFormFactor formFactor)
        {
            Func<PropertyEditorControl> editor = () => new EditableComboBoxEditor("Span")
            {
                Values = new object[] {
                                -1,
                                1,
                                2,
                                3,
                                4,
                                5,
                                6,
                                7,
                                8,
                                9,
                                10,
                                11,
                                12
                            },
                ToStringConverter = OptionalIntToStringConverter,
                ControlTooltip = "Defines the width of the UI element/cell in multiples of column width (max. 12 cols)"
            };

            // Single selection: -1 is captioned with the span actually inherited, for example
            // "From XS (6)", or with GetDefaultSpanValue at XS.
            if (!this._helper.HasMultipleSelection)
            {
                editor = () => new EditableComboBoxEditor("Span")
                {
                    Values = new object[] {
                                    -1,
                                    1,
                                    2,
                                    3,
                                    4,
                                    5,
                                    6,
                                    7,
                                    8,
                                    9,
                                    10,
                                    11,
                                    12
                                },
                    ToStringConverter = value => this.ConvertValue<int>(value, child, formFactor, this._editor.GetDefaultSpanValue(), -1, this._editor.GetActualColumnSpan),
                    ControlTooltip = "Defines the width of the UI element/cell in multiples of column width (max. 12 cols)"
                };
            }

            return editor;
        }

        /// <summary>
        /// Offset choices are -1 plus 0 to 11. Here 0 is a real offset, and only -1 means unset.
        /// </summary>
        private Func<PropertyEditorControl> CreateOffsetEditor(Infragistics.Prototypes.Model.Views.Control child, BootstrapFormFactor formFactor)
        {
            Func<PropertyEditorControl> editor = () => new EditableComboBoxEditor("Offset")
            {
                Values = new object[] {
                                -1,
                                0,
                                1,
                                2,
                                3,
                                4,
                                5,
                                6,
                                7,
                                8,
                                9,
                                10,
                                11
                            },
                ToStringConverter = OptionalIntToStringConverter,
                ControlTooltip = "Moves the UI element/cell to the right, in multiples of column width (max. 12 cols)",
                Margin = new Thickness(10, 0, 3, 0) // Fix vertical caption positioning     
            };

            // Single selection: an unset offset is captioned with the offset resolved through
            // GetActualOffset, or with GetDefaultOffset at XS.
            if (!this._helper.HasMultipleSelection)
            {
                editor = () => new EditableComboBoxEditor("Offset")
                {
                    Values = new object[] {
                                    -1,
                                    0,
                                    1,
                                    2,
                                    3,
                                    4,
                                    5,
                                    6,
                                    7,
                                    8,
                                    9,
                                    10,
                                    11
                                },
                    ToStringConverter = value => this.ConvertValue<int>(value, child, formFactor, this._editor.GetDefaultOffset(), -1, this._editor.GetActualOffset),
                    ControlTooltip = "Moves the UI element/cell to the right, in multiples of column width (max. 12 cols)",
                    Margin = new Thickness(10, 0, 3, 0) // Fix vertical caption positioning
                };
            }
            return editor;
        }

        /// <summary>
        /// Produces the caption for one dropdown value. If the value equals unsetValue at XS,
        /// nothing smaller exists, so the caption shows defaultValue, for example "Default (12)".
        /// If it is unset at a larger form factor, the lookup starts one form factor down, and
        /// getActualValue returns both the inherited value and the form factor that defines it. For
        /// example, span -1 at MD, with 6 set at XS, becomes "From XS (6)". A set value is still
        /// passed through the lookup, but ToStringConverter then just prints it, so 4 becomes "4".
        /// </summary>
        private string ConvertValue<T>(object value, Infragistics.Prototypes.Model.Views.Control control, BootstrapFormFactor currentFormFactor, T defaultValue, T unsetValue, Func<Infragistics.Prototypes.Model.Views.Control, BootstrapFormFactor, BootstrapBoxEditor.ResponsivePropertyValue<T>> getActualValue)
        {
            var formFactorWhenUnset = currentFormFactor;
            var isDefault = object.Equals(value, unsetValue);
            var forceDefault = false;
            T resolvedValueWhenUnset;
            if (isDefault && currentFormFactor == BootstrapFormFactor.XS)
            {
                forceDefault = true;
                resolvedValueWhenUnset = defaultValue;
            }
            else
            {
                if (isDefault)
                {
                    // Casts to the enum member whose integer value is one less than the current
                    // one. The lookup then reports where the inherited value was actually defined.
                    formFactorWhenUnset = (BootstrapFormFactor)((int)currentFormFactor - 1);
                }
                var resolvedValue = getActualValue(control, formFactorWhenUnset);
                resolvedValueWhenUnset = resolvedValue.Value;
                // The caption names the defining form factor rather than the one immediately
                // below, so a value set at XS shows "From XS" even when viewed at MD.
                formFactorWhenUnset = resolvedValue.DefinedIn;
            }

            return ToStringConverter(value, isDefault, formFactorWhenUnset, resolvedValueWhenUnset, forceDefault);
        }

        /// <summary>
        /// Static caption used with multiple selection. A null or non-int value gives the empty
        /// string, -1 gives "Default", and any other number gives its invariant digits, for example
        /// 7 gives "7".
        /// </summary>
        private static string OptionalIntToStringConverter(object value)
        {
            if (value == null || value is int == false)
            {
                return string.Empty;
            }

            var number = (int)value;
            if (number == -1)
            {
                return "Default";
            }

            return number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Static visibility caption used with multiple selection. A null or
        /// non-BootstrapVisibility value gives the empty string.
        /// </summary>
        private static string VisibilityToStringConverter(object value)
        {
            if(value == null || value is BootstrapVisibility == false)
            {
                return string.Empty;
            }
            var visibilityValue = (BootstrapVisibility)value;

            switch(visibilityValue)
            {
                case BootstrapVisibility.Default:
                    return "Default";
                case BootstrapVisibility.Visible:
                    return "Visible";
                case BootstrapVisibility.Hidden:
                    return "Hidden";
            }

            // Any enum value outside the three handled members is reported through DataContract
            // instead of being shown.
            throw DataContract.RaiseUnexpectedEnumValue(visibilityValue);
        }

        /// <summary>
        /// Shared formatter behind ConvertValue. Unset values become either "Default (x)" or "From
        /// CODE (x)", and set values use their own ToString.
        /// </summary>
        private static string ToStringConverter<T>(object value, bool isUnsetValue, BootstrapFormFactor formFactorWhenUnset, T valueWhenUnset, bool forceDefault)
        {
            if (isUnsetValue)
            {
                if(forceDefault)
                {
                    return string.Format("Default ({0})",valueWhenUnset);
                }

                // When the defining form factor is outside the four handled cases, the prefix is
                // empty and the caption reads "From  (x)".
                var unsetPrefix = GetResponsiveDisplayName(formFactorWhenUnset);

                return string.Format("From {0} ({1})", unsetPrefix, valueWhenUnset, CultureInfo.InvariantCulture);
            }

            return value.ToString();
        }

        /// <summary>
        /// Prefers the container reached from the visual through FromScrollableContainer. Failing
        /// that, it uses the visual itself if it is a BootstrapRow.
        /// </summary>
        private BootstrapFormFactor GetCurrentFormFactor()
        {
            var visual = this.Visual;
            var boostrapContainer = visual.FromScrollableContainer();
            if (boostrapContainer != null)
            {
                return boostrapContainer.GetFormFactor();
            }
            var bootstrapContainerRow = visual as BootstrapRow;
            if (bootstrapContainerRow != null)
            {
                return bootstrapContainerRow.GetFormFactor();
            }
            // With neither source available, the entries fall back to XS. At XS an unset value is
            // captioned with the editor's default instead of an inherited value.
            return BootstrapFormFactor.XS;
        }
    }
}
