namespace Infragistics.Prototypes.IOS.Design
{
    using System.Windows.Media;
    using System.Windows.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Data.Bindings.Evaluation;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using global::Infragistics.Prototypes.IOS.Model;
    using global::Infragistics.Prototypes.IOS.Design.Controls;
    using global::Infragistics.Prototypes.Controls;

    public static partial class Bindings
    {
        public static DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.ActivityIndicator, global::Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator> ActivityIndicatorContent
        {
            get
            {
                if (_activityIndicatorContent == null)
                {
                    DataBindingDefinition[] definitions = new DataBindingDefinition[2];
                    _activityIndicatorContent = new DataBindingGroup<global::Infragistics.Prototypes.IOS.Model.ActivityIndicator, global::Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator>(definitions);
                    definitions[0] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.ActivityIndicator, global::Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator, string, System.Windows.Style>(
                        null,
                        null,
                        (o, e) => e.RegisterDependency<global::Infragistics.Prototypes.IOS.Model.ActivityIndicator>(o, "Style").Style,
                        o => o.Style,
                        (o, e, v) => e.RegisterBoundProperty<global::Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator>(o, null, "Style").Style = v,
                        null,
                        null);
                    definitions[1] = DataBindingDefinition.SourceToTarget<global::Infragistics.Prototypes.IOS.Model.ActivityIndicator, global::Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator, global::System.Windows.Media.Color, Brush>(
                        null,
                        null,
                        (o, e) => e.RegisterDependency<global::Infragistics.Prototypes.IOS.Model.ActivityIndicator>(o, "Fill").Fill,
                        o => o.Fill,
                        (o, e, v) => e.RegisterBoundProperty<global::Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator>(o, null, "Fill").Fill = v,
                        null,
                        null);
                }
                return _activityIndicatorContent;
            }
        }
        public static System.Windows.Thickness CreateThickness(double borderThickness)
        {
            return new System.Windows.Thickness(borderThickness);
        }
        private static string GetSegmentedControlItemIcon(global::Infragistics.Prototypes.Model.Views.Controls.Icon icon, SegmentedToggleContentType contentType)
        {
            if (contentType == SegmentedToggleContentType.Icon)
            {
                return Infragistics.Prototypes.Controls.Views.Bindings.ControlBindings.GetIconPath(icon != null ? icon.CatalogId : "Star", null, false);
            }
            else
            {
                return null;
            }
        }
        private static void InitializeLink(object source, object element, global::Infragistics.Models.Presentation.IRenderContext renderContext)
        {
            System.Windows.DependencyObject item = (System.Windows.DependencyObject)element;
            global::Infragistics.Prototypes.Controls.CustomAttachedProperties.SetApplyDisabledEffect(item, false);
        }
        /// <summary>
        /// Initializer for the data binding type.
        /// </summary>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 30;
            DataMember member;
            member = new DataBindings(DataTypeInstance, "ActivityIndicatorContent", typeof(global::Infragistics.Prototypes.IOS.Model.ActivityIndicator), typeof(global::Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator), () => ActivityIndicatorContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "ButtonContent", typeof(global::Infragistics.Prototypes.IOS.Model.Button), typeof(global::Infragistics.Prototypes.IOS.Design.Controls.Button), () => ButtonContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "BadgeContent", typeof(global::Infragistics.Prototypes.IOS.Model.Badge), typeof(global::Infragistics.Prototypes.IOS.Design.Controls.Badge), () => BadgeContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "IconButtonContent", typeof(global::Infragistics.Prototypes.IOS.Model.IconButton), typeof(global::Infragistics.Prototypes.Controls.ReplaceableContentControl), () => IconButtonContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "ActionButtonContent", typeof(global::Infragistics.Prototypes.IOS.Model.ActionButton), typeof(global::Infragistics.Prototypes.IOS.Design.Controls.ActionButton), () => ActionButtonContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "ActionSheetButtonContent", typeof(global::Infragistics.Prototypes.IOS.Model.ActionSheetButton), typeof(global::Infragistics.Prototypes.IOS.Design.Controls.Button), () => ActionSheetButtonContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "LabelContent", typeof(global::Infragistics.Prototypes.IOS.Model.Label), typeof(global::Infragistics.Prototypes.Controls.Label), () => LabelContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "TitleContent", typeof(global::Infragistics.Prototypes.IOS.Model.Title), typeof(global::Infragistics.Prototypes.Controls.Label), () => TitleContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "LinkContent", typeof(global::Infragistics.Prototypes.IOS.Model.Link), typeof(global::Infragistics.Prototypes.Controls.Label), () => LinkContent);
	        DataObjectImpl.SetMetadataCapacity(member, 1);
	        DataObjectImpl.AddMetadata(member, new global::Infragistics.Models.Presentation.StylePartMetadata 
                { 
                    InitializeMethod = InitializeLink
                });
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "DatePickerContent", typeof(global::Infragistics.Prototypes.IOS.Model.DatePicker), typeof(global::Infragistics.Prototypes.IOS.Design.Controls.DatePicker), () => DatePickerContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "NavigationButtonContent", typeof(global::Infragistics.Prototypes.IOS.Model.NavigationButton), typeof(global::Infragistics.Prototypes.IOS.Design.Controls.NavigationButton), () => NavigationButtonContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "PickerContent", typeof(global::Infragistics.Prototypes.IOS.Model.Picker), typeof(global::Infragistics.Prototypes.Controls.Label), () => PickerContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "ProgressViewContent", typeof(global::Infragistics.Prototypes.IOS.Model.ProgressView), typeof(global::Infragistics.Prototypes.IOS.Design.Controls.ProgressView), () => ProgressViewContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "SearchBarContent", typeof(global::Infragistics.Prototypes.IOS.Model.SearchBar), typeof(global::Infragistics.Prototypes.Controls.SearchBox), () => SearchBarContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "SliderContent", typeof(global::Infragistics.Prototypes.IOS.Model.Slider), typeof(global::Infragistics.Prototypes.IOS.Design.Controls.Slider), () => SliderContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "SwitchContent", typeof(global::Infragistics.Prototypes.IOS.Model.Switch), typeof(global::Infragistics.Prototypes.IOS.Design.Controls.Switch), () => SwitchContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "TabBarContent", typeof(global::Infragistics.Prototypes.IOS.Model.TabBar), typeof(global::Infragistics.Prototypes.IOS.Design.Controls.TabBar), () => TabBarContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "SegmentedControlButtonsContent", typeof(global::Infragistics.Prototypes.IOS.Model.SegmentedControlButtons), typeof(ItemsControl), () => SegmentedControlButtonsContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "SegmentedToggleContent", typeof(global::Infragistics.Prototypes.IOS.Model.SegmentedToggle), typeof(ItemsControl), () => SegmentedToggleContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "PageControlButtonsContent", typeof(global::Infragistics.Prototypes.IOS.Model.PageControlButtons), typeof(global::Infragistics.Prototypes.Controls.UniformStretchPanel), () => PageControlButtonsContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "ContainerListContent", typeof(global::Infragistics.Prototypes.IOS.Model.ContainerList), typeof(global::Infragistics.Prototypes.Controls.CustomTabs), () => ContainerListContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "TextFieldContent", typeof(global::Infragistics.Prototypes.IOS.Model.TextField), typeof(global::Infragistics.Prototypes.Controls.WatermarkedTextBox), () => TextFieldContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "HeaderContent", typeof(global::Infragistics.Prototypes.IOS.Model.Header), typeof(ContentControl), () => HeaderContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "ToolbarContent", typeof(global::Infragistics.Prototypes.IOS.Model.Toolbar), typeof(ContentControl), () => ToolbarContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "ContentListContent", typeof(global::Infragistics.Prototypes.IOS.Model.ContentList), typeof(global::Infragistics.Prototypes.Controls.ListView), () => ContentListContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "AdvancedSettingsContent", typeof(global::Infragistics.Prototypes.IOS.Model.AdvancedSettings), typeof(global::Infragistics.Prototypes.Controls.ListView), () => AdvancedSettingsContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "SettingsContent", typeof(global::Infragistics.Prototypes.IOS.Model.Settings), typeof(global::Infragistics.Prototypes.Controls.ListView), () => SettingsContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "TextAreaContent", typeof(global::Infragistics.Prototypes.IOS.Model.TextArea), typeof(global::Infragistics.Prototypes.Controls.WatermarkedTextBox), () => TextAreaContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "PasswordFieldContent", typeof(global::Infragistics.Prototypes.IOS.Model.PasswordField), typeof(PasswordBox), () => PasswordFieldContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
            member = new DataBindings(DataTypeInstance, "PopoverContent", typeof(global::Infragistics.Prototypes.IOS.Model.Popover), typeof(global::Infragistics.Prototypes.IOS.Design.Controls.Popover), () => PopoverContent);
            DataObjectImpl.SetMetadataCapacity(member, 0);
            collection.Add(member);
        }
    }
}
