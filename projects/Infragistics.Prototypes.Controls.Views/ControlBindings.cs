using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design.Commons;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static partial class ControlBindings
    {
        private static object _LastControlClickHandler;
        private static object _LastControlDoubleClickHandler;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Tabs, CustomTabs> _tabContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Tree, System.Windows.Controls.TreeView> _treeContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.ListItemContent, System.Windows.Controls.Border> _listItemContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Note, CustomAnnotation> _noteContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.PasswordBox, System.Windows.Controls.PasswordBox> _passwordBoxContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.TextBox, WatermarkedTextBox> _textBoxContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.SearchBox, WatermarkedTextBox> _searchBoxContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Label, Label> _labelContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.LabelDropDown, LabelDropDown> _labelDropDownContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.EditableText, WatermarkedTextBox> _editableTextContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Title, Label> _titleContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Link, System.Windows.Controls.HyperlinkButton> _linkContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.ComboBox, CustomComboBox> _comboBoxContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.CheckBox, CustomCheckBox> _checkBoxContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Image, CustomImage> _imageContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Icon, CustomIcon> _iconContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.VideoPlayerMock, ReplaceableContentControl> _videoPlayerMockContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.GaugeMock, ReplaceableContentControl> _gaugeMockContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.ChartMock, ReplaceableContentControl> _chartMockContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.MapMock, ReplaceableContentControl> _mapMockContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.WebCamMock, ReplaceableContentControl> _webCamContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.CoverFlowMock, ReplaceableContentControl> _coverFlowContent;
        private static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Shapes.Arrow, Polyline> _arrowContent;
        private static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Shapes.Rectangle, System.Windows.Controls.Border> _rectangleContent;
        private static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Shapes.Ellipse, System.Windows.Shapes.Ellipse> _ellipseContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.DateChooser, System.Windows.Controls.DatePicker> _dateChooserContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Calendar, System.Windows.Controls.Calendar> _calendarContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.Slider, ExtendedSlider> _sliderContent;
        private static DataBindingGroup<global::Infragistics.Prototypes.Model.Views.Controls.ProgressBar, System.Windows.Controls.ProgressBar> _progressBarContent;
    }
}
