/*
 * Registers property-editor metadata for the iOS prototype controls with a MetadataService. Each
 * AddPropertyMetadata call pairs a control type with a property name and marks the entry browsable
 * or not; browsable entries also get a category, a grid cell and an editor. The category fields at
 * the top are built during type initialization in textual order, and three of them take their
 * values from the shared toolbar helper. LoadMetadata first builds the theme lists and editor
 * factories that many entries share, then registers the base iOS controls, and finally calls
 * LoadIOS7Metadata, which adds entries for the IOS7 model types, most of them not browsable.
 * Editors are given either as a type or as a factory lambda; the lambdas construct nothing during
 * registration itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Prototypes.Controls.Design.Commons.Editors;
using Infragistics.Prototypes.Documents.Views.Editors;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Prototypes.IOS.Design.EditableProperties;
using Infragistics.Prototypes.IOS.Design.Editors;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using Button = Infragistics.Prototypes.Model.Views.Controls.Button;
using Slider = Infragistics.Prototypes.IOS.Model.Slider;
using IOS7Model = Infragistics.Prototypes.IOS.Model.IOS7;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    /// <summary>
    /// Holds the category values used to group the iOS properties and the two registration methods.
    /// It has no instance state, so everything it produces goes into the MetadataService passed to
    /// LoadMetadata. Calling LoadMetadata again repeats every AddPropertyMetadata call with new
    /// objects.
    /// </summary>
    public static class ToolboxMetadataHelper
    {
#pragma warning disable 0169
        #region public members

        /// <summary>
        /// Shape, Text and Behavior are not new categories here. They take their values from the
        /// shared toolbar helper's fields of the same names, so iOS entries registered with them
        /// use the same category values as that helper. Reading those fields runs that helper's
        /// static initialization first.
        /// </summary>
        public static readonly EditablePropertyCategory ShapeCategory =
            Documents.Views.ToolBars.ToolboxMetadataHelper.ShapeCategory;
        public static readonly EditablePropertyCategory TextCategory =
            Documents.Views.ToolBars.ToolboxMetadataHelper.TextCategory;
        public static readonly EditablePropertyCategory BehaviorCategory = 
            Documents.Views.ToolBars.ToolboxMetadataHelper.BehaviorCategory;

        /// <summary>
        /// Theme, Gradient, Type, On and Off count down from int.MaxValue instead of building on a
        /// shared category. Type is int.MaxValue - 3, Theme int.MaxValue - 2, Gradient and On both
        /// int.MaxValue - 1, and Off is int.MaxValue itself. Adding 1 to Off's index in an
        /// unchecked context would wrap to int.MinValue.
        /// </summary>
        public static readonly EditablePropertyCategory ThemeCategory = new EditablePropertyCategory
        { Name = SR.Theme, Index = int.MaxValue - 2 };

        /// <summary>
        /// Shares int.MaxValue - 1 with OnCategory. It is the category of every GradientType entry
        /// in LoadMetadata, and each of those uses the one shared gradient editor factory.
        /// </summary>
        public static readonly EditablePropertyCategory GradientCategory = new EditablePropertyCategory
        { Name = SR.Gradient, Index = int.MaxValue - 1 };

        /// <summary>
        /// Icon and ContentType both get ShapeCategory.Index + 1, so they carry the same index: if
        /// the shared Shape index were 2, both would be 3. Static field initializers run in textual
        /// order, so these must stay below ShapeCategory. If one were moved above it, the read of
        /// ShapeCategory.Index would happen before that field is assigned.
        /// </summary>
        public static readonly EditablePropertyCategory IconCategory = new EditablePropertyCategory
                                                                       {
                                                                           Name = SR.Icon,
                                                                           Index = ShapeCategory.Index + 1
                                                                       };

        /// <summary>
        /// Has the same index as IconCategory and differs from it only by its SR.ContentType name.
        /// In this file SegmentedToggle's content-type entry uses this category, and TabBar's two
        /// icon fills use IconCategory.
        /// </summary>
        public static readonly EditablePropertyCategory ContentTypeCategory = new EditablePropertyCategory
                                                                              {
                                                                                  Name = SR.ContentType,
                                                                                  Index = ShapeCategory.Index + 1
                                                                              };

        /// <summary>
        /// Groups the element-type pickers of ActionButton, ActionSheetButton, IconButton and
        /// Badge, and of the IOS7 ActionSheetButton, Badge and IconButton. At int.MaxValue - 3 it
        /// is the lowest of the indexes counted down from int.MaxValue.
        /// </summary>
        public static readonly EditablePropertyCategory TypeCategory = new EditablePropertyCategory
                                                                       {
                                                                           Name = SR.Type,
                                                                           Index = int.MaxValue - 3
                                                                       };

        /// <summary>
        /// Direction and Format both get TextCategory.Index + 1 and so share an index. Direction is
        /// used by NavigationButton and Format by DatePicker. Like the others, it depends on
        /// TextCategory being initialized above it.
        /// </summary>
        public static readonly EditablePropertyCategory DirectionCategory = new EditablePropertyCategory
                                                                            {
                                                                                Name = SR.Direction,
                                                                                Index = TextCategory.Index + 1
                                                                            };

        /// <summary>
        /// The Switch's off-state colors go here. At int.MaxValue it has the highest index of every
        /// category in this class.
        /// </summary>
        public static readonly EditablePropertyCategory OffCategory = new EditablePropertyCategory
                                                                            {
                                                                                Name = SR.Off,
                                                                                Index = int.MaxValue
                                                                            };

        /// <summary>
        /// The Switch's on-state foreground and background go here. Its index, int.MaxValue - 1, is
        /// one below OffCategory and equal to GradientCategory's.
        /// </summary>
        public static readonly EditablePropertyCategory OnCategory = new EditablePropertyCategory
                                                                            {
                                                                                Name = SR.On,
                                                                                Index = int.MaxValue - 1
                                                                            };

        /// <summary>
        /// Used only by DatePicker's format combo. It shares TextCategory.Index + 1 with
        /// DirectionCategory.
        /// </summary>
        public static readonly EditablePropertyCategory FormatCategory = new EditablePropertyCategory
                                                                            {
                                                                                Name = SR.Format,
                                                                                Index = TextCategory.Index + 1
                                                                            };


        /// <summary>
        /// Sits one above Format at TextCategory.Index + 2 and holds DatePicker's optional
        /// date-and-time editor. Its name, SR.DateAndTime, is the same text
        /// GetDatePickerFormatCollection pairs with the DateTime format.
        /// </summary>
        public static readonly EditablePropertyCategory DateAndTimeCategory = new EditablePropertyCategory
                                                                         {
                                                                             Name = SR.DateAndTime,
                                                                             Index = TextCategory.Index + 2
                                                                         };

        /// <summary>
        /// One below Text. If TextCategory.Index were 5, Hint would be 4, Direction and Format 6,
        /// and DateAndTime 7.
        /// </summary>
        public static readonly EditablePropertyCategory HintCategory = new EditablePropertyCategory
                                                                         {
                                                                             Name = SR.Hint,
                                                                             Index = TextCategory.Index - 1
                                                                         };
        #endregion
#pragma warning restore 0169 

        /// <summary>
        /// Registers every entry for the base iOS controls on metadataService in one pass. It then
        /// hands the same service and controlInitializingServices to LoadIOS7Metadata, so the IOS7
        /// entries always arrive after these. controlInitializingServices is not used directly
        /// here; it is only passed into each AppliedThemeEditableProperty and on to the IOS7 step.
        /// The calls run in written order, which is the order the service receives them.
        /// </summary>
        public static void LoadMetadata(MetadataService metadataService, ControlInitializingServices controlInitializingServices)
        {
            // These are the three background themes, each a color with a string key.
            // BackgroundThemeEditorFactory captures this list, and it serves the theme entries of
            // ActionButton, NavigationButton, SegmentedControlButtons, Header and Toolbar.
            var themes = new List<Theme>()
                             {
                                 new Theme { Color = Color.FromArgb(0xff, 100, 119, 146), Key = "Blue" },
                                 new Theme { Color = Color.FromArgb(0xff, 0xbb, 0xbb, 0xbb), Key = "BlackTranslucent" },
                                 new Theme { Color = Color.FromArgb(255, 25, 25, 25), Key = "BlackOpaque" },                                                                                       
                             };

            // ToList builds a separate list holding the same three Theme objects. Adding
            // BrightBlue therefore yields a four-entry list while themes stays at three. Only
            // ProgressView's theme entry gets this longer list.
            var themesAndBrightBlue = themes.ToList();
            themesAndBrightBlue.Add(new Theme { Color = Color.FromArgb(255, 68, 121, 231), Key = "BrightBlue" });

            // Each call builds a new combo editor with a new value collection listing None,
            // LeftToRight and TopToBottom in that order. This single factory serves every
            // GradientType entry in LoadMetadata: ActionButton, ActionSheetButton,
            // NavigationButton, SegmentedControlButtons, Header, Toolbar, TabBar and Popover.
            // Editing this list changes the choices for all of them.
            Func<EditableComboBoxEditor> gradientEditorFactory = () =>
                                   new EditableComboBoxEditor
                                   {
                                       ControlTooltip = SR.Gradient,
                                       Values = new Collection<object>()
                                                    {
                                                        GradientType.None,                                                
                                                        GradientType.LeftToRight,
                                                        GradientType.TopToBottom,                                                
                                                    }
                                   };

            // Each call creates a new ThemeEditor and assigns it the captured themes local. That
            // local refers to one List object, so every editor made by this factory is handed the
            // same list instance.
            Func<PropertyEditorControl> BackgroundThemeEditorFactory = () => new ThemeEditor { Themes = themes };

            // Same as the factory above, but it hands over the four-entry list that ends with
            // BrightBlue.
            Func<PropertyEditorControl> BackgroundThemeEditorFactoryWithBrightBlue = () =>
                                                          new ThemeEditor { Themes = themesAndBrightBlue };

            // ActionButton's entries set a pattern that ActionSheetButton repeats apart from the
            // theme entry. Background color sits at column 0 row 0 in Shape. Font size spans
            // columns 2–3 of row 0 and foreground sits at column 1 row 1, both in Text. Border
            // color, corner radius and thickness are not browsable. Type, theme and gradient
            // follow. Rows and columns are numbered separately in each category, so the same cell
            // numbers recur across categories.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                   {
                                                       DeclaringType = typeof (ActionButton),
                                                       Name = Button.BackgroundProperty.Name,
                                                       IsBrowsable = true,
                                                       Position = new GridPosition { Column = 0, Row = 0 },
                                                       Category = ShapeCategory,
                                                       Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
                                                   });

            // Font size uses a factory rather than a type, so the combo editor can be constructed
            // with SR.ChangeTextSize. Its key, FontSizeEditorUpTo20, is shared by every font-size
            // entry with an editor in this method except TabBar's, which uses
            // FontSizeEditorUpTo14.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (ActionButton),
                                                        Name = Text.FontSizeProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
                                                        Category = TextCategory,
                                                        Editor = new EditorAttribute(()=>new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
                                                    });

            // Foreground sits at column 1 of row 1, under the font-size span. The ColorEditor type
            // is paired with the ForegroundPropertyColorControl key, the same pairing used for
            // SegmentedToggle's foreground.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                   {
                                                       DeclaringType = typeof (ActionButton),
                                                       Name = Text.ForegroundProperty.Name,
                                                       IsBrowsable = true,
                                                       Position = new GridPosition { Column = 1, Row = 1 },
                                                       Category = TextCategory,
                                                       Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl")
                                                   });

            // This and the next two entries name border color, corner radius and border thickness
            // through the general Button's properties. Each is registered for ActionButton with
            // only a declaring type, a name and IsBrowsable false, with no category, position or
            // editor.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ActionButton),
                Name = Button.BorderColorProperty.Name,
                IsBrowsable = false
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ActionButton),
                Name = Button.CornerRadiusProperty.Name,
                IsBrowsable = false
            });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                {
                                                    DeclaringType = typeof (ActionButton),
                                                    Name = Button.BorderThicknessProperty.Name,
                                                    IsBrowsable = false
                                                });

            // Element-type entry. The lambda casts the edited object to ActionButton and returns
            // its ButtonType, so it must be invoked only with ActionButton instances. Any other
            // type throws InvalidCastException, and a null object throws on the property read.
            metadataService.AddPropertyMetadata(
                new ElementAssignmentsEditableProperty(obj => ((ActionButton)obj).ButtonType)
                    {
                        // Definitions is set to ActionButton.ElementList both on the property and
                        // on the ElementTypeEditor the factory builds, so both read the same list.
                        // The picker starts at column 0 of row 2 and spans ten columns.
                        DeclaringType = typeof(ActionButton),
                        Definitions = ActionButton.ElementList,
                        Name = ActionButton.ButtonTypeProperty.Name,
                        IsBrowsable = true,
                        Position = new GridPosition { Column = 0, Row = 2, ColumnSpan = 10 },
                        Category = TypeCategory,
                        Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickButtonToolip)
                                                            {
                                                                Definitions = ActionButton.ElementList
                                                            })
                    });

            // AppliedThemeEditableProperty sets no Name, unlike the plain entries. Instead it
            // receives controlInitializingServices in its constructor. Its editor comes from
            // BackgroundThemeEditorFactory, so ActionButton is offered the three-theme list.
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices) 
            { 
                DeclaringType = typeof(ActionButton),IsBrowsable = true, Category = ThemeCategory, Editor = new EditorAttribute(BackgroundThemeEditorFactory, "ThemeEditorStyle") 
            });

            // The name comes from ActionButton's own GradientTypeProperty, and the editor is the
            // shared gradient factory under the ReadonlyComboBoxEditor key. Like every gradient
            // entry here, it sets no Position.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ActionButton),
                Name = ActionButton.GradientTypeProperty.Name,
                IsBrowsable = true,
                Category = GradientCategory,
                Editor = new EditorAttribute(gradientEditorFactory, "ReadonlyComboBoxEditor")
            });

            // action sheet
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ActionSheetButton),
                Name = Button.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            // ActionSheetButton repeats ActionButton's background, font size and foreground
            // entries with identical cells and keys. Changing one control's layout without the
            // other makes the two panels differ.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ActionSheetButton),
                Name = Text.FontSizeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
                Category = TextCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ActionSheetButton),
                Name = Text.ForegroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 1, Row = 1 },
                Category = TextCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl")
            });

            // The same three border and corner properties as for ActionButton are registered as
            // not browsable for ActionSheetButton, in the same order.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ActionSheetButton),
                Name = Button.BorderColorProperty.Name,
                IsBrowsable = false
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ActionSheetButton),
                Name = Button.CornerRadiusProperty.Name,
                IsBrowsable = false
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ActionSheetButton),
                Name = Button.BorderThicknessProperty.Name,
                IsBrowsable = false
            });

            // Same element-type pattern as ActionButton, but the getter casts to ActionSheetButton
            // and both Definitions use ActionSheetButton.ElementList. The IOS7 step later
            // registers a separate entry that uses the IOS7 list.
            metadataService.AddPropertyMetadata(
                new ElementAssignmentsEditableProperty(obj => ((ActionSheetButton)obj).ButtonType)
                {
                    DeclaringType = typeof(ActionSheetButton),
                    Definitions = ActionSheetButton.ElementList,
                    Name = ActionSheetButton.ButtonTypeProperty.Name,
                    IsBrowsable = true,
                    Position = new GridPosition { Column = 0, Row = 2, ColumnSpan = 10 },
                    Category = TypeCategory,
                    Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickButtonToolip)
                    {
                        Definitions = ActionSheetButton.ElementList
                    })
                });

            // ActionSheetButton gets a gradient entry but, unlike ActionButton, no applied-theme
            // entry in this method.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ActionSheetButton),
                Name = ActionSheetButton.GradientTypeProperty.Name,
                IsBrowsable = true,
                Category = GradientCategory,
                Editor = new EditorAttribute(gradientEditorFactory, "ReadonlyComboBoxEditor")
            });

            // IconButton's type picker sits on row 3 rather than row 2. It is the only IconButton
            // entry in this method.
            metadataService.AddPropertyMetadata(
                new ElementAssignmentsEditableProperty(obj => ((IconButton)obj).ButtonType)
                {
                    DeclaringType = typeof(IconButton),
                    Definitions = IconButton.ElementList,
                    Name = IconButton.ButtonTypeProperty.Name,
                    IsBrowsable = true,
                    Position = new GridPosition { Column = 0, Row = 3, ColumnSpan = 10 },
                    Category = TypeCategory,
                    Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickButtonToolip)
                    {
                        Definitions = IconButton.ElementList
                    })
                });

            //activity indicator
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (ActivityIndicator),
                                                        Name = ActivityIndicator.FillProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition { Column = 0, Row = 0 },
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "FillPropertyColorControl")
                                                    });

            // The declaring type is written out as IOS.Model.Button because Button in this file is
            // an alias for the general Model.Views.Controls.Button. The property names still come
            // from that general Button.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof(IOS.Model.Button),
                                                        Name = Button.BackgroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition { Column = 0, Row = 0 },
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
                                                    });
            // Unlike ActionButton and ActionSheetButton, the iOS Button exposes border color,
            // thickness and rounding. They take columns 1, 2 and 3 of row 0 in Shape, beside the
            // background at column 0.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof(IOS.Model.Button),
                                                        Name = Button.BorderColorProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition { Column = 1, Row = 0 },
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
                                                    });
            
            // The thickness editor is built by a factory that passes 200d to its constructor and
            // turns its caption on. It is pinned to the top right of its cell, and Caption
            // supplies the SR.Thickness label.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS.Model.Button),
                                                        Name = Button.BorderThicknessProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition
                                                                       {
                                                                           Row = 0,
                                                                           Column = 2,
                                                                           VerticalAlignment = VerticalAlignment.Top,
                                                                           HorizontalAlignment = HorizontalAlignment.Right
                                                                       },
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(() => new ThicknessEditor(200d) {ShowCaption = true}, "ThicknessEditor"),
                                                        Caption = SR.Thickness
                                                    });

            // The rounding editor sits in column 3 of row 0, top-aligned, with caption
            // SR.Rounding. Header and Toolbar register the same editor factory in the same cell
            // further down.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS.Model.Button),
                                                        Name = Button.CornerRadiusProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition
                                                                       {
                                                                           Row = 0,
                                                                           Column = 3,
                                                                           VerticalAlignment = VerticalAlignment.Top,
                                                                       },
                                                        Category = ShapeCategory,
                                                        Caption = SR.Rounding,
                                                        Editor = new EditorAttribute(() => new RoundingEditor() {ShowCaption = true}, "RoundingEditor")
                                                    });

            // Alignment uses TextAlignmentProperty declared on the iOS Button and gives
            // EditorAttribute only the editor type, with no string key. It sits at column 2 of row
            // 1 in Text.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS.Model.Button),
                Name = IOS.Model.Button.TextAlignmentProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 2, Row = 1 },
                Category = TextCategory,
                Editor = new EditorAttribute(typeof(TextAlignEditor))
            });


            //datepicker
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(DatePicker),
                Name = DatePicker.DisplayCurrentDateProperty.Name,
                PropertyDependendcies = new[]{DatePicker.DateTimeProperty.Name},
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0 },
                Category = BehaviorCategory,
                Caption = SR.DisplayCurrentDate,
                Editor = new EditorAttribute(()=>new CheckBoxEditor(), "GenericCheckBoxEditor")
            });

            // ShowPicker sits under DisplayCurrentDate in Behavior, at row 1 versus row 0, and
            // both are captioned check boxes under the GenericCheckBoxEditor key. This entry
            // passes the editor type, while DisplayCurrentDate passes a factory and declares
            // DateTime as a dependency.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(DatePicker),
                Name = DatePicker.ShowPickerProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 1 },
                Category = BehaviorCategory,
                Caption = SR.ShowPicker,
                Editor = new EditorAttribute(typeof(CheckBoxEditor), "GenericCheckBoxEditor")
            });

            // The format combo lists the key/value pairs from GetDatePickerFormatCollection, and
            // IsKeyValueItemsSource is set to match those pair items. The call sits inside the
            // lambda, so each editor built gets its own new collection.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(DatePicker),
                Name = DatePicker.FormatProperty.Name,
                IsBrowsable = true,
                Category = FormatCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.Format){Values = GetDatePickerFormatCollection(), IsKeyValueItemsSource = true}, "KeyValueItemsComboBoxEditor")
            });

            // Font style uses the style editor without underline, at column 0 of row 1 in Text.
            // Switch and SegmentedToggle use the same editor type.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(DatePicker),
                Name = Text.FontStyleProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 1 },
                Category = TextCategory,
                Editor = new EditorAttribute(typeof(EditFontStyleWOUnderlineControl))
            });

            // This Name is a literal string rather than a model property's Name. The entry
            // declares both DateTime and Format as dependencies. It spans columns 0–1 of row 0 in
            // DateAndTime, and EditorAttribute receives only the OptionalDateTimeEditor type.
            metadataService.AddPropertyMetadata(new OptionalDateTimeEditableProperty
                                                    {
                                                        DeclaringType = typeof (DatePicker),
                                                        Name = "DatePickerEditableProperty",
                                                        PropertyDependendcies = new []
                                                                                    {
                                                                                        DatePicker.DateTimeProperty.Name,
                                                                                        DatePicker.FormatProperty.Name
                                                                                    },
                                                        IsBrowsable = true,
                                                        Position = new GridPosition{Column = 0, Row = 0, ColumnSpan = 2},
                                                        Category = DateAndTimeCategory,
                                                        Editor = new EditorAttribute(typeof(OptionalDateTimeEditor))
                                                    });

            // Direction offers Right then Left, so Right is the combo's first item. The factory
            // builds a new collection for every editor it makes.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(NavigationButton),
                Name = NavigationButton.DirectionProperty.Name,
                IsBrowsable = true,
                Category = DirectionCategory,
                Editor = new EditorAttribute(()=>new EditableComboBoxEditor(SR.Direction){Values = new Collection<object>()
                                                        {
                                                            NavigationButtonDirection.Right,
                                                            NavigationButtonDirection.Left,
                                                        }}, "ReadonlyComboBoxEditor")
            });

            // NavigationButton's font size uses the same cell, span and key as the other buttons.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(NavigationButton),
                Name = Text.FontSizeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
                Category = TextCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
            });

            // NavigationButton marks the same three border and corner properties as not browsable
            // as ActionButton does, in the order thickness, corner radius, border color.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(NavigationButton),
                Name = Button.BorderThicknessProperty.Name,
                IsBrowsable = false
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(NavigationButton),
                Name = Button.CornerRadiusProperty.Name,
                IsBrowsable = false
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(NavigationButton),
                Name = Button.BorderColorProperty.Name,
                IsBrowsable = false
            });

            // NavigationButton gets the three-theme editor and, next, the shared gradient editor,
            // like ActionButton.
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices) 
            { 
                DeclaringType = typeof(NavigationButton),IsBrowsable = true, Category = ThemeCategory, Editor = new EditorAttribute(BackgroundThemeEditorFactory, "ThemeEditorStyle") 
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(NavigationButton),
                Name = NavigationButton.GradientTypeProperty.Name,
                IsBrowsable = true,
                Category = GradientCategory,
                Editor = new EditorAttribute(gradientEditorFactory, "ReadonlyComboBoxEditor")
            });
            
            // ProgressView's progress color and track color are both given column 1 of row 0 in
            // Shape, each with its own color-control key.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (ProgressView),
                                                        Name = ProgressView.ProgressColorProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition { Column = 1, Row = 0 },
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "ProgressBackgroundPropertyColorControl")
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (ProgressView),
                                                        Name = ProgressView.TrackColorProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition { Column = 1, Row = 0 },
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "TrackBackgroundPropertyColorControl")
                                                    });

            // The general ProgressBar's foreground, background and indeterminate properties are
            // named by full namespace and registered for ProgressView as not browsable. Its own
            // ProgressColor and TrackColor entries above are the browsable color entries.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (ProgressView),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.ProgressBar.ForegroundProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (ProgressView),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.ProgressBar.BackgroundProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (ProgressView),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.ProgressBar.IsIndeterminateProperty.Name,
                                                        IsBrowsable = false
                                                    });

            // ProgressView is the one control whose theme editor comes from the four-theme
            // factory, so BrightBlue is offered only here.
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices) { 
                DeclaringType = typeof (ProgressView),IsBrowsable = true, Category = ThemeCategory, Editor = new EditorAttribute(BackgroundThemeEditorFactoryWithBrightBlue, "ThemeEditorStyle") });

            // SearchBar, TextField, TextArea and PasswordField each get only a font-size entry in
            // this method. It sits at column 2 of row 0 with no ColumnSpan, unlike the span of 2
            // used for the buttons.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(SearchBar),
                Name = Text.FontSizeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 2, Row = 0 },
                Category = TextCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(TextField),
                Name = Text.FontSizeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 2, Row = 0 },
                Category = TextCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(TextArea),
                Name = Text.FontSizeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 2, Row = 0 },
                Category = TextCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof (PasswordField),
                Name = Text.FontSizeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 2, Row = 0 },
                Category = TextCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
            });

            // Slider here is the iOS model Slider through the alias at the top. Its decrease and
            // increase backgrounds are its own properties, while the thumb and track backgrounds
            // are named through the general Model.Views.Controls.Slider by full name.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Slider),
                Name = Slider.DecreaseBackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 1, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "LeftTrackBackgroundPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Slider),
                Name = Infragistics.Prototypes.Model.Views.Controls.Slider.ThumbBackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 1, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "ThumbBackgroundPropertyColorControl")
            });

            // All three browsable slider colors (decrease, thumb, increase) are given column 1 of
            // row 0 in Shape. They differ by their left-track, thumb and right-track color-control
            // keys.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Slider),
                                                        Name = Slider.IncreaseBackgroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition { Column = 1, Row = 0 },
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "RightTrackBackgroundPropertyColorControl")
                                                    });

            // The general slider's single track background is not browsable for the iOS Slider,
            // which exposes its decrease and increase backgrounds above.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Slider),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.Slider.TrackBackgroundProperty.Name,
                                                        IsBrowsable = false
                                                    });

            // Switch's text group follows the button layout: font family spans columns 0–1 and
            // size spans 2–3 on row 0, and style sits at column 0 of row 1. These names come from
            // Switch's own properties.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Switch),
                                                        Name = Switch.FontFamilyProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition { Column = 0, Row = 0 , ColumnSpan = 2},
                                                        Category = TextCategory,
                                                        Editor = new EditorAttribute(typeof(FontEditor))
                                                    });
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Switch),
                                                        Name = Switch.FontSizeProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
                                                        Category = TextCategory,
                                                        Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Switch),
                                                        Name = Switch.FontStyleProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition { Column = 0, Row = 1 },
                                                        Category = TextCategory,
                                                        Editor = new EditorAttribute(typeof(EditFontStyleWOUnderlineControl))
                                                    });

            // The on-state colors go in OnCategory, with foreground at column 0 and background at
            // column 1. The keys are the same ones used elsewhere for plain foreground and
            // background, so the two categories reuse the editors' keys.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Switch),
                                                        Name = Switch.OnForegroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition {Column = 0, Row = 0},
                                                        Category = OnCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl")
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Switch),
                                                        Name = Switch.OnBackgroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition {Column = 1, Row = 0},
                                                        Category = OnCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
                                                    });

            // The off-state foreground goes in OffCategory at column 0 of row 0. Because
            // categories number their own cells, this does not clash with OnCategory's column 0.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Switch),
                                                        Name = Switch.OffForegroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition {Column = 0, Row = 0},
                                                        Category = OffCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl")
                                                    });

            // ContainerList places border color, background and thickness at columns 1, 2 and 3 of
            // row 0 in Shape. All three names come from ContainerList itself.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (ContainerList),
                                                        Name = ContainerList.BorderColorProperty.Name,
                                                        IsBrowsable = true,
                                                        Category = ShapeCategory,
                                                        Position = new GridPosition {Column = 1, Row = 0},
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (ContainerList),
                                                        Name = ContainerList.BackgroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition {Column = 2, Row = 0},
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
                                                    });

            // Thickness here is a combo editor constructed with SR.ChangeThicknessTooltip under
            // the SingleBorderThicknessSizeEditor key, not the ThicknessEditor used for the iOS
            // Button.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (ContainerList),
                                                        Name = ContainerList.BorderThicknessProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition
                                                                       {
                                                                           Column = 3,
                                                                           Row = 0
                                                                       },
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(()=>new EditableComboBoxEditor(SR.ChangeThicknessTooltip), "SingleBorderThicknessSizeEditor"),
                                                    });

            // PageControlButtons exposes a single color, ButtonsColor, with the background
            // color-control key and no Position. The font and foreground entries after it are all
            // registered as not browsable.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (PageControlButtons),
                                                        Name = PageControlButtons.ButtonsColorProperty.Name,
                                                        IsBrowsable = true,
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
                                                    });

            //hide font styling attributes for PageControlButtons
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (PageControlButtons),
                                                        Name = Text.FontFamilyProperty.Name,
                                                        IsBrowsable = false
                                                    });
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (PageControlButtons),
                                                        Name = Text.FontSizeProperty.Name,
                                                        IsBrowsable = false
                                                    });
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (PageControlButtons),
                                                        Name = Text.FontStyleProperty.Name,
                                                        IsBrowsable = false
                                                    });
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (PageControlButtons),
                                                        Name = Text.ForegroundProperty.Name,
                                                        IsBrowsable = false
                                                    });

            // SegmentedToggle puts selected background at column 0 and plain background at column
            // 1 of row 0 in Shape, each with its own key.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (SegmentedToggle),
                                                        Name = SegmentedToggle.SelectedBackgroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition {Column = 0, Row = 0},
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "SelectedBackgroundPropertyColorControl")
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (SegmentedToggle),
                                                        Name = SegmentedToggle.BackgroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition {Column = 1, Row = 0},
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
                                                    });

            // The font names come from TextItemsControl closed over ButtonBarItem and
            // ButtonBarItemEventArgs. Each closed generic type has its own static fields, so these
            // type arguments decide which static property object supplies the name. Family spans
            // columns 0–2 of row 0.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (SegmentedToggle),
                                                        Name = TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>.FontFamilyProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition {Column = 0, Row = 0, ColumnSpan = 3},
                                                        Category = TextCategory,
                                                        Editor = new EditorAttribute(typeof(FontEditor))
                                                    });

            // Size starts at column 3 because family covers columns 0–2; it spans columns 3–4.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (SegmentedToggle),
                                                        Name = TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>.FontSizeProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition {Column = 3, Row = 0, ColumnSpan = 2},
                                                        Category = TextCategory,
                                                        Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
                                                    });
       
            // Row 1 of Text holds selected foreground at column 0, foreground at column 1 and
            // style at column 2. The IOS7 SegmentedToggle later makes both foregrounds not
            // browsable.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (SegmentedToggle),
                                                        Name = SegmentedToggle.SelectedForegroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition {Column = 0, Row = 1},
                                                        Category = TextCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "SelectedForegroundPropertyColorControl")
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (SegmentedToggle),
                                                        Name = TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>.ForegroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition {Column = 1, Row = 1},
                                                        Category = TextCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl")
                                                    });
            
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (SegmentedToggle),
                                                        Name = TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>.FontStyleProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition {Column = 2, Row = 1},
                                                        Category = TextCategory,
                                                        Editor = new EditorAttribute(typeof(EditFontStyleWOUnderlineControl))
                                                    });

            // The radio editor's Style is looked up in Application.Current.Resources by key each
            // time the factory runs, not when metadata loads. It is cast to Style, which throws
            // InvalidCastException if the resource is another type. The values are Image then
            // Text, and the entry reuses the ProgressTypeEditor key.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(SegmentedToggle),
                Name = SegmentedToggle.ContentTypeProperty.Name,
                IsBrowsable = true,
                Category = ContentTypeCategory,
                Position = new GridPosition
                               {
                                   Column = 1,
                                   Row = 0
                               },
                Editor =
                    new EditorAttribute(()=>new RadioButtonEditor{RadioButtonStyle = (Style)Application.Current.Resources["SegmentedControlsContentTypeEditorRadioButton"], Values = new Collection<object>
                                            {
                                                SegmentedToggleContentType.Image, SegmentedToggleContentType.Text,
                                            }}, "ProgressTypeEditor"),
                Caption = SR.ContentType
            });

            // This gradient entry is registered for SegmentedControlButtons, with its name read
            // from SegmentedToggle.GradientTypeProperty. Only the Name string is passed to the
            // metadata.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(SegmentedControlButtons),
                Name = SegmentedToggle.GradientTypeProperty.Name,
                IsBrowsable = true,
                Category = GradientCategory,
                Editor = new EditorAttribute(gradientEditorFactory, "ReadonlyComboBoxEditor")
            });

            // SegmentedControlButtons also gets the three-theme editor, so it is themed like the
            // buttons rather than like ProgressView.
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices) { 
                DeclaringType = typeof (SegmentedControlButtons),IsBrowsable = true, Category = ThemeCategory, Editor = new EditorAttribute(BackgroundThemeEditorFactory, "ThemeEditorStyle") });

            // Header exposes background, theme, gradient and rounding. Background has no Position,
            // while rounding takes column 3 of row 0 as on the iOS Button.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Header),
                Name = Header.BackgroundProperty.Name,
                IsBrowsable = true,
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices) { 
                DeclaringType = typeof (Header),IsBrowsable = true, Category = ThemeCategory, Editor = new EditorAttribute(BackgroundThemeEditorFactory, "ThemeEditorStyle") });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Header),
                                                        Name = Header.GradientTypeProperty.Name,
                                                        IsBrowsable = true,
                                                        Category = GradientCategory,
                                                        Editor = new EditorAttribute(gradientEditorFactory, "ReadonlyComboBoxEditor")
                                                    });

            // Same rounding editor, cell and caption as the iOS Button entry.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Header),
                                                        Name = Header.CornerRadiusProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition
                                                        {
                                                            Row = 0,
                                                            Column = 3,
                                                            VerticalAlignment = VerticalAlignment.Top,
                                                        },
                                                        Category = ShapeCategory,
                                                        Caption = SR.Rounding,
                                                        Editor = new EditorAttribute(() => new RoundingEditor() { ShowCaption = true }, "RoundingEditor")
                                                    });

            // Toolbar mirrors Header entry for entry: background with no Position, three-theme
            // editor, shared gradient editor and rounding at column 3 of row 0.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Toolbar),
                                                        Name = Toolbar.BackgroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
                                                    });

            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices) { 
                DeclaringType = typeof (Toolbar),IsBrowsable = true, Category = ThemeCategory, Editor = new EditorAttribute(BackgroundThemeEditorFactory, "ThemeEditorStyle") });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Toolbar),
                                                        Name = Toolbar.GradientTypeProperty.Name,
                                                        IsBrowsable = true,
                                                        Category = GradientCategory,
                                                        Editor = new EditorAttribute(gradientEditorFactory, "ReadonlyComboBoxEditor")
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Toolbar),
                                                        Name = Toolbar.CornerRadiusProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition
                                                                       {
                                                                           Row = 0,
                                                                           Column = 3,
                                                                           VerticalAlignment = VerticalAlignment.Top,
                                                                       },
                                                        Category = ShapeCategory,
                                                        Caption = SR.Rounding,
                                                        Editor = new EditorAttribute(() => new RoundingEditor() { ShowCaption = true }, "RoundingEditor")
                                                    });

            // Picker's ShowPicker check box uses the same caption and key as DatePicker's but sets
            // no Position.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Picker),
                                                        Name = Picker.ShowPickerProperty.Name,
                                                        IsBrowsable = true,
                                                        Category = BehaviorCategory,
                                                        Caption = SR.ShowPicker,
                                                        Editor = new EditorAttribute(typeof(CheckBoxEditor), "GenericCheckBoxEditor")
                                                    });

            // Font size is named through TextItemsControl closed over PickerItem and
            // ItemEventArgs, with the usual span of 2 from column 2.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Picker),
                Name = TextItemsControl<PickerItem, ItemEventArgs>.FontSizeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
                Category = TextCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
            });

            // Alignment for Picker comes from Picker.AlignProperty but uses the same
            // TextAlignEditor type and cell as the iOS Button's text alignment.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Picker),
                Name = Picker.AlignProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 2, Row = 1 },
                Category = TextCategory,
                Editor = new EditorAttribute(typeof(TextAlignEditor))
            });

            // After Picker's own font-size and alignment entries, the shared helper's
            // AddTextProperties registers its text entries for Picker with false as the last
            // argument. The service receives them after the two entries above.
            Documents.Views.ToolBars.ToolboxMetadataHelper.AddTextProperties(metadataService, typeof(Picker), false);

            // PickerItem's opacity, bounds and tooltip, taken from the general Control and Panel
            // types, are all registered as not browsable.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (PickerItem),
                                                        Name = Infragistics.Prototypes.Model.Views.Control.OpacityProperty.Name,
                                                        IsBrowsable = false,
                                                    });

            // BoundsEditableProperty is constructed with "Bounds", while its Name comes from
            // Panel.BoundsExtensionProperty; the two strings are supplied separately.
            metadataService.AddPropertyMetadata(new BoundsEditableProperty("Bounds")
                                                    {
                                                        DeclaringType = typeof (PickerItem),
                                                        Name = Infragistics.Prototypes.Model.Views.Panel.BoundsExtensionProperty.Name,
                                                        IsBrowsable = false,
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (PickerItem),
                                                        Name = Infragistics.Prototypes.Model.Views.Control.TooltipProperty.Name,
                                                        IsBrowsable = false,
                                                    });
            
            // Badge marks the general Button's border color, thickness and corner radius as not
            // browsable, then exposes font size in the usual cell.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Badge),
                                                        Name = Button.BorderColorProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Badge),
                                                        Name = Button.BorderThicknessProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Badge),
                                                        Name = Button.CornerRadiusProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof(Badge),
                                                        Name = Text.FontSizeProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
                                                        Category = TextCategory,
                                                        Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo20")
                                                    });

            // Badge's getter does not return the raw Type. It passes the badge's Type and
            // Badge.ElementList to Badge.GetTypeDescription and returns that result, and the cast
            // requires a Badge.
            metadataService.AddPropertyMetadata(
                new ElementAssignmentsEditableProperty(obj => Badge.GetTypeDescription(((Badge)obj).Type, Badge.ElementList))
                    {
                        // The Definitions values match the list passed to GetTypeDescription
                        // above, so the picker and the getter use the same list. The picker sits
                        // on row 2 across ten columns.
                        DeclaringType = typeof(Badge),
                        Definitions = Badge.ElementList,
                        Name = Badge.TypeProperty.Name,
                        IsBrowsable = true,
                        Position = new GridPosition { Column = 0, Row = 2, ColumnSpan = 10 },
                        Category = TypeCategory,
                        Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickButtonToolip)
                                                            {
                                                                Definitions = Badge.ElementList
                                                            })
                    });

            // This and the next four entries make five of the general Tabs properties not
            // browsable for TabBar: strip placement, tab background, border color, border
            // thickness and background.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (TabBar),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.Tabs.TabStripPlacementProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (TabBar),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.Tabs.TabBackgroundProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (TabBar),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.Tabs.BorderColorProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (TabBar),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.Tabs.BorderThicknessProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (TabBar),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.Tabs.BackgroundProperty.Name,
                                                        IsBrowsable = false
                                                    });

            // This entry names the same Tabs.BackgroundProperty as the one just above, now as
            // browsable with a color editor at column 0 of row 0. AddPropertyMetadata receives the
            // non-browsable entry first and this one second.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (TabBar),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.Tabs.BackgroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition {Column = 0, Row = 0},
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "ContainerBackgroundPropertyColorControl")
                                                    });

            // Strip background takes column 1 of row 0 in Shape, next to the container background.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (TabBar),
                                                        Name = TabBar.StripBackgroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Category = ShapeCategory,
                                                        Position = new GridPosition {Column = 1, Row = 0},
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "StripBackgroundPropertyColorControl")
                                                    });

            // The icon fills are ColorEditor instances made by factories so each can get its own
            // ToolTipText, selected versus normal, while both use the FillColorPropertyControl
            // key. Selected fill sits at column 1 and plain fill at column 2 of row 0 in
            // IconCategory.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (TabBar),
                                                        Name = TabBar.SelectedIconFillProperty.Name,
                                                        IsBrowsable = true,
                                                        Category = IconCategory,
                                                        Position = new GridPosition {Column = 1, Row = 0},
                                                        Editor = new EditorAttribute(()=>new ColorEditor{ToolTipText = SR.ChangeSelectedIconFillColor}, "FillColorPropertyControl")
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (TabBar),
                                                        Name = TabBar.IconFillProperty.Name,
                                                        IsBrowsable = true,
                                                        Category = IconCategory,
                                                        Position = new GridPosition {Column = 2, Row = 0},
                                                        Editor = new EditorAttribute(()=>new ColorEditor{ToolTipText = SR.ChangeIconFillColor}, "FillColorPropertyControl")
                                                    });

            // Selected foreground sits at column 1 of row 1 in Text, under the font-size span.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof(TabBar),
                                                        Name = TabBar.SelectedForegroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition { Column = 1, Row = 1 },
                                                        Category = TextCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "SelectedForegroundPropertyColorControl")
                                                    });

            // TabBar gets the shared gradient editor; the IOS7 TabBar later registers this name as
            // not browsable.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (TabBar),
                                                        Name = TabBar.GradientTypeProperty.Name,
                                                        IsBrowsable = true,
                                                        Category = GradientCategory,
                                                        Editor = new EditorAttribute(gradientEditorFactory, "ReadonlyComboBoxEditor")
                                                    });
           
            // TabBar is the only font-size entry here that uses the FontSizeEditorUpTo14 key. The
            // name comes from TextItemsControl closed over TabItem and TabItemEventArgs.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(TabBar),
                Name = TextItemsControl<TabItem, TabItemEventArgs>.FontSizeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 2, Row = 0, ColumnSpan = 2 },
                Category = TextCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.ChangeTextSize), "FontSizeEditorUpTo14")
            });
            
            // Popover exposes background and gradient only, neither with a Position.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Popover),
                                                        Name = Popover.BackgroundProperty.Name,
                                                        IsBrowsable = true,
                                                        Category = ShapeCategory,
                                                        Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Popover),
                Name = Popover.GradientTypeProperty.Name,
                IsBrowsable = true,
                Category = GradientCategory,
                Editor = new EditorAttribute(gradientEditorFactory, "ReadonlyComboBoxEditor")
            });

            // ContentList, Settings and AdvancedSettings each register the general List's
            // Direction property as not browsable. The IOS7 step repeats this for their IOS7
            // counterparts.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (ContentList),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.List.DirectionProperty.Name,
                                                        IsBrowsable = false
                                                    });


            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (Settings),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.List.DirectionProperty.Name,
                                                        IsBrowsable = false
                                                    });


            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (AdvancedSettings),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.List.DirectionProperty.Name,
                                                        IsBrowsable = false
                                                    });

            // This runs last, so every IOS7 entry is added after all the base entries above.
            LoadIOS7Metadata(metadataService, controlInitializingServices);
        }

        /// <summary>
        /// Registers entries for the IOS7 model types, with most property names read from the base
        /// iOS types. Most entries are not browsable. ActionSheetButton, Badge and IconButton keep
        /// a type picker, and SegmentedToggle keeps a font-style editor. The method is private and
        /// is called only from LoadMetadata.
        /// </summary>
        private static void LoadIOS7Metadata(MetadataService metadataService, ControlInitializingServices controlInitializingServices)
        {
            // The IOS7 Header's applied theme, gradient type and corner radius are registered as
            // not browsable, with no editors. The names are read from the base Header's
            // properties.
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices) 
                                                    { 
                                                        DeclaringType = typeof (IOS7Model.Header),IsBrowsable = false
                                                    });

            // Only Header.GradientTypeProperty.Name is used, so this entry pairs the base
            // property's name with the IOS7 declaring type.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS7Model.Header),
                Name = Header.GradientTypeProperty.Name,
                IsBrowsable = false
            });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS7Model.Header),
                                                        Name = Header.CornerRadiusProperty.Name,
                                                        IsBrowsable = false
                                                    });

            //Toolbar
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices) 
                                                    { 
                                                        DeclaringType = typeof (IOS7Model.Toolbar),IsBrowsable = false
                                                    });
            
            // The IOS7 Toolbar repeats the Header treatment: theme, gradient and corner radius are
            // all not browsable.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS7Model.Toolbar),
                                                        Name = Toolbar.GradientTypeProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS7Model.Toolbar),
                                                        Name = Toolbar.CornerRadiusProperty.Name,
                                                        IsBrowsable = false
                                                    });

            //Popover

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS7Model.Popover),
                Name = Popover.GradientTypeProperty.Name,
                IsBrowsable = false
            });
            
            
            //ActionButton
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS7Model.ActionButton),
                Name = ActionButton.GradientTypeProperty.Name,
                IsBrowsable = false
            });

            // For the IOS7 ActionButton, gradient, background, button type and theme are all
            // registered as not browsable.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(IOS7Model.ActionButton),
                Name = Button.BackgroundProperty.Name,
                IsBrowsable = false
            });

            // This element-type entry has no Definitions, category, position or editor and is not
            // browsable, unlike the IOS7 ActionSheetButton, Badge and IconButton entries below.
            metadataService.AddPropertyMetadata(
                new ElementAssignmentsEditableProperty(obj => ((ActionButton)obj).ButtonType)
                {
                    DeclaringType = typeof(IOS7Model.ActionButton),
                    Name = ActionButton.ButtonTypeProperty.Name,
                    IsBrowsable = false
                });

            // The IOS7 ActionButton's theme entry still receives controlInitializingServices, even
            // though it is not browsable.
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices) 
                                                    { 
                                                        DeclaringType = typeof (IOS7Model.ActionButton),IsBrowsable = false
                                                    });

            //NavigationButton
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices) 
            { 
                DeclaringType = typeof (IOS7Model.NavigationButton),IsBrowsable = false
            });

            // The IOS7 NavigationButton has theme, gradient and background registered as not
            // browsable.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS7Model.NavigationButton),
                                                        Name = NavigationButton.GradientTypeProperty.Name,
                                                        IsBrowsable = false
                                                    });

            // Background's name comes from the general Button alias, as in the base ActionButton
            // entries.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof(IOS7Model.NavigationButton),
                                                        Name = Button.BackgroundProperty.Name,
                                                        IsBrowsable = false
                                                    });

            //ActionSheetButton
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS7Model.ActionSheetButton),
                                                        Name = ActionSheetButton.GradientTypeProperty.Name,
                                                        IsBrowsable = false
                                                    });

            // The IOS7 ActionSheetButton keeps a browsable type picker. The getter casts to
            // IOS7Model.ActionSheetButton, and both Definitions come from
            // IOS7Model.ActionSheetButton.ElementList. Position and category match the base entry.
            metadataService.AddPropertyMetadata(new ElementAssignmentsEditableProperty(obj => ((IOS7Model.ActionSheetButton)obj).ButtonType)
            {
                DeclaringType = typeof(IOS7Model.ActionSheetButton),
                Definitions = IOS7Model.ActionSheetButton.ElementList,
                Name = ActionSheetButton.ButtonTypeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 2, ColumnSpan = 10 },
                Category = TypeCategory,
                Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickButtonToolip)
                {
                    Definitions = IOS7Model.ActionSheetButton.ElementList
                })
            });

            //Badge
            metadataService.AddPropertyMetadata(new ElementAssignmentsEditableProperty(obj => IOS7Model.Badge.GetTypeDescription(((IOS7Model.Badge)obj).Type, IOS7Model.Badge.ElementList))
            {
                // The IOS7 Badge picker passes the IOS7 badge's Type and
                // IOS7Model.Badge.ElementList to IOS7Model.Badge.GetTypeDescription. It sits in
                // the same cell and category as the base Badge picker.
                DeclaringType = typeof(IOS7Model.Badge),
                Definitions = IOS7Model.Badge.ElementList,
                Name = Badge.TypeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 2, ColumnSpan = 10 },
                Category = TypeCategory,
                Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickButtonToolip)
                {
                    Definitions = IOS7Model.Badge.ElementList
                })
            });

            metadataService.AddPropertyMetadata(new ElementAssignmentsEditableProperty(obj => ((IOS7Model.IconButton)obj).ButtonType)
            {
                // The IOS7 IconButton keeps row 3 like the base IconButton, and uses the IOS7
                // element list for both Definitions.
                DeclaringType = typeof(IOS7Model.IconButton),
                Definitions = IOS7Model.IconButton.ElementList,
                Name = IconButton.ButtonTypeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 3, ColumnSpan = 10 },
                Category = TypeCategory,
                Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickButtonToolip)
                {
                    Definitions = IOS7Model.IconButton.ElementList
                })
            });

            

            //Switch
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS7Model.Switch),
                                                        Name = Switch.FontFamilyProperty.Name,
                                                        IsBrowsable = false
                                                    });
            // The IOS7 Switch has font family, size, style and the on- and off-state foregrounds
            // registered as not browsable.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof(IOS7Model.Switch),
                                                        Name = Switch.FontSizeProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof(IOS7Model.Switch),
                                                        Name = Switch.FontStyleProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof(IOS7Model.Switch),
                                                        Name = Switch.OnForegroundProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof(IOS7Model.Switch),
                                                        Name = Switch.OffForegroundProperty.Name,
                                                        IsBrowsable = false
                                                    });

            // The IOS7 TabBar's gradient is not browsable; its other TabBar entries are not
            // repeated here.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS7Model.TabBar),
                                                        Name = TabBar.GradientTypeProperty.Name,
                                                        IsBrowsable = false
                                                    });

            //ProgressView
            metadataService.AddPropertyMetadata(new AppliedThemeEditableProperty(controlInitializingServices) 
                                                    { 
                                                        DeclaringType = typeof (IOS7Model.ProgressView),IsBrowsable = false
                                                    });

            //SegmentedToggle
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS7Model.SegmentedToggle),
                                                        Name = SegmentedToggle.SelectedForegroundProperty.Name,
                                                        IsBrowsable = false
                                                    });
         
            // The IOS7 SegmentedToggle has both the selected foreground and the plain foreground
            // registered as not browsable.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS7Model.SegmentedToggle),
                                                        Name = TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>.ForegroundProperty.Name,
                                                        IsBrowsable = false
                                                    });
            
            // The IOS7 SegmentedToggle still offers font style, but at column 0 of row 1, where
            // the base entry uses column 2. Both foreground entries in that row are registered as
            // not browsable for this type.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS7Model.SegmentedToggle),
                                                        Name = TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>.FontStyleProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition {Column = 0, Row = 1},
                                                        Category = TextCategory,
                                                        Editor = new EditorAttribute(typeof(EditFontStyleWOUnderlineControl))
                                                    });

            // These three entries repeat the base step's non-browsable List Direction entries for
            // the IOS7 ContentList, Settings and AdvancedSettings.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS7Model.ContentList),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.List.DirectionProperty.Name,
                                                        IsBrowsable = false
                                                    });


            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS7Model.Settings),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.List.DirectionProperty.Name,
                                                        IsBrowsable = false
                                                    });

            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType = typeof (IOS7Model.AdvancedSettings),
                                                        Name = Infragistics.Prototypes.Model.Views.Controls.List.DirectionProperty.Name,
                                                        IsBrowsable = false
                                                    });
        }

        /// <summary>
        /// Builds a new collection on every call with three Enum-to-string pairs: DateTime, Date
        /// and Time, in that order, each paired with its SR display text. DatePicker's format entry
        /// assigns the result to the combo editor's Values.
        /// </summary>
        private static IList<object> GetDatePickerFormatCollection()
        {
            // The keys are typed as Enum rather than DatePickerFormat, so each item is a
            // KeyValuePair<Enum, string>. The DateTime entry reuses SR.DateAndTime, the same text
            // as DateAndTimeCategory's name.
            var values = new Collection<object>
                             {
                                 new KeyValuePair<Enum, string>(DatePickerFormat.DateTime, SR.DateAndTime),
                                 new KeyValuePair<Enum, string>(DatePickerFormat.Date, SR.Date),
                                 new KeyValuePair<Enum, string>(DatePickerFormat.Time, SR.Time)
                             };
            // Callers get a separate instance each time, so changes one editor makes to its
            // collection do not reach another editor's.
            return values;
        }
    }
}
