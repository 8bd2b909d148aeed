namespace Infragistics.Prototypes.IOS.Design
{
    using System.Windows;
    using System.Windows.Markup;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Prototypes.Controls;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Model.Views;
    
    
    /// <summary>
    /// A static class that contains all of the data bindings needed by the designs.
    /// </summary>
    /// <remarks>This class is generated and should not modified.</remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static partial class BindingsIOS7
    {
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Picker, Infragistics.Prototypes.Controls.Label> _pickerContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.DatePicker, Infragistics.Prototypes.IOS.Design.Controls.DatePicker> _datePickerContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Popover, Infragistics.Prototypes.IOS.Design.Controls.IOS7.Popover> _popoverContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ProgressView, Infragistics.Prototypes.IOS.Design.Controls.ProgressView> _progressViewContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggle, System.Windows.Controls.ItemsControl> _segmentedToggleContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.SegmentedControlButtons, System.Windows.Controls.ItemsControl> _segmentedControlButtonsContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider> _sliderContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Toolbar, System.Windows.Controls.ContentControl> _toolbarContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Header, System.Windows.Controls.ContentControl> _headerContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Button, Infragistics.Prototypes.IOS.Design.Controls.Button> _buttonContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionButton, Infragistics.Prototypes.IOS.Design.Controls.ActionButton> _actionButtonContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.NavigationButton, Infragistics.Prototypes.IOS.Design.Controls.NavigationButton> _navigationButtonContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button> _actionSheetButtonContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge> _badgeContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl> _iconButtonContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator> _activityIndicatorContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch> _switchContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Label, Infragistics.Prototypes.Controls.Label> _labelContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label> _titleContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Link, Infragistics.Prototypes.Controls.Label> _linkContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.SearchBar, Infragistics.Prototypes.Controls.SearchBox> _searchBarContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.TextField, Infragistics.Prototypes.Controls.WatermarkedTextBox> _textFieldContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox> _passwordFieldContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.TextArea, Infragistics.Prototypes.Controls.WatermarkedTextBox> _textAreaContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.PageControlButtons, Infragistics.Prototypes.Controls.UniformStretchPanel> _pageControlButtonsContent;        
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ContainerList, Infragistics.Prototypes.Controls.CustomTabs> _containerListContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Settings, Infragistics.Prototypes.Controls.ListView> _settingsContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, Infragistics.Prototypes.Controls.ListView> _advancedSettingsContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ContentList, Infragistics.Prototypes.Controls.ListView> _contentListContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.TabBar, Infragistics.Prototypes.IOS.Design.Controls.TabBar> _tabBarContent;
    }
}
