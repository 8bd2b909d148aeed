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
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.DatePicker, Infragistics.Prototypes.IOS.Design.Controls.DatePicker> _datePickerContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Popover, Infragistics.Prototypes.IOS.Design.Controls.IOS7.Popover> _popoverContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ProgressView, Infragistics.Prototypes.IOS.Design.Controls.ProgressView> _progressViewContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Slider, Infragistics.Prototypes.IOS.Design.Controls.Slider> _sliderContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Toolbar, System.Windows.Controls.ContentControl> _toolbarContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Header, System.Windows.Controls.ContentControl> _headerContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton, Infragistics.Prototypes.IOS.Design.Controls.Button> _actionSheetButtonContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Title, Infragistics.Prototypes.Controls.Label> _titleContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Link, Infragistics.Prototypes.Controls.Label> _linkContent;
        
        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.SearchBar, Infragistics.Prototypes.Controls.SearchBox> _searchBarContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.TextField, Infragistics.Prototypes.Controls.WatermarkedTextBox> _textFieldContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.Settings, Infragistics.Prototypes.Controls.ListView> _settingsContent;

        private static Infragistics.Models.Data.Bindings.DataBindingGroup<Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings, Infragistics.Prototypes.Controls.ListView> _advancedSettingsContent;

    }
}
