/*
 * Registers property-editor metadata for the IOS.Model controls. For each declaring type and
 * dependency property name, an EditableProperty either hides that property (IsBrowsable false and
 * nothing else set) or shows it in a category at a GridPosition, with an editor given as a type
 * plus style key or as a factory lambda. LoadMetadata first builds two theme lists that the
 * ThemeEditor factories capture, and it uses the category fields declared in the other part of
 * this partial class, such as TypeCategory, GradientCategory, ThemeCategory, OnCategory and
 * OffCategory. Midway through, it hands Picker to the toolbars helper's AddTextProperties. It ends
 * by calling LoadIOS7Metadata, so the IOS7 variants are registered after every entry here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Documents.Views.Editors;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.IOS.Design.Editors;
using Infragistics.Prototypes.IOS.Design.EditableProperties;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views;
using ColorEditor = Infragistics.Prototypes.Controls.Design.Editors.ColorEditor;
using FontEditor = Infragistics.Prototypes.Controls.Design.Editors.FontEditor;
using TextAlignEditor = Infragistics.Prototypes.Controls.Design.Editors.TextAlignEditor;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    /// <summary>
    /// Adds metadata information such as property group names and
    /// controls for toolbox controls.
    /// </summary>
    public static partial class ToolboxMetadataHelper
    {
				/// <summary>
				/// Registers the property editor entries for each phone-style control with
				/// metadataService. Neither parameter is checked for null; metadataService is
				/// dereferenced on the first call, so passing null throws NullReferenceException.
				/// Nothing stops a second call, which would build new theme lists and call
				/// AddPropertyMetadata for every entry again.
				/// </summary>
				public static void LoadMetadata(IMetadataService metadataService,
				                                ControlInitServices controlInitializingServices)
				{
		            // Each ThemeEditor factory below captures this one list, so every editor built
		            // from those factories sees the same instance. Changing it after this point
		            // would change the choices for ActionButton, NavigationButton,
		            // SegmentedControlButtons, Header and Toolbar at once. Every colour here has
		            // alpha 0xFF, so each swatch is fully opaque whatever its key says.
		            List<Theme> themes = new List<Theme>
		                {
		                    new Theme() { Color = Color.FromArgb(0xFF, 0x64, 0x77, 0x92), Key = "Blue" },
		                    new Theme() { Color = Color.FromArgb(0xFF, 0xBB, 0xBB, 0xBB), Key = "BlackTranslucent" },
		                    new Theme() { Color = Color.FromArgb(0xFF, 0x19, 0x19, 0x19), Key = "BlackOpaque" }
		                };
		            // ToList copies the three entries into a new list, so adding BrightBlue below
		            // leaves themes with three entries. Only the ProgressView theme editor gets
		            // this four-entry list. Every other theme editor gets themes.
		            List<Theme> themesAndBrightBlue = themes.ToList();
		            // The new entry goes to the end of the copy at index 3. Blue, BlackTranslucent
		            // and BlackOpaque keep indexes 0 to 2, and its alpha of 0xFF matches the other
		            // three colours.
		            themesAndBrightBlue.Add(new Theme() { Color = Color.FromArgb(0xFF, 0x44, 0x79, 0xE7), Key = "BrightBlue" });

					// DeclaringType limits this entry to ActionButton, while the name string is
					// read from the shared Button control's BackgroundProperty. ActionSheetButton
					// and Button register the same cell, column 0 of row 0 in the Shape category,
					// with the same BackgroundPropertyColorControl style key.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.ActionButton),
				            Name = Prototypes.Model.Views.Controls.Button.BackgroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
				        });

				    // Column 2 with ColumnSpan 2 covers columns 2 and 3 of row 0. The factory
				    // lambda builds a new EditableComboBoxEditor each time it is invoked, while the
				    // colour entries pass the ColorEditor type with a style key.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.ActionButton),
				            Name = Prototypes.Model.Views.Controls.Text.FontSizeProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
				        });

				    // Foreground goes to row 1, column 1 of the Text category. This puts it on the
				    // row below the font size combo box, which covers columns 2 and 3 of row 0.
				    // ActionSheetButton repeats this cell and the ForegroundPropertyColorControl
				    // style.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.ActionButton),
				            Name = Prototypes.Model.Views.Controls.Text.ForegroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 1, Row = 1 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl")
				        });

				    // Entries with IsBrowsable false carry no position, category or editor; they
				    // only keep that property out of the editor for this declaring type. The
				    // border colour, corner radius and border thickness entries are hidden the
				    // same way for ActionSheetButton, NavigationButton and Badge, while Button
				    // shows them.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.ActionButton),
				            Name = Prototypes.Model.Views.Controls.Button.BorderColorProperty.Name,
				            IsBrowsable = false
				        });

				    // Corner radius is hidden for ActionButton, the same way as border colour. The
				    // IOS.Model.Button entries further down show the same property with a
				    // RoundingEditor in column 3.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.ActionButton),
				            Name = Prototypes.Model.Views.Controls.Button.CornerRadiusProperty.Name,
				            IsBrowsable = false
				        });

				    // With border colour, corner radius and thickness all hidden, background
				    // colour is the only Shape entry this method leaves visible for ActionButton.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.ActionButton),
				            Name = Prototypes.Model.Views.Controls.Button.BorderThicknessProperty.Name,
				            IsBrowsable = false
				        });

                    // The accessor casts with as, so an element that is not an ActionButton gives
                    // null, and reading ButtonType then throws NullReferenceException. It must
                    // only be handed ActionButton instances. ColumnSpan 10 makes row 2 far wider
                    // than any other ActionButton entry, which all end by column 3.
                    metadataService.AddPropertyMetadata(
                      new ElementAssignmentsEditableProperty(e => (e as IOS.Model.ActionButton).ButtonType)
                      {
                          DeclaringType = typeof(IOS.Model.ActionButton),
                          Definitions = IOS.Model.ActionButton.ElementList,
                          Name = IOS.Model.ActionButton.ButtonTypeProperty.Name,
                          IsBrowsable = true,
                          Position = new GridPosition() { Column = 0, Row = 2, ColumnSpan = 10 },
                          Category = TypeCategory,
                          Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickButtonToolip) { Definitions = IOS.Model.ActionButton.ElementList })
                      });

                    // The theme entry sets no Name. The theme entries are the only ones built from
                    // controlInitializingServices, which is otherwise only passed on to
                    // LoadIOS7Metadata. Each ThemeEditor made by the factory gets the shared
                    // three-entry themes list.
                    metadataService.AddPropertyMetadata(
                        new AppliedThemeEditableProperty(controlInitializingServices)
                        {
                            DeclaringType = typeof(IOS.Model.ActionButton),
                            IsBrowsable = true,
                            Category = ThemeCategory,
                            Editor = new EditorAttribute(() => new ThemeEditor { Themes = themes }, "ThemeEditorStyle")
                        });

                    // Gradient choices use an EditableComboBoxEditor with the
                    // ReadonlyComboBoxEditor style and no Position. The same pairing is used for
                    // every GradientType entry in this method, and for NavigationButton direction
                    // and DatePicker format.
                    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.ActionButton),
				            Name = IOS.Model.ActionButton.GradientTypeProperty.Name,
				            IsBrowsable = true,
				            Category = GradientCategory,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(), "ReadonlyComboBoxEditor")
				        });

				    // ActionButton hides IsEnabled. NavigationButton, SearchBar and Badge do the
				    // same, while Switch and Link show it as a check box.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.ActionButton),
				            Name = Control.IsEnabledProperty.Name,
				            IsBrowsable = false
				        });


					// ActionSheetButton repeats the ActionButton entries, except that it registers
					// no theme entry and no hidden IsEnabled entry.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(ActionSheetButton),
				            Name = Prototypes.Model.Views.Controls.Button.BackgroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
				        });

				    // This uses the same font size cell as ActionButton: columns 2 and 3 of row 0
				    // in the Text category. The lambda runs again for each editor it is asked for,
				    // so no EditableComboBoxEditor instance is shared between ActionButton and
				    // ActionSheetButton.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(ActionSheetButton),
				            Name = Prototypes.Model.Views.Controls.Text.FontSizeProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
				        });

				    // Foreground sits at row 1, column 1 of the Text category, just as it does for
				    // ActionButton, with the same colour editor type and style key.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(ActionSheetButton),
				            Name = Prototypes.Model.Views.Controls.Text.ForegroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 1, Row = 1 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl")
				        });

				    // This is the first of three hidden border entries for ActionSheetButton. The
				    // names still come from the shared Button control's dependency properties, so
				    // they match the ones hidden for ActionButton.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(ActionSheetButton),
				            Name = Prototypes.Model.Views.Controls.Button.BorderColorProperty.Name,
				            IsBrowsable = false
				        });

				    // Corner radius is hidden here. LoadIOS7Metadata does not hide it again for
				    // the IOS7 action sheet button, because this entry is keyed on the base
				    // ActionSheetButton type.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(ActionSheetButton),
				            Name = Prototypes.Model.Views.Controls.Button.CornerRadiusProperty.Name,
				            IsBrowsable = false
				        });

				    // Border thickness is hidden, which completes the set of border colour, corner
				    // radius and thickness, just as for ActionButton.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(ActionSheetButton),
				            Name = Prototypes.Model.Views.Controls.Button.BorderThicknessProperty.Name,
				            IsBrowsable = false
				        });

                    // The same cast rule applies as for ActionButton: an element that is not an
                    // ActionSheetButton makes the accessor throw.
                    metadataService.AddPropertyMetadata(
                      new ElementAssignmentsEditableProperty(e => (e as ActionSheetButton).ButtonType)
                      {
                          DeclaringType = typeof(ActionSheetButton),
                          Definitions = ActionSheetButton.ElementList,
                          Name = ActionSheetButton.ButtonTypeProperty.Name,
                          IsBrowsable = true,
                          Position = new GridPosition() { Column = 0, Row = 2, ColumnSpan = 10 },
                          Category = TypeCategory,
                          Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickButtonToolip) { Definitions = ActionSheetButton.ElementList })
                      });

				    // The base ActionSheetButton shows the gradient combo box. LoadIOS7Metadata
				    // later registers the same property name as hidden for the IOS7
				    // ActionSheetButton subclass, so only the base type keeps it visible.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(ActionSheetButton),
				            Name = ActionSheetButton.GradientTypeProperty.Name,
				            IsBrowsable = true,
				            Category = GradientCategory,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(), "ReadonlyComboBoxEditor")
				        });

                    // IconButton's type list sits on row 3, one row lower than the row 2 used by
                    // ActionButton, ActionSheetButton and Badge. Its as cast throws on anything
                    // that is not an IconButton.
                    metadataService.AddPropertyMetadata(
                        new ElementAssignmentsEditableProperty(e => (e as IconButton).ButtonType)
                        {
                            DeclaringType = typeof(IconButton),
                            Definitions = IconButton.ElementList,
                            Name = IconButton.ButtonTypeProperty.Name,
                            IsBrowsable = true,
                            Position = new GridPosition() { Column = 0, Row = 3, ColumnSpan = 10 },
                            Category = TypeCategory,
                            Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickButtonToolip) { Definitions = IconButton.ElementList })
                        });

					// ActivityIndicator shows only its fill colour, at column 0, row 0 of the
					// shape group.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.ActivityIndicator),
				            Name = IOS.Model.ActivityIndicator.FillProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "FillPropertyColorControl")
				        });

					// Button, unlike the other button types in this method, shows a full border
					// set. Background goes in column 0 of row 0 in the Shape category, and border
					// colour, thickness and rounding follow in columns 1 to 3.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.Button),
				            Name = Prototypes.Model.Views.Controls.Button.BackgroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
				        });

					// Border colour takes column 1 of row 0, between background in column 0 and
					// thickness in column 2. It uses the BorderPropertyColorControl style key,
					// which ContainerList also uses further down.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.Button),
				            Name = Prototypes.Model.Views.Controls.Button.BorderColorProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 1, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
				        });

					// Button fills row 0 of its shape group with background in column 0, border
					// colour in 1, thickness in 2 and rounding in 3. Thickness is top-aligned and
					// right-aligned within its cell.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.Button),
				            Name = Prototypes.Model.Views.Controls.Button.BorderThicknessProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Row = 0, Column = 2, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Right },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(() => new ThicknessEditor(), "ThicknessEditor"),
				            Caption = SR.Thickness,
				        });

					// Rounding sits in column 3, next to thickness in column 2; both are
					// top-aligned. Header and Toolbar reuse this exact position, caption and
					// editor.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.Button),
                            Name = Prototypes.Model.Views.Controls.Button.CornerRadiusProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Row = 0, Column = 3, VerticalAlignment = VerticalAlignment.Top },
				            Category = PropertyEditorCategories.Shape,
				            Caption = SR.Rounding,
				            Editor = new EditorAttribute(() => new RoundingEditor(), "RoundingEditor"),
				        });

					// Text alignment is placed at row 1, column 2 of the Text category with
					// TextAlignEditor given by type and no style key. Picker's Align entry further
					// down uses the same cell and editor.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.Button),
				            Name = IOS.Model.Button.TextAlignmentProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 1 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(typeof(TextAlignEditor))
				        });

				    // DateTime is listed as a dependency of this check box; the combined date
				    // entry below depends on the same property.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.DatePicker),
                            Name = IOS.Model.DatePicker.DisplayCurrentDateProperty.Name,
				            PropertyDependendcies = new[] { IOS.Model.DatePicker.DateTimeProperty.Name },
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 0 },
				            Category = BehaviorCategory,
				            Caption = SR.DisplayCurrentDate,
				            Editor = new EditorAttribute(() => new CheckBoxEditor(), "GenericCheckBoxEditor"),
				        });

				    // ShowPicker sits at row 1, under DisplayCurrentDate at row 0 in the same
				    // category. It names the CheckBoxEditor type, while DisplayCurrentDate uses a
				    // factory for CheckBoxEditor. Both use the GenericCheckBoxEditor style.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.DatePicker),
				            Name = IOS.Model.DatePicker.ShowPickerProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 1 },
				            Category = BehaviorCategory,
				            Caption = SR.ShowPicker,
				            Editor = new EditorAttribute(typeof(CheckBoxEditor), "GenericCheckBoxEditor"),
				        });

				    // Format has no Position and sits alone in FormatCategory. That category's
				    // index is PropertyEditorCategories.Text.Index + 1, and DateAndTimeCategory's
				    // is Text.Index + 2. The combined date entry below lists this property as a
				    // dependency, so a change to Format concerns that entry as well.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.DatePicker),
				            Name = IOS.Model.DatePicker.FormatProperty.Name,
				            IsBrowsable = true,
				            Category = FormatCategory,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(), "ReadonlyComboBoxEditor"),
				        });

				    // The DatePicker font style uses EditFontStyleWOUnderlineControl, as the
				    // Switch and SegmentedToggle font style entries do.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.DatePicker),
				            Name = Prototypes.Model.Views.Controls.Text.FontStyleProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 1 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(typeof(EditFontStyleWOUnderlineControl))
				        });

				    // Name is a fixed string rather than a dependency property's Name, so renaming
				    // a property elsewhere will not update it. This one entry lists both DateTime
				    // and Format as dependencies. ColumnSpan 2 covers columns 0 and 1 of row 0.
				    metadataService.AddPropertyMetadata(
				        new OptionalDateTimeEditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.DatePicker),
				            Name = "DatePickerEditableProperty",
				            PropertyDependendcies = new[] { IOS.Model.DatePicker.DateTimeProperty.Name, IOS.Model.DatePicker.FormatProperty.Name },
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 0, ColumnSpan = 2 },
				            Category = DateAndTimeCategory,
				            Editor = new EditorAttribute(typeof(OptionalDateTimeEditor)),
				        });

				    // NavigationButton picks its direction from the combo box with the read-only
				    // style. Its border and corner properties are hidden, as for ActionButton.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.NavigationButton),
				            Name = IOS.Model.NavigationButton.DirectionProperty.Name,
				            IsBrowsable = true,
				            Category = DirectionCategory,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(), "ReadonlyComboBoxEditor")
				        });

				    // NavigationButton uses the same two-column font size cell and
				    // FontSizeEditorUpTo20 style as ActionButton and ActionSheetButton. No
				    // foreground or background colour entry is registered for it in this method.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.NavigationButton),
                            Name = Prototypes.Model.Views.Controls.Text.FontSizeProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
				        });

				    // The three border entries are hidden for NavigationButton in the order
				    // thickness, corner radius, border colour. The order differs from
				    // ActionButton's, but the same three names are hidden.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.NavigationButton),
				            Name = Prototypes.Model.Views.Controls.Button.BorderThicknessProperty.Name,
				            IsBrowsable = false,
				        });

				    // Corner radius is hidden here. The IOS7 NavigationButton later also hides the
				    // gradient type and Button background, which this base entry set leaves
				    // visible.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.NavigationButton),
				            Name = Prototypes.Model.Views.Controls.Button.CornerRadiusProperty.Name,
				            IsBrowsable = false,
				        });

				    // Border colour is the last of the three hidden border properties for
				    // NavigationButton.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.NavigationButton),
				            Name = Prototypes.Model.Views.Controls.Button.BorderColorProperty.Name,
				            IsBrowsable = false,
				        });

					// NavigationButton's theme editor gets the shared three-entry themes list, not
					// themesAndBrightBlue, so BrightBlue is not offered here.
					metadataService.AddPropertyMetadata(
                        new AppliedThemeEditableProperty(controlInitializingServices)
                        {
                            DeclaringType = typeof(IOS.Model.NavigationButton),
                            IsBrowsable = true,
                            Category = ThemeCategory,
                            Editor = new EditorAttribute(() => new ThemeEditor { Themes = themes }, "ThemeEditorStyle")
                        });

				    // This is the gradient combo box for the base NavigationButton.
				    // LoadIOS7Metadata registers the same name as hidden for the IOS7 subclass.
				    metadataService.AddPropertyMetadata(
						new EditableProperty
						{
							DeclaringType = typeof(IOS.Model.NavigationButton),
							Name = IOS.Model.NavigationButton.GradientTypeProperty.Name,
							IsBrowsable = true,
							Category = GradientCategory,
							Editor = new EditorAttribute(() => new EditableComboBoxEditor(), "ReadonlyComboBoxEditor")
						});

				    // IsEnabled is hidden for NavigationButton, as it is for ActionButton, so in
				    // this method only Switch and Link show it.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.NavigationButton),
				            Name = Control.IsEnabledProperty.Name,
				            IsBrowsable = false
				        });

				    // ProgressView shows the progress and track colours. It hides the ProgressBar
				    // foreground, background and IsIndeterminate properties.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.ProgressView),
				            Name = IOS.Model.ProgressView.ProgressColorProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 1, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "ProgressBackgroundPropertyColorControl")
				        });

				    // TrackColor takes the same cell, column 1 of row 0 in the Shape category, as
				    // ProgressColor above. It differs only in the name and in the
				    // TrackBackgroundPropertyColorControl style key.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.ProgressView),
				            Name = IOS.Model.ProgressView.TrackColorProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 1, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "TrackBackgroundPropertyColorControl")
				        });

				    // ProgressBar's own Foreground is hidden for ProgressView, which leaves
				    // ProgressColor and TrackColor as its visible colour entries.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.ProgressView),
				            Name = Prototypes.Model.Views.Controls.ProgressBar.ForegroundProperty.Name,
				            IsBrowsable = false
				        });

				    // The inherited ProgressBar Background is hidden as well.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.ProgressView),
				            Name = Prototypes.Model.Views.Controls.ProgressBar.BackgroundProperty.Name,
				            IsBrowsable = false
				        });

				    // IsIndeterminate is hidden, so ProgressView offers no toggle for that
				    // ProgressBar property.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.ProgressView),
				            Name = Prototypes.Model.Views.Controls.ProgressBar.IsIndeterminateProperty.Name,
				            IsBrowsable = false
				        });

					// Unlike the other theme entries, ProgressView gets themesAndBrightBlue, so
					// its editor offers a fourth choice, BrightBlue.
					metadataService.AddPropertyMetadata(
                        new AppliedThemeEditableProperty(controlInitializingServices)
                        {
                            DeclaringType = typeof(IOS.Model.ProgressView),
                            IsBrowsable = true,
                            Category = ThemeCategory,
                            Editor = new EditorAttribute(() => new ThemeEditor { Themes = themesAndBrightBlue }, "ThemeEditorStyle")
                        });

				    // This uses column 2 with no ColumnSpan, unlike the two-column font size
				    // entries on the button types. TextField, PasswordField and TextArea use the
				    // same placement and style.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(SearchBar),
				            Name = Prototypes.Model.Views.Controls.Text.FontSizeProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
				        });

				    // SearchBar hides IsEnabled, as ActionButton, NavigationButton and Badge do.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(SearchBar),
				            Name = Control.IsEnabledProperty.Name,
				            IsBrowsable = false
				        });

				    // The Align name comes from the shared TextBox control. SearchBar and TextArea
				    // hide it, while TextField and PasswordField get no hiding entry for it here.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(SearchBar),
				            Name = Prototypes.Model.Views.Controls.TextBox.AlignProperty.Name,
				            IsBrowsable = false
				        });

				    // TextField repeats SearchBar's font size entry: column 2, row 0, no span, and
				    // the FontSizeEditorUpTo20 style key.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(TextField),
				            Name = Prototypes.Model.Views.Controls.Text.FontSizeProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
				        });

				    // PasswordField uses the same font size cell and editor as TextField.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(PasswordField),
				            Name = Prototypes.Model.Views.Controls.Text.FontSizeProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
				        });

				    // TextArea's font size matches the other text inputs; its Align is hidden in
				    // the next entry.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(TextArea),
				            Name = Prototypes.Model.Views.Controls.Text.FontSizeProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
				        });

				    // TextArea hides TextBox's Align just as SearchBar does.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(TextArea),
				            Name = Prototypes.Model.Views.Controls.TextBox.AlignProperty.Name,
				            IsBrowsable = false
				        });

				    // Slider shows the decrease, thumb and increase colours. The shared track
				    // background is hidden below.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.Slider),
				            Name = IOS.Model.Slider.DecreaseBackgroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 1, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "LeftTrackBackgroundPropertyColorControl")
				        });

				    // The thumb colour name comes from the shared Slider control, while the
				    // decrease and increase names come from IOS.Model.Slider. All three take
				    // column 1 of row 0 in the Shape category.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.Slider),
				            Name = Prototypes.Model.Views.Controls.Slider.ThumbBackgroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 1, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "ThumbBackgroundPropertyColorControl")
				        });

				    // The increase colour uses the RightTrackBackgroundPropertyColorControl style,
				    // paired with the LeftTrack style on the decrease entry.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.Slider),
				            Name = IOS.Model.Slider.IncreaseBackgroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 1, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "RightTrackBackgroundPropertyColorControl")
				        });

				    // The shared Slider TrackBackground is hidden, which leaves the decrease,
				    // thumb and increase colours as the slider's visible Shape entries.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.Slider),
				            Name = Prototypes.Model.Views.Controls.Slider.TrackBackgroundProperty.Name,
				            IsBrowsable = false
				        });

					// The Switch font family spans columns 0 and 1, so font size starts at column
					// 2 with its own span of 2, covering columns 2 and 3.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.Switch),
				            Name = IOS.Model.Switch.FontFamilyProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 0, ColumnSpan = 2 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(typeof(FontEditor))
				        });

					// Font size starts at column 2 because the font family before it covers
					// columns 0 and 1. Its own span of 2 covers columns 2 and 3.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.Switch),
				            Name = IOS.Model.Switch.FontSizeProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
				        });

					// Font style moves to row 1, column 0, below the font family, with the editor
					// that has no underline choice. LoadIOS7Metadata hides this and the two font
					// entries above for the IOS7 Switch.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.Switch),
				            Name = IOS.Model.Switch.FontStyleProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 1 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(typeof(EditFontStyleWOUnderlineControl))
				        });

					// OnForeground and OffForeground both use column 0 and row 0, but in different
					// categories, OnCategory and OffCategory.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.Switch),
				            Name = IOS.Model.Switch.OnForegroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 0 },
				            Category = OnCategory,
				            Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl")
				        });

					// OnBackground sits beside OnForeground in column 1 of OnCategory and uses the
					// BackgroundPropertyColorControl style key. OnCategory's index is int.MaxValue
					// - 2, the same value GradientCategory uses.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.Switch),
				            Name = IOS.Model.Switch.OnBackgroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 1, Row = 0 },
				            Category = OnCategory,
				            Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
				        });

					// OffForeground takes column 0 of OffCategory, whose index is int.MaxValue -
					// 1, one above OnCategory's. No off-state background entry is registered in
					// this method.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.Switch),
				            Name = IOS.Model.Switch.OffForegroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 0 },
				            Category = OffCategory,
				            Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl")
				        });

					// IsEnabled is shown as a check box captioned SR.DisableThis with the
					// IsEnabledCheckBoxEditor style, and no Category is set. Link below uses the
					// same position, caption and editor.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.Switch),
				            Name = Prototypes.Model.Views.Control.IsEnabledProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition {Column = 2, Row = 0, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch},
				            Caption = SR.DisableThis,
				            Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor"),
				        });

					// Link shows IsEnabled the same way Switch does: column 2, row 0, top-aligned
					// and stretched horizontally, with no Category and the IsEnabledCheckBoxEditor
					// style.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(Link),
				            Name = Prototypes.Model.Views.Control.IsEnabledProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch },
				            Caption = SR.DisableThis,
				            Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor"),
				        });

				    // Columns do not follow call order. Background is registered first but placed
				    // in column 2, border colour in column 1 and thickness in column 3.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(ContainerList),
				            Name = ContainerList.BackgroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
				        });

				    // Border colour takes column 1, to the left of the background in column 2, and
				    // uses the same BorderPropertyColorControl style key as Button.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(ContainerList),
				            Name = ContainerList.BorderColorProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 1, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl"),
				        });

				    // Thickness here is a combo box with the SingleBorderThicknessSizeEditor style
				    // and the SR.ChangeThicknessTooltip text. Button's thickness uses a
				    // ThicknessEditor instead.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(ContainerList),
				            Name = ContainerList.BorderThicknessProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 3, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeThicknessTooltip), "SingleBorderThicknessSizeEditor")
				        });

				    // Only the button colour is shown for PageControlButtons. The four text
				    // properties registered after it are all hidden.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(PageControlButtons),
				            Name = PageControlButtons.ButtonsColorProperty.Name,
				            IsBrowsable = true,
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl"),
				        });

				    // The font family name comes from the shared Text control. This and the next
				    // three entries hide family, size, style and foreground for
				    // PageControlButtons.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(PageControlButtons),
				            Name = Prototypes.Model.Views.Controls.Text.FontFamilyProperty.Name,
				            IsBrowsable = false
				        });

				    // Font size is hidden for PageControlButtons.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(PageControlButtons),
				            Name = Prototypes.Model.Views.Controls.Text.FontSizeProperty.Name,
				            IsBrowsable = false
				        });

				    // Font style is hidden for PageControlButtons.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(PageControlButtons),
				            Name = Prototypes.Model.Views.Controls.Text.FontStyleProperty.Name,
				            IsBrowsable = false
				        });

				    // Foreground is the last of the four hidden text properties.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
                        {
                            DeclaringType = typeof(PageControlButtons),
                            Name = Prototypes.Model.Views.Controls.Text.ForegroundProperty.Name,
				            IsBrowsable = false
				        });

                    // SegmentedToggle's selected background takes column 0 of row 0 in the Shape
                    // category, and its plain background takes column 1. Both names come from
                    // IOS.Model.SegmentedToggle.
                    metadataService.AddPropertyMetadata(
                        new EditableProperty
                        {
                            DeclaringType = typeof(SegmentedToggle),
                            Name = IOS.Model.SegmentedToggle.SelectedBackgroundProperty.Name,
                            IsBrowsable = true,
                            Position = new GridPosition { Column = 0, Row = 0 },
                            Category = PropertyEditorCategories.Shape,
                            Editor = new EditorAttribute(typeof(ColorEditor), "SelectedBackgroundPropertyColorControl")
                        });

                    // The plain background sits at column 1 of row 0, next to the selected
                    // background.
                    metadataService.AddPropertyMetadata(
                        new EditableProperty
                        {
                            DeclaringType = typeof(SegmentedToggle),
                            Name = IOS.Model.SegmentedToggle.BackgroundProperty.Name,
                            IsBrowsable = true,
                            Position = new GridPosition { Column = 1, Row = 0 },
                            Category = PropertyEditorCategories.Shape,
                            Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
                        });

                    // Static fields of a generic type belong to each closed type, so these type
                    // arguments decide which closed type's FontFamilyProperty supplies the name.
                    // ColumnSpan 3 covers columns 0 to 2, leaving font size to start at column 3.
                    metadataService.AddPropertyMetadata(
                        new EditableProperty
                        {
                            DeclaringType = typeof(SegmentedToggle),
                            Name = Prototypes.Model.Views.Controls.TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>.FontFamilyProperty.Name,
                            IsBrowsable = true,
                            Position = new GridPosition { Column = 0, Row = 0, ColumnSpan = 3 },
                            Category = PropertyEditorCategories.Text,
                            Editor = new EditorAttribute(typeof(FontEditor))
                        });

                    // This starts at column 3 because the font family above spans columns 0 to 2.
                    // With a span of 2 it covers columns 3 and 4.
                    metadataService.AddPropertyMetadata(
                        new EditableProperty
                        {
                            DeclaringType = typeof(SegmentedToggle),
                            Name = Prototypes.Model.Views.Controls.TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>.FontSizeProperty.Name,
                            IsBrowsable = true,
                            Position = new GridPosition { Column = 3, Row = 0, ColumnSpan = 2 },
                            Category = PropertyEditorCategories.Text,
                            Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
                        });

                    // The selected foreground is read from IOS.Model.SegmentedToggle.
                    // LoadIOS7Metadata registers the same name as hidden for the IOS7
                    // SegmentedToggle.
                    metadataService.AddPropertyMetadata(
                        new EditableProperty
                        {
                            DeclaringType = typeof(SegmentedToggle),
                            Name = IOS.Model.SegmentedToggle.SelectedForegroundProperty.Name,
                            IsBrowsable = true,
                            Position = new GridPosition { Column = 0, Row = 1 },
                            Category = PropertyEditorCategories.Text,
                            Editor = new EditorAttribute(typeof(ColorEditor), "SelectedForegroundPropertyColorControl")
                        });

                    // The Foreground name comes from TextItemsControl closed over ButtonBarItem
                    // and ButtonBarItemEventArgs, the same closed type that the IOS7 hiding entry
                    // uses for this property.
                    metadataService.AddPropertyMetadata(
                        new EditableProperty
                        {
                            DeclaringType = typeof(SegmentedToggle),
                            Name = Prototypes.Model.Views.Controls.TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>.ForegroundProperty.Name,
                            IsBrowsable = true,
                            Position = new GridPosition { Column = 1, Row = 1 },
                            Category = PropertyEditorCategories.Text,
                            Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl")
                        });

                    // Font style sits at column 2 of row 1. The IOS7 SegmentedToggle keeps it
                    // visible, but at column 0 of row 1 with the same no-underline editor.
                    metadataService.AddPropertyMetadata(
                        new EditableProperty
                        {
                            DeclaringType = typeof(SegmentedToggle),
                            Name = Prototypes.Model.Views.Controls.TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>.FontStyleProperty.Name,
                            IsBrowsable = true,
                            Position = new GridPosition { Column = 2, Row = 1 },
                            Category = PropertyEditorCategories.Text,
                            Editor = new EditorAttribute(typeof(EditFontStyleWOUnderlineControl))
                        });

                    // ContentType is set at column 1, row 0 of its own category, with its caption
                    // given explicitly by SR.ContentType.
                    metadataService.AddPropertyMetadata(
                        new EditableProperty()
                        {
                            DeclaringType = typeof(SegmentedToggle),
                            Name = IOS.Model.SegmentedToggle.ContentTypeProperty.Name,
                            IsBrowsable = true,
                            Position = new GridPosition { Column = 1, Row = 0 },
                            Category = ContentTypeCategory,
                            Editor = new EditorAttribute(() => new RadioButtonEditor
                            {
                                RadioButtonStyle = (Style)Application.Current.Resources["SegmentedControlsContentTypeEditorRadioButton"],
                                Values = new Collection<object> { SegmentedToggleContentType.Icon, SegmentedToggleContentType.Text }
                            }, "ProgressTypeEditor"),
                            Caption = SR.ContentType,
                        });

                    // Item bounds are hidden with a BoundsEditableProperty built with "Bounds" and
                    // named after Panel.BoundsExtensionProperty. PickerItem gets the same entry
                    // below.
                    metadataService.AddPropertyMetadata(
                        new BoundsEditableProperty("Bounds")
                        {
                            DeclaringType = typeof(SegmentedToggleItem),
                            Name = Panel.BoundsExtensionProperty.Name,
                            IsBrowsable = false
                        });


				    // SegmentedControlButtons gets the gradient combo box and, next, the
				    // three-entry theme editor, but no colour entries of its own in this method.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(SegmentedControlButtons),
				            Name = SegmentedToggle.GradientTypeProperty.Name,
				            IsBrowsable = true,
				            Category = GradientCategory,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(), "ReadonlyComboBoxEditor")
				        });

					// SegmentedControlButtons gets the three-entry themes list captured by this
					// factory, the same list used by ActionButton, NavigationButton, Header and
					// Toolbar.
					metadataService.AddPropertyMetadata(
                        new AppliedThemeEditableProperty(controlInitializingServices)
                        {
                            DeclaringType = typeof(SegmentedControlButtons),
                            IsBrowsable = true,
                            Category = ThemeCategory,
                            Editor = new EditorAttribute(() => new ThemeEditor { Themes = themes }, "ThemeEditorStyle")
                        });

				    // Header and Toolbar register the same four entries: background colour, the
				    // three-entry theme, the gradient combo box, and rounding at row 0, column 3.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(Header),
				            Name = Header.BackgroundProperty.Name,
				            IsBrowsable = true,
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
				        });

					// Header's theme editor uses the three-entry list. LoadIOS7Metadata hides the
					// applied theme entry for the IOS7 Header.
					metadataService.AddPropertyMetadata(
                        new AppliedThemeEditableProperty(controlInitializingServices)
                        {
                            DeclaringType = typeof(Header),
                            IsBrowsable = true,
                            Category = ThemeCategory,
                            Editor = new EditorAttribute(() => new ThemeEditor { Themes = themes }, "ThemeEditorStyle")
                        });

				    // Header's gradient combo box has no Position. The IOS7 Header hides this name
				    // again for its own type.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(Header),
				            Name = Header.GradientTypeProperty.Name,
				            IsBrowsable = true,
				            Category = GradientCategory,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(), "ReadonlyComboBoxEditor")
				        });

				    // Rounding takes column 3 of row 0 in the Shape category, top-aligned, the
				    // same cell Button uses. The Header background entry above has no Position.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(Header),
				            Name = Header.CornerRadiusProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Row = 0, Column = 3, VerticalAlignment = VerticalAlignment.Top },
				            Category = PropertyEditorCategories.Shape,
				            Caption = SR.Rounding,
				            Editor = new EditorAttribute(() => new RoundingEditor(), "RoundingEditor"),
				        });

					// Toolbar's background has no Position, as with Header. The next three entries
					// repeat Header's theme, gradient and rounding.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(Toolbar),
				            Name = Toolbar.BackgroundProperty.Name,
				            IsBrowsable = true,
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
				        });

					// Toolbar's theme uses the three-entry list. LoadIOS7Metadata hides the
					// applied theme for the IOS7 Toolbar.
					metadataService.AddPropertyMetadata(
                        new AppliedThemeEditableProperty(controlInitializingServices)
                        {
                            DeclaringType = typeof(Toolbar),
                            IsBrowsable = true,
                            Category = ThemeCategory,
                            Editor = new EditorAttribute(() => new ThemeEditor { Themes = themes }, "ThemeEditorStyle")
                        });

				    // The gradient combo box is registered for the base Toolbar only. The IOS7
				    // Toolbar hides this name.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(Toolbar),
				            Name = Toolbar.GradientTypeProperty.Name,
				            IsBrowsable = true,
				            Category = GradientCategory,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(), "ReadonlyComboBoxEditor")
				        });

					// Rounding uses column 3, top-aligned, with the RoundingEditor factory. The
					// IOS7 Toolbar hides CornerRadius for its own type.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(Toolbar),
				            Name = Toolbar.CornerRadiusProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Row = 0, Column = 3, VerticalAlignment = VerticalAlignment.Top },
				            Category = PropertyEditorCategories.Shape,
				            Caption = SR.Rounding,
				            Editor = new EditorAttribute(() => new RoundingEditor(), "RoundingEditor"),
				        });

					// Picker's ShowPicker has no Position, unlike DatePicker's, which sits at
					// column 0, row 1.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(Picker),
                            Name = Picker.ShowPickerProperty.Name,
				            IsBrowsable = true,
				            Category = BehaviorCategory,
				            Caption = SR.ShowPicker,
				            Editor = new EditorAttribute(typeof(CheckBoxEditor), "GenericCheckBoxEditor"),
				        });

					// The name comes from TextItemsControl closed over PickerItem and
					// ItemEventArgs. Other type arguments would select a different closed type's
					// static field.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(Picker),
				            Name = Prototypes.Model.Views.Controls.TextItemsControl<PickerItem, Prototypes.Model.Views.Controls.ItemEventArgs>.FontSizeProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20"),
				        });

					// Picker's Align takes column 2 of row 1 in the Text category with
					// TextAlignEditor, the same cell Button uses for TextAlignment.
					metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(Picker),
				            Name = Picker.AlignProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 1 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(typeof(TextAlignEditor)),
				        });

				    // The namespace-qualified name is needed because, inside this class, the bare
				    // name ToolboxMetadataHelper binds to this class itself. Without the qualifier
				    // the call would look for AddTextProperties here instead of in the toolbars
				    // helper.
				    Documents.Views.ToolBars.ToolboxMetadataHelper.AddTextProperties(metadataService, typeof(Picker), false);

				    // PickerItem's opacity is hidden; the bounds and tooltip entries that follow
				    // are hidden too.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(PickerItem),
				            Name = Control.OpacityProperty.Name,
				            IsBrowsable = false
				        });

				    // This is the same hidden bounds entry as for SegmentedToggleItem. Together
				    // with opacity above and tooltip below, PickerItem shows none of these three
				    // properties.
				    metadataService.AddPropertyMetadata(
				        new BoundsEditableProperty("Bounds")
				        {
				            DeclaringType = typeof(PickerItem),
                            Name = Panel.BoundsExtensionProperty.Name,
				            IsBrowsable = false
				        });

				    // Tooltip is the last of the three hidden PickerItem properties; no visible
				    // entry is registered for PickerItem in this method.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(PickerItem),
				            Name = Control.TooltipProperty.Name,
				            IsBrowsable = false
				        });

				    // Badge hides border colour, thickness and corner radius in that order, with
				    // names taken from the shared Button control.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.Badge),
				            Name = Prototypes.Model.Views.Controls.Button.BorderColorProperty.Name,
				            IsBrowsable = false,
				        });

				    // Border thickness is hidden for Badge.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.Badge),
				            Name = Prototypes.Model.Views.Controls.Button.BorderThicknessProperty.Name,
				            IsBrowsable = false,
				        });

				    // Corner radius is hidden for Badge.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.Badge),
				            Name = Prototypes.Model.Views.Controls.Button.CornerRadiusProperty.Name,
				            IsBrowsable = false,
				        });

				    // Badge's font size uses the two-column cell, columns 2 and 3 of row 0, with
				    // the FontSizeEditorUpTo20 style key.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.Badge),
				            Name = Prototypes.Model.Views.Controls.Text.FontSizeProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
				        });

				    // Badge reads Type, not ButtonType. The as cast throws NullReferenceException
				    // for any element that is not a Badge.
				    metadataService.AddPropertyMetadata(
                        new ElementAssignmentsEditableProperty(e => (e as IOS.Model.Badge).Type)
				        {
				            DeclaringType = typeof(IOS.Model.Badge),
				            Definitions = IOS.Model.Badge.ElementList,
				            Name = IOS.Model.Badge.TypeProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 2, ColumnSpan = 10 },
                            Category = TypeCategory,
                            Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickButtonToolip) { Definitions = IOS.Model.Badge.ElementList })
				        });

				    // IsEnabled is hidden for Badge, the fourth type in this method to hide it.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.Badge),
				            Name = Control.IsEnabledProperty.Name,
				            IsBrowsable = false,
				        });

				    // TabBar hides the Tabs strip placement, tab background and border properties.
				    // It shows its own background, strip, icon and selected-text colours.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.TabBar),
				            Name = Prototypes.Model.Views.Controls.Tabs.TabStripPlacementProperty.Name,
				            IsBrowsable = false
				        });

				    // The tab background name comes from the shared Tabs control and is hidden for
				    // TabBar.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.TabBar),
				            Name = Prototypes.Model.Views.Controls.Tabs.TabBackgroundProperty.Name,
				            IsBrowsable = false
				        });

				    // Tabs border colour is hidden for TabBar.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.TabBar),
				            Name = Prototypes.Model.Views.Controls.Tabs.BorderColorProperty.Name,
				            IsBrowsable = false
				        });

				    // Tabs border thickness is hidden for TabBar.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.TabBar),
				            Name = Prototypes.Model.Views.Controls.Tabs.BorderThicknessProperty.Name,
				            IsBrowsable = false
				        });

				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.TabBar),
				            Name = Prototypes.Model.Views.Controls.Tabs.BackgroundProperty.Name,
				            IsBrowsable = false
				        });

				    // This entry shows Tabs.Background for TabBar at column 0 of row 0 in the
				    // Shape category, with the ContainerBackgroundPropertyColorControl style key.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.TabBar),
				            Name = Prototypes.Model.Views.Controls.Tabs.BackgroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 0, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "ContainerBackgroundPropertyColorControl"),
				        });

				    // StripBackground comes from IOS.Model.TabBar and takes column 1 of row 0,
				    // next to the background in column 0.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.TabBar),
				            Name = IOS.Model.TabBar.StripBackgroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 1, Row = 0 },
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "StripBackgroundPropertyColorControl"),
				        });

				    // The selected icon fill goes to column 1 of IconCategory. That category's
				    // index is PropertyEditorCategories.Shape.Index + 1, the same value
				    // ContentTypeCategory uses.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.TabBar),
				            Name = IOS.Model.TabBar.SelectedIconFillProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 1, Row = 0 },
				            Category = IconCategory,
				            Editor = new EditorAttribute(typeof(ColorEditor), "SelectedIconFillColorPropertyControl")
				        });

				    // The unselected icon fill takes column 2 of IconCategory, to the right of the
				    // selected fill in column 1.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.TabBar),
				            Name = IOS.Model.TabBar.IconFillProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0 },
				            Category = IconCategory,
				            Editor = new EditorAttribute(typeof(ColorEditor), "IconFillColorPropertyControl")
				        });

				    // The selected text colour takes row 1, column 1 of the Text category, below
				    // the font size that covers columns 2 and 3 of row 0.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.TabBar),
				            Name = IOS.Model.TabBar.SelectedForegroundProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 1, Row = 1 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(typeof(ColorEditor), "SelectedForegroundPropertyColorControl"),
				        });

				    // TabBar's gradient is shown here. LoadIOS7Metadata hides the same name for
				    // the IOS7 TabBar.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.TabBar),
				            Name = IOS.Model.TabBar.GradientTypeProperty.Name,
				            IsBrowsable = true,
				            Category = GradientCategory,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(), "ReadonlyComboBoxEditor")
				        });

				    // The tab bar's font size uses the FontSizeEditorUpTo14 style. Every other
				    // font size entry in this method uses FontSizeEditorUpTo20. The name comes
				    // from TextItemsControl closed over TabItem and TabItemEventArgs.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty
				        {
				            DeclaringType = typeof(IOS.Model.TabBar),
				            Name = Prototypes.Model.Views.Controls.TextItemsControl<Prototypes.Model.Views.Controls.TabItem, Prototypes.Model.Views.Controls.TabItemEventArgs>.FontSizeProperty.Name,
				            IsBrowsable = true,
				            Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
				            Category = PropertyEditorCategories.Text,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo14"),
				        });

				    // Popover shows only a background colour and a gradient type; it gets no theme
				    // entry.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof (IOS.Model.Popover),
				            Name = IOS.Model.Popover.BackgroundProperty.Name,
				            IsBrowsable = true,
				            Category = PropertyEditorCategories.Shape,
				            Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
				        });

				    // Popover's gradient combo box is hidden again for the IOS7 Popover by
				    // LoadIOS7Metadata.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(IOS.Model.Popover),
				            Name = IOS.Model.Popover.GradientTypeProperty.Name,
				            IsBrowsable = true,
				            Category = GradientCategory,
				            Editor = new EditorAttribute(() => new EditableComboBoxEditor(), "ReadonlyComboBoxEditor")
				        });

				    // Direction is hidden the same way on ContentList, Settings and
				    // AdvancedSettings.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(ContentList),
				            Name = Prototypes.Model.Views.Controls.List.DirectionProperty.Name,
				            IsBrowsable = false
				        });

				    // Settings hides the shared List Direction, just as ContentList does above.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(Settings),
				            Name = Prototypes.Model.Views.Controls.List.DirectionProperty.Name,
				            IsBrowsable = false
				        });

				    // AdvancedSettings completes the three list types that hide Direction.
				    // LoadIOS7Metadata repeats all three for the IOS7 subclasses.
				    metadataService.AddPropertyMetadata(
				        new EditableProperty()
				        {
				            DeclaringType = typeof(AdvancedSettings),
				            Name = Prototypes.Model.Views.Controls.List.DirectionProperty.Name,
				            IsBrowsable = false
				        });

		            // Here the bare name refers to this partial class. It runs last, after every
		            // registration above, and gets the same services instance. Anything it adds
		            // for a property already registered here is added after these entries.
		            ToolboxMetadataHelper.LoadIOS7Metadata(metadataService, controlInitializingServices);
				}
    }
}
