/*
 * Fills a member collection with one DataBindings entry per designer control model, pairing a
 * model type with the type it is shown as and a delegate that returns the matching static content
 * member. Every entry is built the same way: DataTypeInstance as owner, a name string, the model
 * type, the view type and a lambda, then a Metadata call. In this method Metadata gets 0 when
 * nothing else is attached, and 1 when a StylePartMetadata names an Initialize method. Several
 * model types share one view type, and some share one Initialize method, so the pairs are not one
 * to one. The collection is presized to the exact number of entries added.
 */
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Presentation;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Controls.Shapes;

    /// <summary>
    /// Provides static binding information for Control conversions.
    /// </summary>
    public static partial class ControlBindings
    {
        /// <summary>
        /// Appends the 45 control bindings to collection in a fixed order. It neither checks for
        /// nor removes existing items, so calling it twice on the same collection adds every name a
        /// second time.
        /// </summary>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            // Matches the 45 Add calls below, from the modal overlay to the button bar. Keep it in
            // step when a binding is added or removed so the preset size stays exact.
            collection.Capacity = 45;

            // The unqualified type comes from the model namespaces imported inside the namespace
            // block, and the Controls-qualified one is the view type of the same simple name. In
            // every entry the name string equals the member the lambda returns, so keep the two
            // paired when renaming either.
            var modalOverlayBinding =
                new DataBindings(
                    DataTypeInstance,
                    "ModalOverlayContent", typeof(ModalOverlay),
                    typeof(Controls.ModalOverlay), () => ModalOverlayContent
                )
                    .Metadata(0);
            collection.Add(modalOverlayBinding);

            // Unlike the modal overlay above, this entry passes Metadata(1, ...) and attaches
            // InitializeDismissableOverlay through StylePartMetadata.
            var dismissibleOverlayBinding =
                new DataBindings(
                    DataTypeInstance,
                    "DismissibleOverlayContent", typeof(DismissibleOverlay),
                    typeof(Controls.DismissibleOverlay), () => DismissibleOverlayContent
                )
                    .Metadata(1,
                              new StylePartMetadata
                              {
                                  InitializeMethod = InitializeDismissableOverlay
                              });
            collection.Add(dismissibleOverlayBinding);
            
            // The model type Tabs is shown as Controls.CustomTabs, so the model and view names
            // differ here, and InitializeTabs is attached.
            var tabBinding =
                new DataBindings(
                    DataTypeInstance,
                    "TabContent", typeof(Tabs),
                    typeof(Controls.CustomTabs), () => TabContent
                )
                    .Metadata(1,
                              new StylePartMetadata
                              {
                                  InitializeMethod = InitializeTabs
                              });
            collection.Add(tabBinding);

            // The framework Expander is used directly as the view, with no Initialize method.
            var expanderBinding =
                new DataBindings(
                    DataTypeInstance,
                    "ExpanderContent", typeof(Expander),
                    typeof(System.Windows.Controls.Expander), () => ExpanderContent
                )
                .Metadata(0);
            collection.Add(expanderBinding);

            // Tree is shown as the framework TreeView and gets InitializeTree.
            var treeBinding =
                new DataBindings(
                    DataTypeInstance,
                    "TreeContent", typeof(Tree),
                    typeof(System.Windows.Controls.TreeView), () => TreeContent
                )
                    .Metadata(1,
                              new StylePartMetadata
                              {
                                  InitializeMethod = InitializeTree
                              });
            collection.Add(treeBinding);

            // ListBox and List are different models: ListBox maps to the framework ListBox, while
            // List below maps to Controls.ListView, and each has its own initializer.
            var listBoxBinding =
                new DataBindings(
                    DataTypeInstance,
                    "ListBoxContent", typeof(ListBox),
                    typeof(System.Windows.Controls.ListBox), () => ListBoxContent
                )
                    .Metadata(1,
                              new StylePartMetadata
                              {
                                  InitializeMethod = InitializeListBox
                              });

            collection.Add(listBoxBinding);

            var listBinding =
                new DataBindings(
                    DataTypeInstance,
                    "ListContent", typeof(List),
                    typeof(Controls.ListView), () => ListContent
                )
                    .Metadata(1,
                              new StylePartMetadata
                              {
                                  InitializeMethod = InitializeList
                              });

            collection.Add(listBinding);

            // The list item content is shown as a plain Border with no initializer, the same view
            // type the Rectangle entry uses further down.
            var listItemContentBinding =
                new DataBindings(
                    DataTypeInstance,
                    "ListItemContent", typeof(ListItemContent),
                    typeof(System.Windows.Controls.Border), () => ListItemContent
                )
                .Metadata(0);

            collection.Add(listItemContentBinding);

            // Button maps to the framework Button, while MultilineButton below uses its own
            // Controls.MultilineButton view. Neither has an Initialize method.
            var buttonBinding =
                new DataBindings(
                    DataTypeInstance,
                    "ButtonContent", typeof(Button),
                    typeof(System.Windows.Controls.Button), () => ButtonContent
                )
                .Metadata(0);

            collection.Add(buttonBinding);

            var multilineButtonBinding =
                new DataBindings(
                    DataTypeInstance,
                    "MultilineButtonContent", typeof(MultilineButton),
                    typeof(Controls.MultilineButton), () => MultilineButtonContent
                )
                .Metadata(0);

            collection.Add(multilineButtonBinding);

            // Note and Callout share both the view type Controls.CustomAnnotation and the
            // InitializeNote method, so a change to InitializeNote affects both entries.
            var noteBinding =
                new DataBindings(
                    DataTypeInstance,
                    "NoteContent", typeof(Note),
                    typeof(Controls.CustomAnnotation), () => NoteContent
                )
                    .Metadata(1,
                              new StylePartMetadata
                              {
                                  InitializeMethod = InitializeNote
                              });
            collection.Add(noteBinding);

            var calloutBinding =
                new DataBindings(
                    DataTypeInstance,
                    "CalloutContent", typeof(Callout),
                    typeof(Controls.CustomAnnotation), () => CalloutContent
                )
                    .Metadata(1,
                              new StylePartMetadata
                              {
                                  InitializeMethod = InitializeNote
                              });
            collection.Add(calloutBinding);

            // PasswordBox maps to the framework PasswordBox and is initialized by
            // InitializePasswordBox.
            var passwordBoxBinding =
                new DataBindings(
                    DataTypeInstance,
                    "PasswordBoxContent", typeof(PasswordBox),
                    typeof(System.Windows.Controls.PasswordBox), () => PasswordBoxContent
                )
                .Metadata(1,
                          new StylePartMetadata
                          {
                              InitializeMethod = InitializePasswordBox
                          });

            collection.Add(passwordBoxBinding);

            // TextBox, TextArea, SearchBox and EditableText all use Controls.WatermarkedTextBox.
            // TextBox and SearchBox share InitializeTextBox, TextArea has InitializeTextArea, and
            // EditableText has no Initialize method.
            var textBoxContent =
                new DataBindings(
                    DataTypeInstance,
                    "TextBoxContent", typeof(TextBox),
                    typeof(Controls.WatermarkedTextBox), () => TextBoxContent
                )
                .Metadata(1,
                          new StylePartMetadata
                          {
                              InitializeMethod = InitializeTextBox
                          });
            collection.Add(textBoxContent);

            var textAreaContent =
                new DataBindings(
                    DataTypeInstance,
                    "TextAreaContent", typeof(TextArea),
                    typeof(Controls.WatermarkedTextBox), () => TextAreaContent
                )
                .Metadata(1,
                          new StylePartMetadata
                          {
                              InitializeMethod = InitializeTextArea
                          });

            collection.Add(textAreaContent);

            var searchBoxBinding =
                new DataBindings(
                    DataTypeInstance,
                    "SearchBoxContent", typeof(SearchBox),
                    typeof(Controls.WatermarkedTextBox), () => SearchBoxContent
                )
                    .Metadata(1,
                              new StylePartMetadata
                              {
                                  InitializeMethod = InitializeTextBox
                              });

            collection.Add(searchBoxBinding);

            // Label and Title further down both render as Controls.Label and carry no Initialize
            // method.
            var labelContent =
                new DataBindings(
                    DataTypeInstance,
                    "LabelContent", typeof(Label),
                    typeof(Controls.Label), () => LabelContent
                )
                    .Metadata(0);

            collection.Add(labelContent);

            // LabelDropDown has its own Controls.LabelDropDown view, with Metadata(0).
            var labelDropDownContent =
                new DataBindings(
                    DataTypeInstance,
                    "LabelDropDownContent", typeof(LabelDropDown),
                    typeof(Controls.LabelDropDown), () => LabelDropDownContent
                )
                    .Metadata(0);

            collection.Add(labelDropDownContent);

            // This is the fourth model shown as WatermarkedTextBox, and the only one of them with
            // Metadata(0).
            var editableTextBinding =
                new DataBindings(
                    DataTypeInstance,
                    "EditableTextContent", typeof(EditableText),
                    typeof(Controls.WatermarkedTextBox), () => EditableTextContent
                )
                    .Metadata(0);

            collection.Add(editableTextBinding);

            var titleBinding =
                new DataBindings(
                    DataTypeInstance,
                    "TitleContent", typeof(Title),
                    typeof(Controls.Label), () => TitleContent
                )
                    .Metadata(0);

            collection.Add(titleBinding);

            // Link is shown as the framework HyperlinkButton.
            var linkBinding =
                new DataBindings(
                    DataTypeInstance,
                    "LinkContent", typeof(Link),
                    typeof(System.Windows.Controls.HyperlinkButton), () => LinkContent
                )
                    .Metadata(0);

            collection.Add(linkBinding);

            // CustomComboBox and CustomOptionGroup below are named without the Controls prefix.
            // Only the combo box gets an initializer, InitializeComboBox.
            var comboBoxBinding =
                new DataBindings(
                    DataTypeInstance,
                    "ComboBoxContent", typeof(ComboBox),
                    typeof(CustomComboBox), () => ComboBoxContent
                )
                    .Metadata(1,
                              new StylePartMetadata
                              {
                                  InitializeMethod = InitializeComboBox
                              });

            collection.Add(comboBoxBinding);

            // OptionGroup maps to CustomOptionGroup and has no Initialize method.
            var optionGroupBinding =
                new DataBindings(
                    DataTypeInstance,
                    "OptionGroupContent", typeof(OptionGroup),
                    typeof(CustomOptionGroup), () => OptionGroupContent
                )
                    .Metadata(0);

            collection.Add(optionGroupBinding);

            // CheckBox maps to Controls.CustomCheckBox and gets InitializeCheckBox.
            var checkBoxContent =
                new DataBindings(
                    DataTypeInstance,
                    "CheckBoxContent", typeof(CheckBox),
                    typeof(Controls.CustomCheckBox), () => CheckBoxContent
                )
                .Metadata(1,
                          new StylePartMetadata
                          {
                              InitializeMethod = InitializeCheckBox
                          });


            collection.Add(checkBoxContent);

            // Image and Icon map to CustomImage and CustomIcon, both with Metadata(0).
            var imageContent =
                new DataBindings(
                    DataTypeInstance,
                    "ImageContent", typeof(Image),
                    typeof(CustomImage), () => ImageContent
                )
                    .Metadata(0);


            collection.Add(imageContent);

            var iconContent =
                new DataBindings(
                    DataTypeInstance,
                    "IconContent", typeof(Icon),
                    typeof(CustomIcon), () => IconContent
                )
                    .Metadata(0);


            collection.Add(iconContent);

            // Six mock models share ReplaceableContentControl as their view with Metadata(0):
            // video player, gauge, chart, map, web cam and cover flow. The names WebCamContent and
            // CoverFlowContent drop the Mock suffix that their model types carry.
            var videoPlayerContent =
                new DataBindings(
                    DataTypeInstance,
                    "VideoPlayerMockContent", typeof(VideoPlayerMock),
                    typeof(ReplaceableContentControl), () => VideoPlayerMockContent
                )
                    .Metadata(0);
            collection.Add(videoPlayerContent);

            var gaugeBinding =
                new DataBindings(
                    DataTypeInstance,
                    "GaugeMockContent", typeof(GaugeMock),
                    typeof(ReplaceableContentControl), () => GaugeMockContent
                )
                    .Metadata(0);

            collection.Add(gaugeBinding);


            var chartBinding =
                new DataBindings(
                    DataTypeInstance,
                    "ChartMockContent", typeof(ChartMock),
                    typeof(ReplaceableContentControl), () => ChartMockContent
                )
                    .Metadata(0);
            collection.Add(chartBinding);

            var mapBinding =
                new DataBindings(
                    DataTypeInstance,
                    "MapMockContent", typeof(MapMock),
                    typeof(ReplaceableContentControl), () => MapMockContent
                )
                    .Metadata(0);

            collection.Add(mapBinding);

            var webCamBinding =
                new DataBindings(
                    DataTypeInstance,
                    "WebCamContent", typeof(WebCamMock),
                    typeof(ReplaceableContentControl), () => WebCamContent
                )
                    .Metadata(0);

            collection.Add(webCamBinding);

            var cfBinding =
                new DataBindings(
                    DataTypeInstance,
                    "CoverFlowContent", typeof(CoverFlowMock),
                    typeof(ReplaceableContentControl), () => CoverFlowContent
                )
                    .Metadata(0);

            collection.Add(cfBinding);

            // Polyline, Triangle and Arrow map to Controls.Polyline, and Line maps to
            // Controls.Line. All four share InitializePolyline, so that one method serves all four
            // models.
            var polylineBinding =
                new DataBindings(
                    DataTypeInstance,
                    "PolylineContent", typeof(Polyline),
                    typeof(Controls.Polyline), () => PolylineContent
                )
                    .Metadata(1,
                              new StylePartMetadata
                              {
                                  InitializeMethod = InitializePolyline
                              });
            collection.Add(polylineBinding);

            // HotSpot maps to Controls.HotSpot and is initialized by InitializeHotspot.
            var startAndEndPointContent =
                new DataBindings(
                    DataTypeInstance,
                    "HotSpotContent", typeof(HotSpot),
                    typeof(Controls.HotSpot), () => HotSpotContent
                )
                    .Metadata(1,
                              new StylePartMetadata
                              {
                                  InitializeMethod = InitializeHotspot
                              });

            collection.Add(startAndEndPointContent);

            // Triangle reuses the polyline view and initializer rather than having its own.
            var triangleBinding =
                new DataBindings(
                    DataTypeInstance,
                    "TriangleContent", typeof(Triangle),
                    typeof(Controls.Polyline), () => TriangleContent
                )
                    .Metadata(1, new StylePartMetadata
                                 {
                                     InitializeMethod = InitializePolyline
                                 });
            collection.Add(triangleBinding);

            // Line is the only one of the four line-like models with its own view type,
            // Controls.Line, yet it still uses InitializePolyline.
            var lineBinding =
                new DataBindings(
                    DataTypeInstance,
                    "LineContent", typeof(Line),
                    typeof(Controls.Line), () => LineContent
                )
                    .Metadata(1, new StylePartMetadata
                                 {
                                     InitializeMethod = InitializePolyline
                                 });


            collection.Add(lineBinding);

            var arrowBinding =
                new DataBindings(
                    DataTypeInstance,
                    "ArrowContent", typeof(Arrow),
                    typeof(Controls.Polyline), () => ArrowContent
                )
                    .Metadata(1, new StylePartMetadata
                                 {
                                     InitializeMethod = InitializePolyline
                                 });

            collection.Add(arrowBinding);

            // Rectangle is shown as a Border, while Ellipse below uses the framework Ellipse
            // shape. Neither has an initializer.
            var rectangleBinding =
                new DataBindings(
                    DataTypeInstance,
                    "RectangleContent", typeof(Rectangle),
                    typeof(System.Windows.Controls.Border), () => RectangleContent
                )
                    .Metadata(0);
            collection.Add(rectangleBinding);

            // Ellipse is the only entry whose view comes from System.Windows.Shapes.
            var ellipseBinding =
                new DataBindings(
                    DataTypeInstance,
                    "EllipseContent", typeof(Ellipse),
                    typeof(System.Windows.Shapes.Ellipse), () => EllipseContent
                )
                    .Metadata(0);
            collection.Add(ellipseBinding);

            // Menu maps to XamMenu from Infragistics.Controls.Menus, written fully qualified.
            var menuBinding =
                new DataBindings(
                    DataTypeInstance,
                    "MenuContent", typeof(Menu),
                    typeof(Infragistics.Controls.Menus.XamMenu), () => MenuContent
                )
                    .Metadata(0);
            collection.Add(menuBinding);

            // DateChooser maps to the framework DatePicker, and Calendar below maps to the
            // framework Calendar.
            var dateChooserBinding =
                new DataBindings(
                    DataTypeInstance,
                    "DateChooserContent", typeof(DateChooser),
                    typeof(System.Windows.Controls.DatePicker), () => DateChooserContent
                )
                    .Metadata(0);

            collection.Add(dateChooserBinding);

            var calendarBinding =
                new DataBindings(
                    DataTypeInstance,
                    "CalendarContent", typeof(Calendar),
                    typeof(System.Windows.Controls.Calendar), () => CalendarContent
                )
                    .Metadata(0);

            collection.Add(calendarBinding);

            // Slider maps to ExtendedSlider, and ProgressBar below maps to the framework
            // ProgressBar.
            var sliderBinding =
                new DataBindings(
                    DataTypeInstance,
                    "SliderContent", typeof(Slider),
                    typeof(ExtendedSlider), () => SliderContent
                )
                    .Metadata(0);
            collection.Add(sliderBinding);

            var progressBarBinding =
                new DataBindings(
                    DataTypeInstance,
                    "ProgressBarContent", typeof(ProgressBar),
                    typeof(System.Windows.Controls.ProgressBar), () => ProgressBarContent
                )
                    .Metadata(0);
            collection.Add(progressBarBinding);

            // ButtonBar is shown as Controls.UniformStretchPanel. This is the last of the 45
            // entries that the Capacity above counts.
            var buttonBarBinding =
                new DataBindings(
                    DataTypeInstance,
                    "ButtonBarContent", typeof(ButtonBar),
                    typeof(Controls.UniformStretchPanel), () => ButtonBarContent
                )
                    .Metadata(0);

            collection.Add(buttonBarBinding);
        }
    }
}
