/*
 * Builds the property-editor metadata and toolbox categories for the prototype designer. It
 * declares the toolbox section list and a set of shared EditablePropertyCategory objects.
 * LoadMetadata then registers one EditableProperty per control property through
 * MetadataService.AddPropertyMetadata, each naming a declaring type, a grid cell, a category and
 * an editor. Repeated groups go through helpers: AddTextProperties for the four font and colour
 * entries, LoadMultilineButtonProps for the two-part button, and LoadGridMetadata, which builds
 * its entries from DataProperty descriptors through AddMetadata. LoadConverters separately maps
 * item and value types to converters. The only shared state is the static category fields, which
 * are read by every registration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Controls.Design.Commons.Editors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Documents.Views.Editors;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Dock = System.Windows.Controls.Dock;
using Menu = Infragistics.Prototypes.Model.Views.Controls.Menu;
using MenuItem = Infragistics.Prototypes.Model.Views.Controls.MenuItem;
using ProgressBar = Infragistics.Prototypes.Model.Views.Controls.ProgressBar;
using Slider = Infragistics.Prototypes.Model.Views.Controls.Slider;
using Debug = System.Diagnostics.Debug;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Apart from its static fields the class keeps no state. LoadMetadata and LoadConverters are
    /// instance methods but read no instance data, so any instance fills a MetadataService the same
    /// way. Each call passes every entry to the service again, so calling LoadMetadata twice on one
    /// service hands AddPropertyMetadata each registration twice; how repeats are treated is up to
    /// MetadataService.
    /// </summary>
    public class ToolboxMetadataHelper
    {
        /// <summary>
        /// Toolbox sections, one per ControlCategory key, each with the heading text shown for it.
        /// LAYOUT, COMMON CONTENT, SHAPES and WIDGETS take Index from the enum member's numeric
        /// value, so renumbering the enum moves them. LISTS &amp; PICKERS, STENCILS and ANNOTATIONS
        /// / MARKUP use the fixed numbers 2, 4 and 5. The field is readonly, which fixes only the
        /// reference; the List itself can still be changed by any caller.
        /// </summary>
        public static readonly List<ControlCategoryMetadata> Categories = new List<ControlCategoryMetadata>
                                                                              {
                                                                                  new ControlCategoryMetadata()
                                                                                  {
                                                                                      // DisplayName is a literal upper-case heading rather
                                                                                      // than an SR resource, unlike the Name of every
                                                                                      // property category below.
                                                                                      DisplayName = "LAYOUT",
                                                                                      Index = (int)Infragistics.Prototypes.Model.Views.Design.ControlCategory.Layout,
                                                                                      Key = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Layout
                                                                                  },
                                                                                new ControlCategoryMetadata()
                                                                                  {
                                                                                      DisplayName = "COMMON CONTENT",
                                                                                      Index = (int)Infragistics.Prototypes.Model.Views.Design.ControlCategory.Common,
                                                                                      Key = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Common
                                                                                  },
                                                                                  new ControlCategoryMetadata()
                                                                                  {
                                                                                      DisplayName = "LISTS & PICKERS",
                                                                                      Index = 2,
                                                                                      Key = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Lists
                                                                                  },
                                                                                  new ControlCategoryMetadata()
                                                                                  {
                                                                                      DisplayName = "SHAPES",
                                                                                      Index = (int)Infragistics.Prototypes.Model.Views.Design.ControlCategory.Shapes,
                                                                                      Key = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Shapes
                                                                                  },
                                                                                  new ControlCategoryMetadata()
                                                                                  {
                                                                                      DisplayName = "STENCILS",
                                                                                      Index = 4,
                                                                                      Key = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Stencils
                                                                                  },
                                                                                  new ControlCategoryMetadata()
                                                                                  {
                                                                                      DisplayName = "ANNOTATIONS / MARKUP",
                                                                                      Index = 5,
                                                                                      Key = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Annotations
                                                                                  },
                                                                                  new ControlCategoryMetadata()
                                                                                  {
                                                                                      DisplayName = "WIDGETS",
                                                                                      Index = (int)Infragistics.Prototypes.Model.Views.Design.ControlCategory.Widget,
                                                                                      Key = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Widget
                                                                                  },
                                                                              };

        /// <summary>
        /// Property-editor categories shared by every registration in this class. Each is a single
        /// static instance, so every EditableProperty that names it points at the same object, and
        /// changing its Name or Index changes it for all of them. ShapeCategory's Index of 10 is
        /// also the base from which TitleCategory and HintCategory compute theirs.
        /// </summary>
        public static readonly EditablePropertyCategory ShapeCategory = new EditablePropertyCategory()
                                                                            {
                                                                                Name = SR.ShapeCategory,
                                                                                Index = 10
                                                                            };

        /// <summary>
        /// Text section filled by AddTextProperties and by the Note and Label alignment entries;
        /// its Index of 20 is above ShapeCategory's 10.
        /// </summary>
        public static readonly EditablePropertyCategory TextCategory = new EditablePropertyCategory()
                                                                           {
                                                                               Name = SR.TextCategory,
                                                                               Index = 20
                                                                           };

        /// <summary>
        /// 2147483647 is int.MaxValue. StackItems, Type, Icon, DefaultIcon, Layout, ShowTabsOn and
        /// Behavior all share it, so Index alone sets no order among these seven.
        /// </summary>
        public static readonly EditablePropertyCategory StackItemsCategory = new EditablePropertyCategory()
                                                                                 {
                                                                                     Name = SR.StackItemsCategory,
                                                                                     Index = 2147483647
                                                                                 };

        /// <summary>
        /// Holds the chart and gauge type pickers registered at the start of LoadMetadata.
        /// </summary>
        public static readonly EditablePropertyCategory TypeCategory = new EditablePropertyCategory()
        {
            Name = SR.TypeCategory,
            Index = 2147483647
        };

        /// <summary>
        /// Table, Header and Cells carry the consecutive Index values 1, 2 and 3 and are used only
        /// by LoadGridMetadata, so the three grid sections rank by Index as table, header, then
        /// cells.
        /// </summary>
        public static readonly EditablePropertyCategory TableCategory = new EditablePropertyCategory()
        {
            Name = SR.TableCategory,
            Index = 1
        };

        public static readonly EditablePropertyCategory HeaderCategory = new EditablePropertyCategory()
        {
            Name = SR.HeaderCategory,
            Index = 2
        };

        public static readonly EditablePropertyCategory CellsCategory = new EditablePropertyCategory()
        {
            Name = SR.CellsCategory,
            Index = 3
        };

        /// <summary>
        /// Section for the per-item icon picker on TreeItem; the tree-wide picker on Tree goes in
        /// DefaultIconCategory below.
        /// </summary>
        public static readonly EditablePropertyCategory IconCategory = new EditablePropertyCategory()
        {
            Name = SR.IconCategory,
            Index = 2147483647
        };

        public static readonly EditablePropertyCategory DefaultIconCategory = new EditablePropertyCategory()
        {
            Name = SR.DefaultIconCategory,
            Index = 2147483647
        };

        /// <summary>
        /// Used only by the List direction picker.
        /// </summary>
        public static readonly EditablePropertyCategory LayoutCategory = new EditablePropertyCategory()
        {
            Name = SR.LayoutCategory,
            Index = 2147483647
        };

        /// <summary>
        /// Used only by the Tabs strip placement picker.
        /// </summary>
        public static readonly EditablePropertyCategory ShowTabsOnCategory = new EditablePropertyCategory()
        {
            Name = SR.ShowTabsOnCategory,
            Index = 2147483647
        };

        /// <summary>
        /// Index is computed from ShapeCategory.Index, so with ShapeCategory at 10 this gives 11.
        /// Static field initializers run in textual order, so ShapeCategory must stay declared
        /// above this field; placed below it, ShapeCategory would still be null here and the type
        /// initializer would throw a NullReferenceException.
        /// </summary>
        public static readonly EditablePropertyCategory TitleCategory = new EditablePropertyCategory()
        {
            Name = SR.TitleCategory,
            Index = ShapeCategory.Index + 1
        };

        /// <summary>
        /// 10 + 2 gives 12, one above TitleCategory's 11, so the MultilineButton title and hint
        /// sections have adjacent Index values directly after ShapeCategory.
        /// </summary>
        public static readonly EditablePropertyCategory HintCategory = new EditablePropertyCategory()
        {
            Name = SR.HintCategory,
            Index = ShapeCategory.Index + 2
        };

        /// <summary>
        /// Holds the Slider and ProgressBar value entries and the ProgressBar indeterminate switch.
        /// </summary>
        public static readonly EditablePropertyCategory BehaviorCategory = new EditablePropertyCategory()
        {
            Name = SR.BehaviorCategory,
            Index = 2147483647
        };

        /// <summary>
        /// A separate instance that reuses SR.HintCategory as its Name but has its own Index of 50,
        /// so it is not the same category as HintCategory (Index 12). TextBox and PasswordBox put
        /// their watermark text here.
        /// </summary>
        public static readonly EditablePropertyCategory WatermarkCategory = new EditablePropertyCategory()
        {
            Name = SR.HintCategory,
            Index = 50
        };

        /// <summary>
        /// Keys assigned to PropertyEditorKey on the Content and Viewbox entries in LoadMetadata;
        /// each constant is used by exactly one registration.
        /// </summary>
        private const string CanvasBackgroundPropertyEditorKey = "CanvasBackground";
        private const string CanvasSizePropertyEditorKey = "CanvasSize";
        private const string ViewboxSizePropertyEditorKey = "ViewboxSize";
        private const string DesignTimeOpacityEditorKey = "DesignTimeOpacity";

        /// <summary>
        /// Registers every property-editor entry. Each block builds one EditableProperty or
        /// subclass and passes it to AddPropertyMetadata: DeclaringType and Name identify the
        /// property, Category picks the section, Position the cell in that section's grid, and
        /// Editor either a control type or a factory, optionally with a style key. Factory lambdas
        /// are not run here; the editor is created only when the service invokes them. A null
        /// metadataService throws NullReferenceException on the first call.
        /// </summary>
        public void LoadMetadata(MetadataService metadataService)
        {
            // The getter casts the edited object to MockBase to read MockType, so an object that
            // is not a MockBase would throw InvalidCastException inside the lambda.
            // ChartMock.ElementList is given twice, once as the property's Definitions and once to
            // the ElementTypeEditor the factory builds, so both read the same list.
            metadataService.AddPropertyMetadata(new ElementAssignmentsEditableProperty(o => ((MockBase)o).MockType)
            {
                DeclaringType = typeof(ChartMock),
                Definitions = ChartMock.ElementList,
                Name = MockBase.MockTypeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 3, ColumnSpan = 10 },
                Category = TypeCategory,
                Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickChartToolip)
                                                       {
                                                           Definitions = ChartMock.ElementList
                                                       })
            });
            
            // Same full-width layout as the chart entry, row 3 spanning ten columns of
            // TypeCategory, but bound to GaugeMock, its element list and the gauge picker tooltip.
            metadataService.AddPropertyMetadata(new ElementAssignmentsEditableProperty(o => ((MockBase)o).MockType)
            {
                DeclaringType = typeof(GaugeMock),
                Definitions = GaugeMock.ElementList,
                Name = MockBase.MockTypeProperty.Name,
                IsBrowsable = true,
                Category = TypeCategory,
                Position = new GridPosition { Column = 0, Row = 3, ColumnSpan = 10 },
                Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickGaugeToolip)
                                                       {
                                                           Definitions = GaugeMock.ElementList
                                                       })
            });

            // Text gets the shared font family, size, style and foreground entries; addUnderline
            // false selects the style editor without an underline toggle.
            AddTextProperties(metadataService, typeof(Text), addUnderline: false);

            // Note's background sits at column 2, row 1 of ShapeCategory; the Align entry below
            // uses the same coordinates but in TextCategory.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Note),
                Name = Note.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 2,
                    Row = 1
                },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            // Note gets no AddTextProperties call in this method, so this alignment editor is its
            // only entry in TextCategory.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Note),
                Name = Note.AlignProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 2,
                    Row = 1,
                },
                Category = TextCategory,
                Editor = new EditorAttribute(typeof(TextAlignEditor))
            });

            // Callout is registered under Note.BackgroundProperty.Name, with the same cell,
            // category and colour editor style as Note's background.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Callout),
                Name = Note.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 2,
                    Row = 1,
                },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            // Tree receives the four text entries first, then its icon picker and shape entries.
            AddTextProperties(metadataService, typeof(Tree), addUnderline: false);

            // Name is a literal string rather than a descriptor's name, so it matches no property
            // descriptor referenced in this class. The row spans ten columns so the TreeIconEditor
            // takes the full width of DefaultIconCategory.
            metadataService.AddPropertyMetadata(new TreeIconEditableProperty()
            {
                DeclaringType = typeof(Tree),
                Name = "TreeIconEditableProperty",
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 0, Row = 3, ColumnSpan = 10
                },
                Category = DefaultIconCategory,
                Editor = new EditorAttribute(() => new TreeIconEditor())
            });

            // No Position is set here, unlike the Tree border entries that follow, so this entry
            // keeps whatever Position EditableProperty has by default.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Tree),
                Name = Tree.BackgroundProperty.Name,
                IsBrowsable = true,
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            // Border colour at column 1, row 0; thickness and rounding follow at columns 2 and 3,
            // giving the explicit cells of Tree's shape row.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Tree),
                Name = Tree.BorderColorProperty.Name,
                IsBrowsable = true,
                Category = ShapeCategory,
                Position = new GridPosition { Column = 1, Row = 0 },
                Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
            });

            // ThicknessEditor is created through a factory so its constructor argument of 200 and
            // ShowCaption can be set. The caption here is the literal "Thickness", where Button
            // and MultilineButton use SR.Thickness.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Tree),
                Name = Tree.BorderThicknessProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 0, Column = 2, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Right },
                Category = ShapeCategory,
                Editor = new EditorAttribute(() => new ThicknessEditor(200) { ShowCaption = true }, "ThicknessEditor"),
                Caption = "Thickness"
            });
            
            // Rounding editor with the SR.Rounding caption, top-aligned in column 3 of row 0, the
            // same layout used for CornerRadius on Button, ListBox and MultilineButton.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Tree),
                Name = Tree.CornerRadiusProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 0, Column = 3, VerticalAlignment = VerticalAlignment.Top },
                Category = ShapeCategory,
                Caption = SR.Rounding,
                Editor = new EditorAttribute(() => new RoundingEditor { ShowCaption = true }, "RoundingEditor")
            });

            // Per-item icon picker on TreeItem in IconCategory, row 2 spanning ten columns; like
            // the Tree entry its Name is a literal rather than a descriptor name.
            metadataService.AddPropertyMetadata(new TreeItemIconEditableProperty()
            {
                DeclaringType = typeof(TreeItem),
                Name = "TreeItemIconEditableProperty",
                IsBrowsable = true,
                Position = new GridPosition
                               {
                                   Column = 0, Row = 2, ColumnSpan = 10
                               },
                Category = IconCategory,
                Editor = new EditorAttribute(() => new TreeItemIconEditor())
            });

            // The combo offers the four Dock values Top, Left, Bottom and Right, so the chosen
            // value is a System.Windows.Controls.Dock member, the type aliased as Dock in the
            // using directives.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Tabs),
                Name = Tabs.TabStripPlacementProperty.Name,
                IsBrowsable = true,
                Category = ShowTabsOnCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.CtxPanelTabLocationTooltip)
                {
                    Values = new Collection<object> { Dock.Top, Dock.Left, Dock.Bottom, Dock.Right }
                }, "ReadonlyComboBoxEditor")
            });

            // Tabs has two background entries: this one, with no Position, and TabBackground below
            // at column 1 with its own style key.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Tabs),
                Name = Tabs.BackgroundProperty.Name,
                IsBrowsable = true,
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });
            
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Tabs),
                Name = Tabs.TabBackgroundProperty.Name,
                IsBrowsable = true,
                Category = ShapeCategory,
                Position = new GridPosition { Column = 1, Row = 0 },
                Editor = new EditorAttribute(typeof(ColorEditor), "TabBackgroundPropertyColorControl")
            });
            
            // Border colour at column 2 and thickness at column 3, after the two background
            // colours.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Tabs),
                Name = Tabs.BorderColorProperty.Name,
                IsBrowsable = true,
                Category = ShapeCategory,
                Position = new GridPosition { Column = 2, Row = 0 },
                Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
            });

            // Thickness uses EditableComboBoxEditor with the SingleBorderThicknessSizeEditor
            // style, the same pair Polyline and Ellipse use, rather than the ThicknessEditor given
            // to Tree and Button.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Tabs),
                Name = Tabs.BorderThicknessProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 0, Column = 3 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.CtxPanelThicknessTooltip), "SingleBorderThicknessSizeEditor")
            });

            // Text entries for Tabs come after its shape entries; AddTextProperties always places
            // them in TextCategory, whatever their position in this method.
            AddTextProperties(metadataService, typeof(Tabs), addUnderline: false);

            // TextBox gets background and border colour side by side in row 0, columns 0 and 1 of
            // ShapeCategory, and no text entries.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(TextBox),
                Name = TextBox.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(TextBox),
                Name = TextBox.BorderProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 1, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
            });

            // Watermark text uses a single-line TextEditor with a fixed tooltip string and spans
            // two columns of WatermarkCategory.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(TextBox),
                Name = TextBox.WatermarkTextProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition {Column = 0, Row = 0, ColumnSpan = 2 },
                Category = WatermarkCategory,
                Editor = new EditorAttribute(() => new TextEditor { Tooltip = "Change Hint" }, "SingleLineTextEditor")
            });
            
            // PasswordBox repeats the three TextBox entries with its own descriptors: background,
            // border and watermark, with identical cells and editors.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(PasswordBox),
                Name = PasswordBox.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(PasswordBox),
                Name = PasswordBox.BorderProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 1, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(PasswordBox),
                Name = PasswordBox.WatermarkTextProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0, ColumnSpan = 2  },
                Category = WatermarkCategory,
                Editor = new EditorAttribute(() => new TextEditor { Tooltip = "Change Hint" }, "SingleLineTextEditor")
            });
            
            // TextArea is registered under TextBox's descriptor names for background and border,
            // with the same cells and editors as TextBox but no watermark entry.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(TextArea),
                Name = TextBox.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(TextArea),
                Name = TextBox.BorderProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 1, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
            });

            // SearchBox gets only a background entry, named after TextBox.BackgroundProperty.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(SearchBox),
                Name = TextBox.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            // Label passes addUnderline true, so its font style editor is EditFontStyleControl.
            // Label, EditableText and Link are the only types registered here with the
            // underline-capable editor.
            AddTextProperties(metadataService, typeof(Label), addUnderline: true);

            // Same alignment editor and cell as Note's: column 2 of row 1 in TextCategory, beside
            // the style and foreground cells that AddTextProperties puts in columns 0 and 1 of row
            // 1.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Label),
                Name = Label.AlignProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 2, Row = 1 },
                Category = TextCategory,
                Editor = new EditorAttribute(typeof(TextAlignEditor))
            });

            AddTextProperties(metadataService, typeof(EditableText), addUnderline: true);

            // Only marks the watermark browsable; Category, Position and Editor stay at whatever
            // EditableProperty defaults to.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(EditableText),
                Name = EditableText.WatermarkProperty.Name,
                IsBrowsable = true,
            });

            // Button's shape row: background at column 0, border colour at 1, thickness at 2 and
            // rounding at 3, all in row 0 of ShapeCategory.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Button),
                Name = Button.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Button),
                Name = Button.BorderColorProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 1, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
            });

            // Top- and right-aligned within its cell, captioned with SR.Thickness.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Button),
                Name = Button.BorderThicknessProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 0, Column = 2, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Right },
                Category = ShapeCategory,
                Editor = new EditorAttribute(() => new ThicknessEditor(200) { ShowCaption = true }, "ThicknessEditor"),
                Caption = SR.Thickness
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Button),
                Name = Button.CornerRadiusProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 0, Column = 3, VerticalAlignment = VerticalAlignment.Top },
                Category = ShapeCategory,
                Caption = SR.Rounding,
                Editor = new EditorAttribute(() => new RoundingEditor { ShowCaption = true }, "RoundingEditor")
            });

            // Link gets the underline-capable style editor.
            AddTextProperties(metadataService, typeof(Link), addUnderline: true);
            // LoadMultilineButtonProps is static and reads only the static categories, so nothing
            // it does depends on earlier steps of this method. It fills the Title, Hint and Shape
            // sections of MultilineButton.
            LoadMultilineButtonProps(metadataService);

            // Direction choices are the localized strings SR.ListDirectionVertical and
            // SR.ListDirectionHorizontal, so the value handed to the property is one of those
            // strings, not an enum member.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(List),
                Name = List.DirectionProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 0, Column = 0, VerticalAlignment = VerticalAlignment.Top },
                Category = LayoutCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.CtxPanelListDirectionTooltip)
                {
                    Values = new Collection<object>()
                                           {
                                               SR.ListDirectionVertical,
                                               SR.ListDirectionHorizontal
                                           }
                }, "ReadonlyComboBoxEditor")
            });
            
            // List's shape entries use row 1 rather than row 0: background, border colour,
            // thickness and rounding in columns 0 to 3.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(List),
                Name = List.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 1, Column = 0, VerticalAlignment = VerticalAlignment.Top },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(List),
                Name = List.BorderColorProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 1, Column = 1, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Right },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
            });

            // This ThicknessEditor entry sets no Caption, unlike the Tree and ListBox entries that
            // pass one.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(List),
                Name = List.ThicknessProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 1, Column = 2, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Right },
                Category = ShapeCategory,
                Editor = new EditorAttribute(() => new ThicknessEditor(200) { ShowCaption = true }, "ThicknessEditor")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(List),
                Name = List.CornerRadiusProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 1, Column = 3, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Right },
                Category = ShapeCategory,
                Caption = SR.Rounding,
                Editor = new EditorAttribute(() => new RoundingEditor { ShowCaption = true }, "RoundingEditor")
            });

            // ListBox follows the Tree pattern: text entries, then background with no Position,
            // border at column 1, thickness at 2 and rounding at 3 in row 0.
            AddTextProperties(metadataService, typeof(ListBox), addUnderline: false);
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ListBox),
                Name = ListBox.BackgroundProperty.Name,
                IsBrowsable = true,
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ListBox),
                Name = ListBox.BorderColorProperty.Name,
                IsBrowsable = true,
                Category = ShapeCategory,
                Position = new GridPosition { Column = 1, Row = 0 },
                Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ListBox),
                Name = ListBox.BorderThicknessProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 0, Column = 2, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Right },
                Category = ShapeCategory,
                Editor = new EditorAttribute(() => new ThicknessEditor(200) { ShowCaption = true }, "ThicknessEditor"),
                Caption = "Thickness"
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ListBox),
                Name = ListBox.CornerRadiusProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 0, Column = 3, VerticalAlignment = VerticalAlignment.Top },
                Category = ShapeCategory,
                Caption = SR.Rounding,
                Editor = new EditorAttribute(() => new RoundingEditor { ShowCaption = true }, "RoundingEditor")
            });

            // ComboBox gets text entries plus background and border colour only, with no thickness
            // or rounding.
            AddTextProperties(metadataService, typeof(ComboBox), addUnderline: false);
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ComboBox),
                Name = ComboBox.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ComboBox),
                Name = ComboBox.BorderColorProperty.Name,
                IsBrowsable = true,
                Category = ShapeCategory,
                Position = new GridPosition { Column = 1, Row = 0 },
                Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
            });
            // Icon colour goes to column 1, row 0 of ShapeCategory with the background colour
            // style key; Icon's IsSelected entry near the end of this method is given the same
            // cell.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Icon),
                Name = Icon.ColorProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 1, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            // Orientation choices are the SR strings for horizontal and vertical; OptionGroup's
            // text entries are added right after.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(OptionGroup),
                Name = OptionGroup.OrientationProperty.Name,
                IsBrowsable = true,
                Category = StackItemsCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.CtxPanelRadioOrientationTooltip)
                {
                    Values = new Collection<object>()
                                           {
                                               SR.RadioButtonHorizontal,
                                               SR.RadioButtonVertical
                                           }
                }, "ReadonlyComboBoxEditor")
            });

            AddTextProperties(metadataService, typeof(OptionGroup), addUnderline: false);

            // IsExpanded gets only the SR.Opened caption, with no Category, Position or Editor.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Expander),
                Name = Expander.IsExpandedProperty.Name,
                IsBrowsable = true,
                Caption = SR.Opened
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(DateChooser),
                Name = DateChooser.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            // Slider has separate thumb and track colours in columns 0 and 1, each with its own
            // style key.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Slider),
                Name = Slider.ThumbBackgroundProperty.Name,
                IsBrowsable = true,
                Category = ShapeCategory,
                Position = new GridPosition { Column = 0, Row = 0 },
                Editor = new EditorAttribute(typeof(ColorEditor), "ThumbBackgroundPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Slider),
                Name = Slider.TrackBackgroundProperty.Name,
                IsBrowsable = true,
                Category = ShapeCategory,
                Position = new GridPosition { Column = 1, Row = 0 },
                Editor = new EditorAttribute(typeof(ColorEditor), "TrackBackgroundPropertyColorControl")
            });

            // The value entry sets Description rather than Caption and no Editor, at column 0, row
            // 0 of BehaviorCategory; ProgressBar's value entry below is configured the same way.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Slider),
                Name = Slider.ValueProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0 },
                Category = BehaviorCategory,
                Description = SR.Value
            });

            // Foreground is edited with the ProgressColorPropertyControl style at column 0, with
            // the background beside it at column 1.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ProgressBar),
                Name = ProgressBar.ForegroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "ProgressColorPropertyControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ProgressBar),
                Name = ProgressBar.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 1, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ProgressBar),
                Name = ProgressBar.ValueProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0 },
                Category = BehaviorCategory,
                Description = SR.Value
            });

            // The radio editor offers true and false for IsIndeterminate. The Style is looked up
            // inside the factory lambda, so Application.Current.Resources is read each time the
            // editor is created, not while metadata loads; the cast to Style throws
            // InvalidCastException if the resource under that key is of another type.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ProgressBar),
                Name = ProgressBar.IsIndeterminateProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 1, Row = 0 },
                Category = BehaviorCategory,
                Editor = new EditorAttribute(() => new RadioButtonEditor
                                                       {
                                                           RadioButtonStyle = (Style)Application.Current.Resources["ProgressTypeEditorRadioButton"],
                                                           Values = new Collection<object> { true, false }
                                                       }, "ProgressTypeEditor"),
                Caption = SR.ProgressType
            });

            // Calendar gets only a background colour entry.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Calendar),
                Name = Calendar.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0 },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            // ContainerBox background and colour both request row 0, column 0, left-aligned, with
            // the background and border style keys; thickness, rounding and padding follow in row
            // 1, columns 0 to 2.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ContainerBox),
                Name = ContainerBox.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 0, Column = 0, HorizontalAlignment = HorizontalAlignment.Left },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ContainerBox),
                Name = ContainerBox.ColorProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 0, Column = 0, HorizontalAlignment = HorizontalAlignment.Left },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
            });

            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ContainerBox),
                Name = ContainerBox.ThicknessProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 1, Column = 0, VerticalAlignment = VerticalAlignment.Top },
                Category = ShapeCategory,
                Editor = new EditorAttribute(() => new ThicknessEditor(200) { ShowCaption = true }, "ThicknessEditor")
            });
            
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ContainerBox),
                Name = ContainerBox.CornerRadiusProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 1, Column = 1, VerticalAlignment = VerticalAlignment.Top },
                Category = ShapeCategory,
                Caption = SR.Rounding,
                Editor = new EditorAttribute(() => new RoundingEditor { ShowCaption = true }, "RoundingEditor")
            });

            // Padding also uses ThicknessEditor; it differs from the border thickness entry only
            // in its SR.Padding caption and its column.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(ContainerBox),
                Name = ContainerBox.PaddingProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 1, Column = 2, VerticalAlignment = VerticalAlignment.Top },
                Category = ShapeCategory,
                Caption = SR.Padding,
                Editor = new EditorAttribute(() => new ThicknessEditor(200) { ShowCaption = true }, "ThicknessEditor")
            });

            // Registered on Control with no Category; the HotSpot and Viewbox entries later
            // register the same name for those types with IsBrowsable false. The slider is bounded
            // to 0 through 1, and SmallChange and LargeChange are both 0.2.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Control),
                Name = Control.OpacityProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                                     {
                                         Column = 1,
                                         Row = 0
                                     },
                Editor = new EditorAttribute(() => new SliderEditor(true)
                                                       {
                                                           MinValue = 0,
                                                           MaxValue = 1,
                                                           Precision = 2,
                                                           SmallChange = 0.2,
                                                           LargeChange = 0.2
                                                       }),
                Description = SR.Transparency
            });

            // The only entry here with Position explicitly null and HasCustomContainer true; it
            // uses BoundsEditableProperty with ControlSizeEditor. Its Name comes from
            // Panel.BoundsExtensionProperty while DeclaringType is Control.
            metadataService.AddPropertyMetadata(new BoundsEditableProperty("Bounds")
            {
                DeclaringType = typeof(Control),
                Name = Panel.BoundsExtensionProperty.Name,
                IsBrowsable = true,
                Position = null,
                HasCustomContainer = true,
                Editor = new EditorAttribute(typeof(ControlSizeEditor))
            });

            // Tooltip spans five columns of row 1 and uses TextEditor with the TooltipEditor
            // style; the Viewbox entry later registers the same name as not browsable.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Control),
                Name = Control.TooltipProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 0,
                    Row = 1,
                    ColumnSpan = 5
                },
                Description = SR.Tooltip,
                Editor = new EditorAttribute(typeof(TextEditor), "TooltipEditor"),
            });

            // Shape background at column 0, row 0 of ShapeCategory.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Shape),
                Name = Shape.BackgroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 0,
                    Row = 0,
                },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            // RowSpan 2 makes the colour cell cover rows 0 and 1 of column 1, aligned to its top
            // right.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Shape),
                Name = Shape.ColorProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 1,
                    Row = 0,
                    RowSpan = 2,
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Right
                },
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
            });

            // Polyline thickness at column 2 uses the combo editor;
            // Polyline.ThicknessProperty.Name is reused as the name for the Arrow, Rectangle and
            // HotSpot thickness entries below.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Polyline),
                Name = Polyline.ThicknessProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 2,
                    Row = 0
                },
                Category = ShapeCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.CtxPanelThicknessTooltip), "SingleBorderThicknessSizeEditor"),                
            });

            // Arrow, Ellipse, Rectangle, Line and HotSpot register names that have browsable
            // entries elsewhere in this method, here with IsBrowsable false and nothing else set.
            // Arrow gets both its thickness and its background registered as not browsable.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Arrow),
                Name = Polyline.ThicknessProperty.Name,
                IsBrowsable = false
            });

            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Arrow),
                Name = Shape.BackgroundProperty.Name,
                IsBrowsable = false
            });

            // Ellipse keeps thickness browsable with the combo editor in column 2; the next entry
            // registers its background as not browsable.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Ellipse),
                Name = Ellipse.ThicknessProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                                     {
                                         Row = 0,
                                         Column = 2
                                     },
                Category = ShapeCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.CtxPanelThicknessTooltip), "SingleBorderThicknessSizeEditor")
            });
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Ellipse),
                Name = Shape.BackgroundProperty.Name,
                IsBrowsable = false
            });

            // Rectangle uses Polyline's thickness name but the ThicknessEditor control, not the
            // combo used for Polyline and Ellipse, and adds rounding in column 3.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Rectangle),
                Name = Polyline.ThicknessProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                                     {
                                         Row = 0,
                                         Column = 2,
                                         VerticalAlignment = VerticalAlignment.Top,
                                         HorizontalAlignment = HorizontalAlignment.Right
                                     },
                Category = ShapeCategory,
                Editor = new EditorAttribute(() => new ThicknessEditor(200) { ShowCaption = true }, "ThicknessEditor")
            });
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Rectangle),
                Name = Shape.BackgroundProperty.Name,
                IsBrowsable = false
            });

            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Rectangle),
                Name = Rectangle.CornerRadiusProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                                     {
                                         Row = 0,
                                         Column = 3,
                                         VerticalAlignment = VerticalAlignment.Top
                                     },
                Category = ShapeCategory,
                Caption = SR.Rounding,
                Editor = new EditorAttribute(()=>new RoundingEditor { ShowCaption = true },
                                               "RoundingEditor")
            });

            // Line registers only its background as not browsable.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Line),
                Name = Shape.BackgroundProperty.Name,
                IsBrowsable = false
            });

            // HotSpot registers all four of opacity, thickness, colour and background as not
            // browsable.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(HotSpot),
                Name = Control.OpacityProperty.Name,
                IsBrowsable = false
            });

            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(HotSpot),
                Name = Polyline.ThicknessProperty.Name,
                IsBrowsable = false
            });

            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(HotSpot),
                Name = Shape.ColorProperty.Name,
                IsBrowsable = false
            });

            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(HotSpot),
                Name = Shape.BackgroundProperty.Name,
                IsBrowsable = false
            });

            // Built as a local and then registered. It lists Width and Height in
            // PropertyDependendcies, sets CanvasSizePropertyEditorKey instead of a Category or
            // Position, and has a literal Name.
            var canvasSizeEditableProperty = new CanvasSizeEditor.CanvasSizeEditableProperty()
                                  {
                                      DeclaringType = typeof(Content),
                                      Name = "CanvasSizeEditableProperty",
                                      PropertyDependendcies = new[] { "Width", "Height" },
                                      IsBrowsable = true,
                                      PropertyEditorKey = CanvasSizePropertyEditorKey,
                                  };

            metadataService.AddPropertyMetadata(canvasSizeEditableProperty);

            // Content background carries CanvasBackgroundPropertyEditorKey and, like the canvas
            // size entry, no Category or Position.
            metadataService.AddPropertyMetadata(new EditableProperty
            {
                DeclaringType = typeof(Content),
                Name = Content.BackgroundProperty.Name,
                IsBrowsable = true,
                PropertyEditorKey = CanvasBackgroundPropertyEditorKey,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
            });

            // Same pattern as the canvas size entry: a local of the nested editable-property type,
            // depending on Size and keyed by ViewboxSizePropertyEditorKey.
            var viewportSizeEditableProperty = new ViewportSizeEditor.ViewportSizeEditableProperty()
            {
                DeclaringType = typeof(Viewbox),
                Name = "ViewportSizeEditableProperty",
                PropertyDependendcies = new[] { "Size"},
                IsBrowsable = true,
                PropertyEditorKey = ViewboxSizePropertyEditorKey,
            };

            metadataService.AddPropertyMetadata(viewportSizeEditableProperty);

            // Viewbox gets design-time opacity from the Design extension property through its own
            // nested EditableProperty type and key; the two entries after it register Control
            // opacity and tooltip as not browsable on Viewbox.
            metadataService.AddPropertyMetadata(new DesignTimeOpacitySliderEditor.EditableProperty
            {
                DeclaringType = typeof(Viewbox),
                Name = Design.DesignTimeOpacityExtensionProperty.Name,
                IsBrowsable = true,
                PropertyEditorKey = DesignTimeOpacityEditorKey,
                Description = SR.Transparency
            });

            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Viewbox),
                Name = Control.OpacityProperty.Name,
                IsBrowsable = false
            });

            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(Viewbox),
                Name = Control.TooltipProperty.Name,
                IsBrowsable = false
            });

            // IsSelected uses IconSelectedCheckboxEditor with the GenericCheckBoxEditor style and
            // the SR.InvertIconColor caption.
            metadataService.AddPropertyMetadata(new EditableProperty
                                                    {
                                                        DeclaringType= typeof(Icon),
                                                        Name = Icon.IsSelectedProperty.Name,
                                                        IsBrowsable = true,
                                                        Position = new GridPosition
                                                                       {
                                                                           Column = 1,
                                                                           Row = 0
                                                                       },
                                                        Category = ShapeCategory,
                                                        Caption = SR.InvertIconColor,
                                                        Editor = new EditorAttribute(typeof(IconSelectedCheckboxEditor), "GenericCheckBoxEditor")
                                                    });
            // ButtonBar's text entries, then the grid entries, end the method.
            AddTextProperties(metadataService, typeof(ButtonBar), addUnderline: false);
            // LoadGridMetadata registers through AddMetadata, which takes each DeclaringType from
            // the DataProperty's owner rather than from a typeof here.
            LoadGridMetadata(metadataService);
        }

        /// <summary>
        /// Registers one converter per type with the service; when each converter runs is decided
        /// by MetadataService. A null metadataService throws NullReferenceException on the first
        /// call.
        /// </summary>
        public void LoadConverters(MetadataService metadataService)
        {
            // The first six map item types to their converters; Option is paired with
            // RadioButtonConverter and ListItem with ListBoxItemConverter.
            metadataService.AddConverter(typeof(TreeItem), new TreeItemConverter());
            metadataService.AddConverter(typeof(MenuItem), new MenuItemConverter());
            metadataService.AddConverter(typeof(ListItem), new ListBoxItemConverter());
            metadataService.AddConverter(typeof(Item), new ItemConverter());
            metadataService.AddConverter(typeof(Option), new RadioButtonConverter());
            metadataService.AddConverter(typeof(ButtonBarItem), new ButtonBarItemConverter());
            // The last six cover value types: Thickness, CornerRadius, double, int, Orientation
            // and Scroll.
            metadataService.AddConverter(typeof(Thickness), new ThicknessConverter());
            metadataService.AddConverter(typeof(CornerRadius), new CornerRadiusConverter());
            metadataService.AddConverter(typeof(double), new DoubleConverter());
            metadataService.AddConverter(typeof(int), new IntConverter());
            metadataService.AddConverter(typeof(Orientation), new OrientationConverter());
            metadataService.AddConverter(typeof(Scroll), new ScrollConverter());
        }

        /// <summary>
        /// Shared builder for the grid entries. It always creates a browsable EditableProperty with
        /// a GridPosition, so even all-default arguments write column 0, row 0, columnSpan 0 and
        /// null alignments explicitly. Caption, description, validation and isEnabled are copied
        /// only when non-null, otherwise EditableProperty keeps its own values.
        /// </summary>
        private void AddMetadata(MetadataService metadataService,
            DataProperty property,
            EditablePropertyCategory category,
            int column = 0,
            int row = 0,
            int columnSpan = 0,
            VerticalAlignment? verticalAlignment = null,
            HorizontalAlignment? horizontalAlignment = null,
            string caption = null,
            string description = null,
            Type editorType = null,
            Func<PropertyEditorControl> createEditor = null,
            string editorStyle = null,
            Func<object, IEnumerable<object>, bool> validationFunction = null,
            string validationMessage = null,
            Func<IEnumerable<object>, bool> isEnabled = null)
        {
            // DeclaringType is the CLR type behind the descriptor's owner data type, so callers
            // never name the control type themselves.
            var result = new EditableProperty
            {
                DeclaringType = property.OwnerDataType.InstanceType,
                Name = property.Name,
                IsBrowsable = true,
                Position = new GridPosition
                               {
                                   Row = row,
                                   Column = column,
                                   ColumnSpan = columnSpan,
                                   VerticalAlignment = verticalAlignment,
                                   HorizontalAlignment = horizontalAlignment
                               },
                Category = category, 
            };

            // Editor choice by priority: an editor type wins over a factory, and a factory over a
            // bare style key. HeaderFontSize passes createEditor and editorStyle with no type, so
            // it gets the factory plus the FontSizeEditor style; the gridline and header-visible
            // checkboxes pass only a style, so they get EditorAttribute with a null type. With
            // none of the three, Editor is left unset.
            if (editorType != null)
                result.Editor = new EditorAttribute(editorType, editorStyle);
            else if (createEditor != null)
                result.Editor = new EditorAttribute(createEditor, editorStyle);
            else if (!String.IsNullOrEmpty(editorStyle))
                result.Editor = new EditorAttribute((Type)null, editorStyle);
            
            // IsEnabledFunc is assigned only when given; no caller in this class passes isEnabled.
            if(isEnabled!=null)
                result.IsEnabledFunc = isEnabled;
            
            if (caption != null)
                result.Caption = caption;
            if (description != null)
                result.Description = description;
            // validationMessage is used only together with validationFunction, so a message alone
            // is dropped. The grid font size calls pass ValidFontSize with no message, so the
            // attribute receives null.
            if (validationFunction != null)
                result.ValidationAttribute = new ValidationAttribute(validationFunction, validationMessage);

            metadataService.AddPropertyMetadata(result);
        }

        /// <summary>
        /// Grid entries in three sections. TableCategory gets background, border colour, thickness
        /// and alternate row colour in columns 0 to 3 of row 0, then the vertical and horizontal
        /// gridline checkboxes, each spanning four columns, in rows 1 and 2. HeaderCategory and
        /// CellsCategory each get font family and size in row 0 and further entries in row 1.
        /// </summary>
        private void LoadGridMetadata(MetadataService metadataService)
        {
            AddMetadata(metadataService, Grid.BackgroundProperty, TableCategory, 0, 0,
                editorType: typeof(ColorEditor), editorStyle: "BackgroundPropertyColorControl");
            
            AddMetadata(metadataService, Grid.BorderColorProperty, TableCategory, 1, 0,
                editorType: typeof(ColorEditor), editorStyle: "BorderPropertyColorControl");

            // ShowCaption is false here, whereas every other ThicknessEditor in this class sets it
            // true.
            AddMetadata(metadataService, Grid.BorderThicknessProperty, TableCategory, 2, 0,
                createEditor: () => new ThicknessEditor(200) { ShowCaption = false }, editorStyle: "ThicknessEditor");

            AddMetadata(metadataService, Grid.AlternateRowColorProperty, TableCategory, 3, 0,
                verticalAlignment: VerticalAlignment.Center,
                editorType: typeof(ColorEditor), editorStyle: "AlternateRowColorPropertyColorControl");
            
            // The named arguments come in a different order from the parameters; C# binds them by
            // name, so this is column 0, row 1.
            AddMetadata(metadataService, Grid.VerticalGridLinesVisibleProperty, TableCategory,
                row: 1, column: 0, columnSpan: 4,
                verticalAlignment: VerticalAlignment.Center,
                caption: SR.GridVerticalGridLinesVisibleLabel,
                editorStyle: "GenericCheckBoxEditor");
            AddMetadata(metadataService, Grid.HorizontalGridLinesVisibleProperty, TableCategory,
                row: 2, column: 0, columnSpan: 4,
                verticalAlignment: VerticalAlignment.Center,
                caption: SR.GridHorizontalGridLinesVisibleLabel,
                editorStyle: "GenericCheckBoxEditor");

            // Header font family takes two columns and font size the next two, so row 0 spans four
            // columns as in the table section.
            AddMetadata(metadataService, Grid.HeaderFontFamilyProperty, HeaderCategory,
                column: 0, row: 0, columnSpan: 2,
                editorType: typeof(FontEditor));
            // Both createEditor and editorStyle are passed, so AddMetadata takes the factory
            // branch and keeps the FontSizeEditor style, with ValidFontSize as validation.
            AddMetadata(metadataService, Grid.HeaderFontSizeProperty, HeaderCategory,
                column: 2, row: 0, columnSpan: 2,
                editorStyle: "FontSizeEditor",
                validationFunction: ValidFontSize,
                createEditor: () => new EditableComboBoxEditor(SR.CtxPanelFontSizeTooltip));
            AddMetadata(metadataService, Grid.HeaderFontStyleProperty, HeaderCategory,
                column: 0, row: 1,
                editorType: typeof(EditFontStyleWOUnderlineControl));

            // Header font style, foreground and background all request column 0, row 1;
            // AddMetadata copies each position exactly as given.
            AddMetadata(metadataService, Grid.HeaderForegroundProperty, HeaderCategory,
                column: 0, row: 1,
                editorType: typeof(ColorEditor), editorStyle: "ForegroundPropertyColorControl");
            AddMetadata(metadataService, Grid.HeaderBackgroundProperty, HeaderCategory,
                column: 0, row: 1,
                editorType: typeof(ColorEditor), editorStyle: "BackgroundPropertyColorControl");
            // The header-visible checkbox is at column 2 of row 1, spanning two columns; it passes
            // a caption and style only, so it takes AddMetadata's style-only editor branch.
            AddMetadata(metadataService, Grid.IsHeaderVisibleProperty, HeaderCategory,
                row: 1, column: 2, columnSpan: 2,
                verticalAlignment: VerticalAlignment.Center,
                caption: SR.GridShowHeaderLabel,
                editorStyle: "GenericCheckBoxEditor");
            // Cells repeat the header's font layout, family and size in row 0 and style and
            // foreground at column 0 of row 1, without background or visibility entries.
            AddMetadata(metadataService, Grid.FontFamilyProperty, CellsCategory,
                column: 0, row: 0, columnSpan: 2,
                editorType: typeof(FontEditor));
            AddMetadata(metadataService, Grid.FontSizeProperty, CellsCategory,
                column: 2, row: 0, columnSpan: 2,
                editorStyle: "FontSizeEditor",
                validationFunction: ValidFontSize,
                createEditor: () => new EditableComboBoxEditor(SR.CtxPanelFontSizeTooltip));

            AddMetadata(metadataService, Grid.FontStyleProperty, CellsCategory,
                column: 0, row: 1,
                editorType: typeof(EditFontStyleWOUnderlineControl));
            AddMetadata(metadataService, Grid.ForegroundProperty, CellsCategory,
                column: 0, row: 1,
                editorType: typeof(ColorEditor), editorStyle: "ForegroundPropertyColorControl");
        }

        /// <summary>
        /// Accepts only a boxed double above 0 and at most 1500. For example 12.0 and 1500.0 pass;
        /// 0.0 and 1500.5 fail; a boxed int 12 fails the type test; null fails; NaN fails because
        /// every comparison with it is false. The selection argument is not read.
        /// </summary>
        private static bool ValidFontSize(object value, IEnumerable<object> selection)
        {
            return value is double && ((double)value > 0.0 && (double)value <= 1500.0);
        }

        /// <summary>
        /// Registers four entries in TextCategory for controlType, named after Text's descriptors
        /// whatever the type: family at column 0 spanning two, size at column 2 spanning two, style
        /// at column 0 of row 1 and foreground at column 1 of row 1. Public and static, so callers
        /// need no instance.
        /// </summary>
        public static void AddTextProperties(MetadataService metadataService, Type controlType, bool addUnderline)
        {
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = controlType,
                Name = Text.FontFamilyProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0, ColumnSpan = 2 },
                Category = TextCategory,
                Editor = new EditorAttribute(typeof(FontEditor))
            });
            // Font size is checked with ValidFontSize, so only doubles in the range (0, 1500]
            // pass; the ValidationAttribute gets no message.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = controlType,
                Name = Text.FontSizeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                                       {
                                           Column = 2,
                                           Row = 0,
                                           ColumnSpan = 2
                                       },
                Category = TextCategory,
                ValidationAttribute = new ValidationAttribute(ValidFontSize),
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.CtxPanelFontSizeTooltip), "FontSizeEditor")
            });

            // addUnderline picks the style editor: true gives EditFontStyleControl, false gives
            // EditFontStyleWOUnderlineControl.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = controlType,
                Name = Text.FontStyleProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                                       {
                                           Column = 0,
                                           Row = 1
                                       },
                Category = TextCategory,
                Editor = new EditorAttribute(addUnderline ? typeof(EditFontStyleControl) : typeof(EditFontStyleWOUnderlineControl))
            });
            // Foreground uses the ForegroundPropertyColorControl style beside the style editor in
            // row 1.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = controlType,
                Name = Text.ForegroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                                       {
                                           Column = 1,
                                           Row = 1
                                       },
                Category = TextCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl")
            });
        }

        /// <summary>
        /// MultilineButton gets two text sections with the same four-cell layout as
        /// AddTextProperties: TitleCategory (Index 11) for the Title descriptors and HintCategory
        /// (Index 12) for the Hint descriptors. A ShapeCategory row of background, border colour,
        /// thickness and rounding follows. Static, reading only the static categories.
        /// </summary>
        static void LoadMultilineButtonProps(MetadataService metadataService)
        {
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(MultilineButton),
                Name = MultilineButton.TitleFontFamilyProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0, ColumnSpan = 2 },
                Category = TitleCategory,
                Editor = new EditorAttribute(typeof(FontEditor))
            });
            // Title font size uses the shared EditableComboBoxEditor with the font size tooltip
            // and the FontSizeEditor style.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(MultilineButton),
                Name = MultilineButton.TitleFontSizeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 2,
                    Row = 0,
                    ColumnSpan = 2
                },
                Category = TitleCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.CtxPanelFontSizeTooltip), "FontSizeEditor")
            });

            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(MultilineButton),
                Name = MultilineButton.TitleFontStyleProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 0,
                    Row = 1,
                },
                Category = TitleCategory,
                Editor = new EditorAttribute(typeof(EditFontStyleWOUnderlineControl))
            });
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(MultilineButton),
                Name = MultilineButton.TitleForegroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 1,
                    Row = 1
                },
                Category = TitleCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl")
            });

            // Hint fonts repeat the title cells exactly; only their category and descriptors
            // differ.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(MultilineButton),
                Name = MultilineButton.HintFontFamilyProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Column = 0, Row = 0, ColumnSpan = 2 },
                Category = HintCategory,
                Editor = new EditorAttribute(typeof(FontEditor))
            });
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(MultilineButton),
                Name = MultilineButton.HintFontSizeProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 2,
                    Row = 0,
                    ColumnSpan = 2
                },
                Category = HintCategory,
                Editor = new EditorAttribute(() => new EditableComboBoxEditor(SR.CtxPanelFontSizeTooltip), "FontSizeEditor")
            });

            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(MultilineButton),
                Name = MultilineButton.HintFontStyleProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 0,
                    Row = 1,
                },
                Category = HintCategory,
                Editor = new EditorAttribute(typeof(EditFontStyleWOUnderlineControl))
            });
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(MultilineButton),
                Name = MultilineButton.HintForegroundProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition
                {
                    Column = 1,
                    Row = 1
                },
                Category = HintCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "ForegroundPropertyColorControl")
            });
            // Background at column 0 and border colour at column 1 of row 0 in ShapeCategory, then
            // thickness at 2 and rounding at 3, matching Button's layout.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(MultilineButton),
                Name = MultilineButton.BackgroundProperty.Name,
                IsBrowsable = true,
                Category = ShapeCategory,
                Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl"),
                Position = new GridPosition { Column = 0, Row = 0 }
            });

            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(MultilineButton),
                Name = MultilineButton.BorderColorProperty.Name,
                IsBrowsable = true,
                Category = ShapeCategory, Position = new GridPosition { Column = 1, Row = 0 },
                Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
            });

            // Thickness is top- and right-aligned within its cell and captioned with SR.Thickness.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(MultilineButton),
                Name = MultilineButton.BorderThicknessProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 0, Column = 2, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Right },
                Category = ShapeCategory,
                Editor = new EditorAttribute(() => new ThicknessEditor(200) { ShowCaption = true }, "ThicknessEditor"),
                Caption = SR.Thickness
            });

            // Rounding at column 3 with the SR.Rounding caption, ending the MultilineButton shape
            // row.
            metadataService.AddPropertyMetadata(new EditableProperty()
            {
                DeclaringType = typeof(MultilineButton),
                Name = MultilineButton.CornerRadiusProperty.Name,
                IsBrowsable = true,
                Position = new GridPosition { Row = 0, Column = 3, VerticalAlignment = VerticalAlignment.Top },
                Category = ShapeCategory,
                Caption = SR.Rounding,
                Editor = new EditorAttribute(() => new RoundingEditor { ShowCaption = true }, "RoundingEditor")
            });
        }
    }
}
