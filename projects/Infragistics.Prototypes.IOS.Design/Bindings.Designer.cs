namespace Infragistics.Prototypes.IOS.Design
{
    
    
    /// <summary>
    /// Binding manifests.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static partial class Bindings
    {
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator> _activityIndicatorContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Button, Infragistics.Prototypes.IOS.Design.Controls.Button> _buttonContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Badge, Infragistics.Prototypes.IOS.Design.Controls.Badge> _badgeContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IconButton, Infragistics.Prototypes.Controls.ReplaceableContentControl> _iconButtonContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Label, Infragistics.Prototypes.Controls.Label> _labelContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Title, Infragistics.Prototypes.Controls.Label> _titleContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.DatePicker, Infragistics.Prototypes.IOS.Design.Controls.DatePicker> _datePickerContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.SearchBar, Infragistics.Prototypes.Controls.SearchBox> _searchBarContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Switch, Infragistics.Prototypes.IOS.Design.Controls.Switch> _switchContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.TabBar, Infragistics.Prototypes.IOS.Design.Controls.TabBar> _tabBarContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.SegmentedControlButtons, System.Windows.Controls.ItemsControl> _segmentedControlButtonsContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.SegmentedToggle, System.Windows.Controls.ItemsControl> _segmentedToggleContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.PageControlButtons, Infragistics.Prototypes.Controls.UniformStretchPanel> _pageControlButtonsContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.ContainerList, Infragistics.Prototypes.Controls.CustomTabs> _containerListContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.TextField, Infragistics.Prototypes.Controls.WatermarkedTextBox> _textFieldContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.AdvancedSettings, Infragistics.Prototypes.Controls.ListView> _advancedSettingsContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Settings, Infragistics.Prototypes.Controls.ListView> _settingsContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.PasswordField, System.Windows.Controls.PasswordBox> _passwordFieldContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.Popover, Infragistics.Prototypes.IOS.Design.Controls.Popover> _popoverContent;
    }
}
