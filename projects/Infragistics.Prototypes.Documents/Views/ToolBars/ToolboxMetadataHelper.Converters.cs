/*
 * Supplies the property editor with the converters and the per-property editor records it needs
 * for mock controls. LoadConverters keys converter instances by type on an IMetadataService; the
 * aliases at the top make Color, Dock, Key and ModifierKeys the System.Windows types and FontInfo
 * the font editor's nested type. The remaining methods create EditableProperty records, each
 * naming a property, its declaring type, category, grid cell, editor and optional caption,
 * enabling rule or validator, and pass them to AddPropertyMetadata. AddMetadata derives identity
 * from a DataProperty, while AddTextProperties and LoadMultilineButtonProps spell out fixed font,
 * colour and shape layouts. The methods hold no fields; they read TitleCategory and HintCategory
 * and write only into the service passed in.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Prototypes.Documents.Views.Editors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Color = System.Windows.Media.Color;
using Dock = System.Windows.Controls.Dock;
using Key = System.Windows.Input.Key;
using ModifierKeys = System.Windows.Input.ModifierKeys;
using ColorEditor = Infragistics.Prototypes.Controls.Design.Editors.ColorEditor;
using FontEditor = Infragistics.Prototypes.Controls.Design.Editors.FontEditor;
using FontInfo = Infragistics.Prototypes.Controls.Design.Editors.FontEditor.FontInfo;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// A helper class to encapsulate the metadata needed to display editors for the properties of each mock control.
    /// </summary>
    public partial class ToolboxMetadataHelper
    {
        #region TypeConverter Registration

        /// <summary>
        /// Adds one converter per type to the service. Tree, menu, list, item, option and button
        /// bar item types each have a converter class of their own, while structures, enums and
        /// numbers go through DataConverter&lt;T&gt; closed over the registered type.
        /// </summary>
        public void LoadConverters(IMetadataService metadataService)
		{
			metadataService.AddConverter(typeof(TreeItem), new TreeItemConverter());

			metadataService.AddConverter(typeof(MenuItem), new MenuItemConverter());
			metadataService.AddConverter(typeof(ListItem), new ListBoxItemConverter());
			metadataService.AddConverter(typeof(Item), new ItemConverter());
			metadataService.AddConverter(typeof(Option), new RadioButtonConverter());
			metadataService.AddConverter(typeof(ButtonBarItem), new ButtonBarItemConverter());

			// Thickness has a dedicated converter. The next entries, through ModifierKeys, reuse
			// the generic DataConverter<T>, here with the WPF types chosen by the aliases.
			metadataService.AddConverter(typeof(Thickness), new ThicknessConverter());
			metadataService.AddConverter(typeof(CornerRadius), new DataConverter<CornerRadius>());
			metadataService.AddConverter(typeof(TextAlignment), new DataConverter<TextAlignment>());
            metadataService.AddConverter(typeof(HorizontalAlignment), new DataConverter<HorizontalAlignment>());
			metadataService.AddConverter(typeof(VerticalAlignment), new DataConverter<VerticalAlignment>());
            metadataService.AddConverter(typeof(double), new DataConverter<double>());
            metadataService.AddConverter(typeof(int), new DataConverter<int>());
			metadataService.AddConverter(typeof(Color), new DataConverter<Color>());
			metadataService.AddConverter(typeof(Dock), new DataConverter<Dock>());
			metadataService.AddConverter(typeof(Key), new DataConverter<Key>());
			metadataService.AddConverter(typeof(int), new DataConverter<int>());
			metadataService.AddConverter(typeof(ModifierKeys), new DataConverter<ModifierKeys>());
			// FontInfo, the font editor's nested value type, uses FontConverter. Orientation and
			// Scroll also use dedicated converters.
			metadataService.AddConverter(typeof(FontInfo), new FontConverter());
			metadataService.AddConverter(typeof(Orientation), new OrientationConverter());
			metadataService.AddConverter(typeof(Scroll), new ScrollConverter());
        }
        #endregion // TypeConverter Registration

        #region AddMetadata
        /// <summary>
        /// Turns a DataProperty and optional layout, editor, caption, validation and enabling
        /// options into one EditableProperty and registers it. The declaring type and name are read
        /// from the property and its owner data type, so callers never spell them out. Unless
        /// overridden, the record sits at column 0, row 0, with span 0.
        /// </summary>
        private void AddMetadata(IMetadataService metadataService, DataProperty property, EditablePropertyCategory category, int column = 0, int row = 0, int columnSpan = 0, VerticalAlignment? verticalAlignment = null, HorizontalAlignment? horizontalAlignment = null, string caption = null, string description = null, Type editorType = null, Func<PropertyEditorControl> createEditor = null, string editorStyle = null, Func<object, IEnumerable<object>, bool> validationFunction = null, string validationMessage = null, Func<IEnumerable<object>, bool> isEnabled = null)
        {
            // The explicit cast to Type throws InvalidCastException if InstanceType holds
            // something else. Each alignment is mapped through ToNative only when present;
            // otherwise the GridPosition gets null for it.
            var editableProp = new EditableProperty
            {
                DeclaringType = (Type)property.OwnerDataType.InstanceType,
                Name = property.Name,
                IsBrowsable = true,

                Position = new GridPosition
                {
                    Row = row,
                    Column = column,
                    ColumnSpan = columnSpan,
                    VerticalAlignment = verticalAlignment.HasValue ? verticalAlignment.Value.ToNative() : (System.Windows.VerticalAlignment?)null,
                    HorizontalAlignment = horizontalAlignment.HasValue ? horizontalAlignment.Value.ToNative() : (System.Windows.HorizontalAlignment?)null
                },
                Category = category
            };

            // Only one editor source is used, tried in order: editorType first, then createEditor,
            // then a style name alone. For example, editorType plus createEditor yields a
            // type-based attribute and the factory is dropped. If none is given, Editor is never
            // set.
            if (editorType != null)
            {
                EditorAttribute editorAttr = new EditorAttribute(editorType, editorStyle);
                editableProp.Editor = editorAttr;
            }
			else if (createEditor != null)
			{
                // A factory-based attribute creates the editor through the supplied delegate,
                // which allows constructor arguments and property initialisers.
                EditorAttribute editorAttr = new EditorAttribute(createEditor, editorStyle);
                editableProp.Editor = editorAttr;
			}
            else if (!string.IsNullOrEmpty(editorStyle))
            {
                // With only a style, the attribute gets a null editor type. The (Type) cast is
                // required: null alone fits both the Type and the Func<PropertyEditorControl>
                // overloads, which would make the call ambiguous.
                editableProp.Editor = new EditorAttribute((Type)null, editorStyle);
            }

            // The members below are assigned only for non-null arguments, leaving
            // EditableProperty's defaults otherwise. An empty string caption or description is
            // non-null and so is still applied.
            if (isEnabled != null)
            {
                editableProp.IsEnabledFunc = isEnabled;
            }
            if (caption != null)
            {
                editableProp.Caption = caption;
            }
            if (description != null)
            {
                editableProp.Description = description;
            }
            if (validationFunction != null)
            {
                // The validation message is optional and may be null alongside a supplied
                // function.
                editableProp.ValidationAttribute = new ValidationAttribute(validationFunction, validationMessage);
            }

            // The record is handed to the service only after all optional members are assigned.
            metadataService.AddPropertyMetadata(editableProp);
        }
        #endregion // AddMetadata

        #region AddTextProperties
        static private bool ValidFontSize(object value, IEnumerable<object> selection)
        {
            // True only for a boxed double greater than 0 and no more than 1500. For example, 1.0,
            // 12.0 and 1500.0 pass, while 0.0, -3.0 and 1500.5 fail. A boxed int such as 12 fails
            // the is-double check even though its value is in range.
            return ((value is double) && ((double)value > 0.0) && ((double)value <= 1500.0));
        }

        /// <summary>
        /// Loads the metadata necessary for allowing the user to edit the Font properties of text-based controls.
        /// </summary>
        /// <param name="metadataService">The metadata service to use when loading this metadata.</param>
        /// <param name="controlType">The type of the control that has these editable properties.</param>
        public static void AddTextProperties(IMetadataService metadataService, Type controlType, bool addUnderline)
        {
            // Adds four Text-category records for controlType in a fixed grid. Row 0 holds the
            // family in columns 0–1 and the size in columns 2–3. Row 1 holds the style in column 0
            // and the foreground in column 1. The property names come from Text's static
            // descriptors whatever controlType is passed.
            metadataService.AddPropertyMetadata(new EditableProperty
                {
                    DeclaringType = controlType,
                    Name = Text.FontFamilyProperty.Name,
                    IsBrowsable = true,
                    Position = new GridPosition { Column = 0, Row = 0, ColumnSpan = 2 },
                    Category = PropertyEditorCategories.Text,
                    Editor = new EditorAttribute(typeof(FontEditor)),
                });

            // This method attaches ValidFontSize to the size entry alone. The editor comes from a
            // factory so that EditableComboBoxEditor can be built with the tooltip string, and the
            // attribute names FontSizeEditor as the style.
            metadataService.AddPropertyMetadata(new EditableProperty
                {
                    DeclaringType = controlType,
                    Name = Text.FontSizeProperty.Name,
                    IsBrowsable = true,
                    Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
                    Category = PropertyEditorCategories.Text,
                    ValidationAttribute = new ValidationAttribute(ValidFontSize),
                    Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.CtxPanelFontSizeTooltip), "FontSizeEditor"),
                });

            // When addUnderline is true the style editor includes underline
            // (EditFontStyleControl); when false it uses EditFontStyleWOUnderlineControl.
            metadataService.AddPropertyMetadata(new EditableProperty
                {
                    DeclaringType = controlType,
                    Name = Text.FontStyleProperty.Name,
                    IsBrowsable = true,
                    Position = new GridPosition { Column = 0, Row = 1 },
                    Category = PropertyEditorCategories.Text,
                    Editor = new EditorAttribute(addUnderline
                                                     ? typeof (Infragistics.Prototypes.Controls.Design.Editors.EditFontStyleControl)
                                                     : typeof (Infragistics.Prototypes.Controls.Design.Editors.EditFontStyleWOUnderlineControl)),
                });

            // The foreground uses ColorEditor with the ForegroundPropertyColorControl style.
            metadataService.AddPropertyMetadata(new EditableProperty
                {
                    DeclaringType = controlType,
                    Name = Text.ForegroundProperty.Name,
                    IsBrowsable = true,
                    Position = new GridPosition { Column = 1, Row = 1 },
                    Category = PropertyEditorCategories.Text,
                    Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl"),
                });
        }
        #endregion // AddTextProperties

        #region LoadMultilineButtonProps
        /// <summary>
        /// Builds the MultilineButton records directly, since AddTextProperties always uses Text's
        /// property names and the Text category. Here the title and hint text have separate
        /// properties under TitleCategory and HintCategory. Each text group follows the same
        /// two-row grid, with the font-style editor without underline in both.
        /// </summary>
        static private void LoadMultilineButtonProps(IMetadataService metadataService)
        {
			metadataService.AddPropertyMetadata(new EditableProperty
				{
					DeclaringType = typeof(MultilineButton),
					Name = MultilineButton.TitleFontFamilyProperty.Name,
					IsBrowsable = true,
					Position = new GridPosition { Column = 0, Row = 0, ColumnSpan = 2 },
					Category = TitleCategory,
					Editor = new EditorAttribute(typeof(FontEditor)),
				});

            // The title size goes in columns 2–3 of row 0, with the shared font-size editor
            // factory and style.
            metadataService.AddPropertyMetadata(new EditableProperty
				{
					DeclaringType = typeof(MultilineButton),
					Name = MultilineButton.TitleFontSizeProperty.Name,
					IsBrowsable = true,
					Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
					Category = TitleCategory,
					Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.CtxPanelFontSizeTooltip), "FontSizeEditor"),
				});

            // Row 1 of the title group has the style in column 0 and the foreground in column 1.
            metadataService.AddPropertyMetadata(new EditableProperty
                {
                    DeclaringType = typeof(MultilineButton),
                    Name = MultilineButton.TitleFontStyleProperty.Name,
                    IsBrowsable = true,
                    Position = new GridPosition { Column = 0, Row = 1 },
                    Category = TitleCategory,
					Editor = new EditorAttribute(typeof(EditFontStyleWOUnderlineControl)),
                });

            metadataService.AddPropertyMetadata(new EditableProperty
                {
                    DeclaringType = typeof(MultilineButton),
                    Name = MultilineButton.TitleForegroundProperty.Name,
                    IsBrowsable = true,
                    Position = new GridPosition { Column = 1, Row = 1 },
                    Category = TitleCategory,
                    Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl"),
                });

            /// Hint ///

			metadataService.AddPropertyMetadata(new EditableProperty
                {
                    DeclaringType = typeof(MultilineButton),
                    Name = MultilineButton.HintFontFamilyProperty.Name,
                    IsBrowsable = true,
                    Position = new GridPosition { Column = 0, Row = 0, ColumnSpan = 2 },
                    Category = HintCategory,
                    Editor = new EditorAttribute(typeof(FontEditor)),
                });

            // The hint group reuses the title group's cells; what separates the two is that these
            // records carry HintCategory.
            metadataService.AddPropertyMetadata(new EditableProperty
                {
                    DeclaringType = typeof(MultilineButton),
                    Name = MultilineButton.HintFontSizeProperty.Name,
                    IsBrowsable = true,
                    Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
                    Category = HintCategory,
                    Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.CtxPanelFontSizeTooltip), "FontSizeEditor"),
                });

            metadataService.AddPropertyMetadata(new EditableProperty
                {
					DeclaringType = typeof (MultilineButton),
                    Name = MultilineButton.HintFontStyleProperty.Name,
                    IsBrowsable = true,
                    Position = new GridPosition { Column = 0, Row = 1 },
                    Category = HintCategory,
					Editor = new EditorAttribute(typeof(EditFontStyleWOUnderlineControl)),
                });

            metadataService.AddPropertyMetadata(new EditableProperty
                {
                    DeclaringType = typeof (MultilineButton),
                    Name = MultilineButton.HintForegroundProperty.Name,
                    IsBrowsable = true,
                    Position = new GridPosition { Column = 1, Row = 1 },
                    Category = HintCategory,
                    Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl"),
                });

            // The Shape category occupies row 0 only: background in column 0, border colour in
            // column 1, thickness in column 2 and rounding in column 3. Both colour entries use
            // ColorEditor and are told apart by their style names.
            metadataService.AddPropertyMetadata(new EditableProperty
                {
                    DeclaringType = typeof(MultilineButton),
                    Name = MultilineButton.BackgroundProperty.Name,
                    IsBrowsable = true,
                    Category = PropertyEditorCategories.Shape,
                    Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl"),
                    Position = new GridPosition { Column = 0, Row = 0 },
                });

            metadataService.AddPropertyMetadata(new EditableProperty
                {
                    DeclaringType = typeof(MultilineButton),
                    Name = MultilineButton.BorderColorProperty.Name,
                    IsBrowsable = true,
                    Category = PropertyEditorCategories.Shape,
                    Position = new GridPosition { Column = 1, Row = 0 },
                    Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl"),
                });

            // The thickness entry is aligned to the top and right of its cell, captioned
            // SR.Thickness, and its factory builds ThicknessEditor with a constructor argument and
            // ShowCaption switched on.
            metadataService.AddPropertyMetadata(new EditableProperty
                {
                    DeclaringType = typeof(MultilineButton),
                    Name = MultilineButton.BorderThicknessProperty.Name,
                    IsBrowsable = true,
                    Position = new GridPosition { Row = 0, Column = 2, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = System.Windows.HorizontalAlignment.Right },
                    Category = PropertyEditorCategories.Shape,
                    Editor = new EditorAttribute(() => new ThicknessEditor(200) { ShowCaption = true }, "ThicknessEditor"),
                    Caption = SR.Thickness,
                });

            // Corner radius is top-aligned in column 3 and edited by a RoundingEditor that shows
            // its caption, captioned SR.Rounding.
            metadataService.AddPropertyMetadata(new EditableProperty
                {
					DeclaringType = typeof(MultilineButton),
					Name = MultilineButton.CornerRadiusProperty.Name,
					IsBrowsable = true,
					Position = new GridPosition { Row = 0, Column = 3, VerticalAlignment = System.Windows.VerticalAlignment.Top},
					Category = PropertyEditorCategories.Shape,
					Caption = SR.Rounding,
					Editor = new EditorAttribute(() => new RoundingEditor { ShowCaption = true }, "RoundingEditor"),
				});

			// This record uses Control's IsEnabled property name with MultilineButton as the
			// declaring type. It sets no Category, so EditableProperty's default applies. It is
			// placed in column 2, row 0, top-aligned and horizontally stretched, with a
			// CheckBoxEditor styled IsEnabledCheckBoxEditor.
			metadataService.AddPropertyMetadata(new EditableProperty
				{
					DeclaringType = typeof(MultilineButton),
					Name = Control.IsEnabledProperty.Name,
					IsBrowsable = true,
					Position = new GridPosition { Column = 2, Row = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top , HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch},
					Caption = SR.DisableThis,
					Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor")
				});
        }
        #endregion // LoadMultilineButtonProps
    }
}
