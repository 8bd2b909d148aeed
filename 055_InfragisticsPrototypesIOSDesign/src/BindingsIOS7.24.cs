namespace Infragistics.Prototypes.IOS.Design
{
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Controls.Views;
    using Infragistics.Prototypes.IOS.Design.Controls.IOS7;
    using Infragistics.Prototypes.IOS.Design.Controls;
    using Infragistics.Prototypes.IOS.Model.IOS7;
    using Infragistics.Prototypes.IOS.Model;
    using FontStyle = System.Windows.FontStyle;

    public static partial class BindingsIOS7
    {
        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Picker, Infragistics.Prototypes.Controls.Label> _pickerContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.DatePicker, Infragistics.Prototypes.IOS.Design.Controls.DatePicker> _datePickerContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Popover, Infragistics.Prototypes.IOS.Design.Controls.IOS7.Popover> _popoverContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ProgressView, Infragistics.Prototypes.IOS.Design.Controls.ProgressView> _progressViewContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggle, System.Windows.Controls.ItemsControl> _segmentedToggleContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.SegmentedControlButtons, System.Windows.Controls.ItemsControl> _segmentedControlButtonsContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider> _sliderContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Toolbar, System.Windows.Controls.ContentControl> _toolbarContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Header, System.Windows.Controls.ContentControl> _headerContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button> _buttonContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton> _actionButtonContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton> _navigationButtonContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button> _actionSheetButtonContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge> _badgeContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl> _iconButtonContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator> _activityIndicatorContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch> _switchContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Label, Infragistics.Prototypes.Controls.Label> _labelContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label> _titleContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Link, Infragistics.Prototypes.Controls.Label> _linkContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.SearchBar, Infragistics.Prototypes.Controls.SearchBox> _searchBarContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.TextField, Infragistics.Prototypes.Controls.WatermarkedTextBox> _textFieldContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox> _passwordFieldContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox> _textAreaContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.PageControlButtons, Infragistics.Prototypes.Controls.UniformStretchPanel> _pageControlButtonsContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.ContainerList, Infragistics.Prototypes.Controls.CustomTabs> _containerListContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Settings, Infragistics.Prototypes.Controls.ListView> _settingsContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, Infragistics.Prototypes.Controls.ListView> _advancedSettingsContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ContentList, Infragistics.Prototypes.Controls.ListView> _contentListContent;

        private static DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.TabBar, Infragistics.Prototypes.IOS.Design.Controls.TabBar> _tabBarContent;
    }
}
