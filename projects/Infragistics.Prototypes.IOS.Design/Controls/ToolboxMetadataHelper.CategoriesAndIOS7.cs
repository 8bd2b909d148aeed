/*
 * Declares the property-editor categories shared by the iOS toolbox metadata, each ordered by an
 * Index that is either near int.MaxValue or an offset from the Text or Shape category, and reuses
 * BehaviorCategory from the document views' helper. LoadIOS7Metadata registers entries for the
 * IOS7 control model types with an IMetadataService, one AddPropertyMetadata call per declaring
 * type and property. Most entries hide an inherited property by setting IsBrowsable to false, some
 * attach theme entries built from the control-initialization services, and three expose an
 * element-type picker placed in TypeCategory. ConvertDatePickerFormatToString turns a boxed
 * DatePickerFormat into a localized SR label.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Documents.Views.Editors;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.IOS.Design.EditableProperties;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    /// <summary>
    /// Help to load metadata for <see cref="Feature.ToolBars">Prototype toolbars</see>.
    /// </summary>
    public static partial class ToolboxMetadataHelper
    {
        /// <summary>
        /// Behavior category.
        /// </summary>
        public static readonly EditablePropertyCategory BehaviorCategory = Infragistics.Prototypes.Documents.Views.ToolBars.ToolboxMetadataHelper.BehaviorCategory;
        /// <summary>
        /// Theme category.
        /// </summary>
        public static readonly EditablePropertyCategory ThemeCategory = new EditablePropertyCategory()
        {
            Name = SR.Theme,
            Index = int.MaxValue - 3,
        };
        /// <summary>
        /// Gradient category.
        /// </summary>
        public static readonly EditablePropertyCategory GradientCategory = new EditablePropertyCategory()
        {
            Name = SR.Gradient,
            Index = int.MaxValue - 2,
        };
        /// <summary>
        /// Icon category.
        /// </summary>
        public static readonly EditablePropertyCategory IconCategory = new EditablePropertyCategory
        {
            Name = SR.Icon,
            Index = PropertyEditorCategories.Shape.Index + 1,
        };
        /// <summary>
        /// ContentType category.
        /// </summary>
        public static readonly EditablePropertyCategory ContentTypeCategory = new EditablePropertyCategory
        {
            Name = SR.ContentType,
            Index = PropertyEditorCategories.Shape.Index + 1,
        };
        /// <summary>
        /// Type category.
        /// </summary>
        public static readonly EditablePropertyCategory TypeCategory = new EditablePropertyCategory()
        {
            Name = SR.Type,
            Index = int.MaxValue - 4
        };

        /// <summary>
        /// Direction category.
        /// </summary>
        public static readonly EditablePropertyCategory DirectionCategory = new EditablePropertyCategory
        {
            Name = SR.Direction,
            Index = PropertyEditorCategories.Text.Index + 1,
        };

        /// <summary>
        /// Off category.
        /// </summary>
        public static readonly EditablePropertyCategory OffCategory = new EditablePropertyCategory
        {
            Name = SR.Off,
            Index = int.MaxValue - 1,
        };

        /// <summary>
        /// On category.
        /// </summary>
        public static readonly EditablePropertyCategory OnCategory = new EditablePropertyCategory
        {
            Name = SR.On,
            Index = int.MaxValue - 2,
        };

        /// <summary>
        /// Format category.
        /// </summary>
        public static readonly EditablePropertyCategory FormatCategory = new EditablePropertyCategory
        {
            Name = SR.Format,
            Index = PropertyEditorCategories.Text.Index + 1,
        };

        /// <summary>
        /// DateAndTime category.
        /// </summary>
        public static readonly EditablePropertyCategory DateAndTimeCategory = new EditablePropertyCategory
        {
            Name = SR.DateAndTime,
            Index = PropertyEditorCategories.Text.Index + 2,
        };

        /// <summary>
        /// Hint category.
        /// </summary>
        public static readonly EditablePropertyCategory HintCategory = new EditablePropertyCategory
        {
            Name = SR.Hint,
            Index = PropertyEditorCategories.Text.Index - 1,
        };

        /// <summary>
        /// Each call builds a new metadata object; controlInitializingServices is only handed to
        /// the AppliedThemeEditableProperty instances. DeclaringType names the IOS7 subtype, while
        /// most Name values are read from a dependency property declared on a base model type.
        /// </summary>
        private static void LoadIOS7Metadata(IMetadataService metadataService, ControlInitServices controlInitializingServices)
        {
            // No Name is assigned here, unlike the plain EditableProperty entries below, so this
            // entry relies on whatever AppliedThemeEditableProperty supplies for it; it is
            // registered as not browsable.
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices)
            {
                DeclaringType = typeof(IOS.Model.IOS7.Header),
                IsBrowsable = false,
            });

            // Reading Name from the dependency property keeps the entry matched to the registered
            // property name instead of a typed string literal.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.Header),
                Name = Header.GradientTypeProperty.Name,
                IsBrowsable = false,
            });
            // Corner radius is hidden for the IOS7 header, alongside its gradient type.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.Header),
                Name = Header.CornerRadiusProperty.Name,
                IsBrowsable = false,
            });

            // Toolbar follows the same three-entry pattern as Header: theme, gradient type and
            // corner radius, all not browsable.
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices)
            {
                DeclaringType = typeof(IOS.Model.IOS7.Toolbar),
                IsBrowsable = false,
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.Toolbar),
                Name = Toolbar.GradientTypeProperty.Name,
                IsBrowsable = false,
            });
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.Toolbar),
                Name = Toolbar.CornerRadiusProperty.Name,
                IsBrowsable = false,
            });
            // Popover only gets its gradient type hidden; there is no theme entry for it here.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.Popover),
                Name = IOS.Model.Popover.GradientTypeProperty.Name,
                IsBrowsable = false,
            });
            // ActionButton hides both its gradient type and the Background property declared on
            // the general Controls.Button model.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.ActionButton),
                Name = IOS.Model.ActionButton.GradientTypeProperty.Name,
                IsBrowsable = false,
            });
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.ActionButton),
                Name = Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty.Name,
                IsBrowsable = false,
            });

            // The delegate gives the element-assignment property a way to read the current button
            // type from a model instance; this entry is not browsable, so it sets no Definitions,
            // Position or Editor.
            metadataService.AddPropertyMetadata(new ElementAssignmentsEditableProperty(delegate(object obj)
            {
                // Casting to the base IOS.Model.ActionButton rather than the IOS7 type accepts any
                // ActionButton-derived instance; any other object throws InvalidCastException.
                return ((IOS.Model.ActionButton)obj).ButtonType;
            })
            {
                DeclaringType = typeof(IOS.Model.IOS7.ActionButton),
                Name = IOS.Model.ActionButton.ButtonTypeProperty.Name,
                IsBrowsable = false,
            });
            // Theme entries for ActionButton and NavigationButton, both not browsable.
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices)
            {
                DeclaringType = typeof(IOS.Model.IOS7.ActionButton),
                IsBrowsable = false,
            });
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices)
            {
                DeclaringType = typeof(IOS.Model.IOS7.NavigationButton),
                IsBrowsable = false,
            });

            // NavigationButton hides its gradient type and the Button Background, matching the
            // ActionButton entries.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.NavigationButton),
                Name = IOS.Model.NavigationButton.GradientTypeProperty.Name,
                IsBrowsable = false,
            });
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.NavigationButton),
                Name = Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty.Name,
                IsBrowsable = false,
            });

            // ActionSheetButton gets its gradient type hidden before its visible button-type
            // entry.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.ActionSheetButton),
                Name = ActionSheetButton.GradientTypeProperty.Name,
                IsBrowsable = false,
            });
            metadataService.AddPropertyMetadata(new ElementAssignmentsEditableProperty(delegate(object obj)
            {
                // The cast throws InvalidCastException for anything that is not the IOS7
                // action sheet button; ButtonType is the base ActionSheetButton member.
                var desc = ((IOS.Model.IOS7.ActionSheetButton)obj).ButtonType;
                return desc;
            })
            {
                // Unlike the ActionButton entry, this one is browsable: it sits in TypeCategory
                // (Index int.MaxValue - 4) at column 0, row 2, spanning 10 columns, and both
                // Definitions and the editor use the same IOS7 ElementList.
                DeclaringType = typeof(IOS.Model.IOS7.ActionSheetButton),
                Definitions = IOS.Model.IOS7.ActionSheetButton.ElementList,
                Name = ActionSheetButton.ButtonTypeProperty.Name,
                IsBrowsable = true,
				Position = new GridPosition
				{
					Column = 0,
					Row = 2,
					ColumnSpan = 10
				},
                Category = TypeCategory,
                Editor = new Infragistics.Models.PropertyEditor.PropertyAttributes.EditorAttribute(delegate()
                {
                    // The editor attribute takes a factory delegate, so a new ElementTypeEditor is
                    // created whenever it is invoked; giving it the same ElementList as
                    // Definitions keeps the picker's choices and the property's definitions
                    // identical.
                    return new ElementTypeEditor(SR.PickButtonToolip)
                    {
                        Definitions = IOS.Model.IOS7.ActionSheetButton.ElementList
                    };
                })
            });

            // Badge uses the same browsable element-picker layout as ActionSheetButton, but its
            // getter works from the badge's Type property.
            metadataService.AddPropertyMetadata(new ElementAssignmentsEditableProperty(delegate(object obj)
            {
                // Instead of returning a stored button type directly, the badge's Type is passed
                // with ElementList to Badge.GetTypeDescription, and that result is what the
                // delegate returns.
                var desc = IOS.Model.IOS7.Badge.GetTypeDescription(((IOS.Model.IOS7.Badge)obj).Type, IOS.Model.IOS7.Badge.ElementList);
                return desc;
            })
            {
                // Placed at column 0, row 2 with a span of 10 in TypeCategory, and its editor
                // reuses the SR.PickButtonToolip text from the button entries.
                DeclaringType = typeof(IOS.Model.IOS7.Badge),
                Definitions = IOS.Model.IOS7.Badge.ElementList,
                Name = IOS.Model.Badge.TypeProperty.Name,
                IsBrowsable = true,
				Position = new GridPosition
				{
					Column = 0,
					Row = 2,
					ColumnSpan = 10
				},
                Category = TypeCategory,
                Editor = new Infragistics.Models.PropertyEditor.PropertyAttributes.EditorAttribute(delegate()
                {
                    return new ElementTypeEditor(SR.PickButtonToolip)
                    {
                        Definitions = IOS.Model.IOS7.Badge.ElementList
                    };
                })
            });
            // IconButton reads ButtonType directly after casting to the IOS7 type, so other
            // objects throw InvalidCastException.
            metadataService.AddPropertyMetadata(new ElementAssignmentsEditableProperty(delegate(object obj)
            {
                return ((IOS.Model.IOS7.IconButton)obj).ButtonType;
            })
            {
                // Same category, span and ElementList pairing as the other pickers, but placed on
                // row 3 instead of row 2.
                DeclaringType = typeof(IOS.Model.IOS7.IconButton),
                Definitions = IOS.Model.IOS7.IconButton.ElementList,
                Name = IconButton.ButtonTypeProperty.Name,
                IsBrowsable = true,
				Position = new GridPosition
				{
					Column = 0,
					Row = 3,
					ColumnSpan = 10
				},
                Category = TypeCategory,

                Editor = new Infragistics.Models.PropertyEditor.PropertyAttributes.EditorAttribute(delegate()
                {
                    return new ElementTypeEditor(SR.PickButtonToolip)
                    {
                        Definitions = IOS.Model.IOS7.IconButton.ElementList
                    }
                // This semicolon ends the return statement whose object initializer closes on the
                // line above.
                ;
                })
            });

            // The IOS7 Switch hides all three font settings, family, size and style, in the
            // entries that follow.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.Switch),
                Name = IOS.Model.Switch.FontFamilyProperty.Name,
                IsBrowsable = false,
            });
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.Switch),
                Name = IOS.Model.Switch.FontSizeProperty.Name,
                IsBrowsable = false,
            });
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.Switch),
                Name = IOS.Model.Switch.FontStyleProperty.Name,
                IsBrowsable = false,
            });
            // On and off foreground colors are hidden for the IOS7 Switch as well.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.Switch),
                Name = IOS.Model.Switch.OnForegroundProperty.Name,
                IsBrowsable = false,
            });
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.Switch),
                Name = IOS.Model.Switch.OffForegroundProperty.Name,
                IsBrowsable = false,
            });

            // TabBar only has its gradient type hidden.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.TabBar),
                Name = IOS.Model.TabBar.GradientTypeProperty.Name,
                IsBrowsable = false,
            });


            // ProgressView only receives a theme entry; no properties are hidden for it here.
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices)
            {
                DeclaringType = typeof(IOS.Model.IOS7.ProgressView),
                IsBrowsable = false,
            });

            // SegmentedToggle hides its selected foreground and the foreground inherited from
            // TextItemsControl, but keeps font style visible.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.SegmentedToggle),
                Name = SegmentedToggle.SelectedForegroundProperty.Name,
                IsBrowsable = false,
            });
            // A static member of a generic class belongs to each closed type separately, so these
            // type arguments select which ForegroundProperty instance the Name is read from.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.SegmentedToggle),
                Name = Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<IOS.Model.ButtonBarItem, IOS.Model.ButtonBarItemEventArgs>.ForegroundProperty.Name,
                IsBrowsable = false,
            });
            // Font style stays browsable in the Text category at column 0, row 1 with no
            // ColumnSpan set; its editor is given as a control type rather than a factory
            // delegate.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.SegmentedToggle),
                Name = Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<IOS.Model.ButtonBarItem, IOS.Model.ButtonBarItemEventArgs>.FontStyleProperty.Name,
                IsBrowsable = true,
				Position = new GridPosition
				{
					Column = 0,
					Row = 1
				},
                Category = PropertyEditorCategories.Text,
                Editor = new Infragistics.Models.PropertyEditor.PropertyAttributes.EditorAttribute(typeof(EditFontStyleWOUnderlineControl))
            });

            // List Direction is hidden for ContentList here and for Settings and AdvancedSettings
            // below, each by name from the shared Controls.List property.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.ContentList),
                Name = Infragistics.Prototypes.Model.Views.Controls.List.DirectionProperty.Name,
                IsBrowsable = false,
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Infragistics.Prototypes.IOS.Model.IOS7.Settings),
                Name = Infragistics.Prototypes.Model.Views.Controls.List.DirectionProperty.Name,
                IsBrowsable = false,
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.IOS7.AdvancedSettings),
                Name = Infragistics.Prototypes.Model.Views.Controls.List.DirectionProperty.Name,
                IsBrowsable = false,
            });
        }

        /// <summary>
        /// Returns the localized label for a boxed DatePickerFormat, for example
        /// DatePickerFormat.Time yields SR.Time; any other input gives an empty string.
        /// </summary>
        private static string ConvertDatePickerFormatToString(object value)
        {
            // The is test is false for null and for any other type, including a plain int, which
            // then falls through to the empty-string return.
            if (value is DatePickerFormat)
            {
                DatePickerFormat format = (DatePickerFormat)value;
                // Only the three named members map to a label, and DateTime reuses SR.DateAndTime,
                // the same text used for DateAndTimeCategory.
                switch(format)
                {
                  case DatePickerFormat.DateTime: return SR.DateAndTime;
                  case DatePickerFormat.Date: return SR.Date;
                  case DatePickerFormat.Time: return SR.Time;
                  // RaiseUnexpectedEnumValue returns the exception that is thrown here, so an enum
                  // value outside the three cases, such as an integer cast to DatePickerFormat,
                  // throws instead of returning text.
                  default:throw DataContract.RaiseUnexpectedEnumValue(format);
                }
            }

            // Reached only when value is not a DatePickerFormat, such as null or a string.
            return string.Empty;
        }

    }
}
