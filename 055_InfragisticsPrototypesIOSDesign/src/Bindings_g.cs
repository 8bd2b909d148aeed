/*
 * Builds the binding metadata for the static Bindings class. LoadTypeMembers fills a collection
 * with one DataBindings member per model-to-control pairing. Each member carries a name, the
 * source model type, the target control type and a lambda that returns that pairing's binding
 * group when invoked. ActivityIndicatorContent shows how a group is assembled: on first access it
 * allocates an array of DataBindingDefinition entries, wraps the array in a DataBindingGroup,
 * caches the group in a static field and then fills the array. CreateThickness and
 * GetSegmentedControlItemIcon are small value converters used alongside these bindings.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.IOS.Model;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.IOS.Design
{
    public static partial class Bindings
    {
        /// <summary>
        /// Appends the members in a fixed order, one per model type. Each entry follows the same
        /// steps: construct the member, reserve its metadata slots, then add it. Every group is
        /// passed as a lambda, not as a value, so a group property's getter runs only when the
        /// lambda is invoked, not while this list is being built.
        /// </summary>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            // This matches the 30 members added below. Keep the number in step when entries are
            // added or removed.
            collection.Capacity = 30;

            // One variable is reused for every entry. Each member is added to the collection
            // before the variable is reassigned, so no entry is lost.
            DataMember member;

            // .ActivityIndicatorContent
            member = new DataBindings(DataTypeInstance, "ActivityIndicatorContent", typeof(ActivityIndicator), typeof(Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator), () => ActivityIndicatorContent);
            // Members that attach no metadata reserve zero slots. Only the three ListView-backed
            // members further down reserve one.
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .ButtonContent
            member = new DataBindings(DataTypeInstance, "ButtonContent", typeof(Button), typeof(Infragistics.Prototypes.IOS.Design.Controls.Button), () => ButtonContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .BadgeContent
            member = new DataBindings(DataTypeInstance, "BadgeContent", typeof(Badge), typeof(Infragistics.Prototypes.IOS.Design.Controls.Badge), () => BadgeContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .IconButtonContent
            member = new DataBindings(DataTypeInstance, "IconButtonContent", typeof(IconButton), typeof(Infragistics.Prototypes.Controls.ReplaceableContentControl), () => IconButtonContent);
            // IconButton has no dedicated design control and renders through
            // ReplaceableContentControl. Several models share a target control in this list: Label
            // serves Label, Title, Link and Picker; ListView serves ContentList, AdvancedSettings
            // and Settings.
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .ActionButtonContent
            member = new DataBindings(DataTypeInstance, "ActionButtonContent", typeof(ActionButton), typeof(Infragistics.Prototypes.IOS.Design.Controls.ActionButton), () => ActionButtonContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .ActionSheetButtonContent
            member = new DataBindings(DataTypeInstance, "ActionSheetButtonContent", typeof(ActionSheetButton), typeof(Infragistics.Prototypes.IOS.Design.Controls.Button), () => ActionSheetButtonContent);
            // An action sheet button reuses the same Button control as ButtonContent, so both are
            // declared with the same target type.
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .LabelContent
            member = new DataBindings(DataTypeInstance, "LabelContent", typeof(Infragistics.Prototypes.IOS.Model.Label), typeof(Infragistics.Prototypes.Controls.Label), () => LabelContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .TitleContent
            member = new DataBindings(DataTypeInstance, "TitleContent", typeof(Title), typeof(Infragistics.Prototypes.Controls.Label), () => TitleContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .LinkContent
            member = new DataBindings(DataTypeInstance, "LinkContent", typeof(Link), typeof(Infragistics.Prototypes.Controls.Label), () => LinkContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .DatePickerContent
            member = new DataBindings(DataTypeInstance, "DatePickerContent", typeof(DatePicker), typeof(Infragistics.Prototypes.IOS.Design.Controls.DatePicker), () => DatePickerContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .NavigationButtonContent
            member = new DataBindings(DataTypeInstance, "NavigationButtonContent", typeof(NavigationButton), typeof(Infragistics.Prototypes.IOS.Design.Controls.NavigationButton), () => NavigationButtonContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .PickerContent
            member = new DataBindings(DataTypeInstance, "PickerContent", typeof(Picker), typeof(Infragistics.Prototypes.Controls.Label), () => PickerContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .ProgressViewContent
            member = new DataBindings(DataTypeInstance, "ProgressViewContent", typeof(ProgressView), typeof(Infragistics.Prototypes.IOS.Design.Controls.ProgressView), () => ProgressViewContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .SearchBarContent
            member = new DataBindings(DataTypeInstance, "SearchBarContent", typeof(SearchBar), typeof(Infragistics.Prototypes.Controls.SearchBox), () => SearchBarContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .SliderContent
            member = new DataBindings(DataTypeInstance, "SliderContent", typeof(Slider), typeof(Infragistics.Prototypes.IOS.Design.Controls.Slider), () => SliderContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .SwitchContent
            member = new DataBindings(DataTypeInstance, "SwitchContent", typeof(Switch), typeof(Infragistics.Prototypes.IOS.Design.Controls.Switch), () => SwitchContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .TabBarContent
            member = new DataBindings(DataTypeInstance, "TabBarContent", typeof(TabBar), typeof(Infragistics.Prototypes.IOS.Design.Controls.TabBar), () => TabBarContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .SegmentedControlButtonsContent
            member = new DataBindings(DataTypeInstance, "SegmentedControlButtonsContent", typeof(SegmentedControlButtons), typeof(System.Windows.Controls.ItemsControl), () => SegmentedControlButtonsContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .SegmentedToggleContent
            member = new DataBindings(DataTypeInstance, "SegmentedToggleContent", typeof(SegmentedToggle), typeof(System.Windows.Controls.ItemsControl), () => SegmentedToggleContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .PageControlButtonsContent
            member = new DataBindings(DataTypeInstance, "PageControlButtonsContent", typeof(PageControlButtons), typeof(Infragistics.Prototypes.Controls.UniformStretchPanel), () => PageControlButtonsContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .ContainerListContent
            member = new DataBindings(DataTypeInstance, "ContainerListContent", typeof(ContainerList), typeof(Infragistics.Prototypes.Controls.CustomTabs), () => ContainerListContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .TextFieldContent
            member = new DataBindings(DataTypeInstance, "TextFieldContent", typeof(TextField), typeof(Infragistics.Prototypes.Controls.WatermarkedTextBox), () => TextFieldContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .HeaderContent
            member = new DataBindings(DataTypeInstance, "HeaderContent", typeof(Header), typeof(System.Windows.Controls.ContentControl), () => HeaderContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .ToolbarContent
            member = new DataBindings(DataTypeInstance, "ToolbarContent", typeof(Toolbar), typeof(System.Windows.Controls.ContentControl), () => ToolbarContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .ContentListContent
            member = new DataBindings(DataTypeInstance, "ContentListContent", typeof(ContentList), typeof(Infragistics.Prototypes.Controls.ListView), () => ContentListContent);
            // One slot is reserved for the single AddMetadata call that follows. The capacity must
            // equal the number of metadata items attached.
            member.SetMetadataCapacity(1);
            // The StylePartMetadata points its InitializeMethod at ControlBindings.InitializeList.
            // The same setup is repeated for AdvancedSettingsContent and SettingsContent, the
            // other two members whose target is ListView.
            member.AddMetadata(new Infragistics.Models.Presentation.StylePartMetadata()
            {
                InitializeMethod = Infragistics.Prototypes.Controls.Views.Bindings.ControlBindings.InitializeList,
            });
            collection.Add(member);

            // .AdvancedSettingsContent
            member = new DataBindings(DataTypeInstance, "AdvancedSettingsContent", typeof(Infragistics.Prototypes.IOS.Model.AdvancedSettings), typeof(Infragistics.Prototypes.Controls.ListView), () => AdvancedSettingsContent);
            member.SetMetadataCapacity(1);
            member.AddMetadata(new Infragistics.Models.Presentation.StylePartMetadata()
            {
                InitializeMethod = Infragistics.Prototypes.Controls.Views.Bindings.ControlBindings.InitializeList,
            });
            collection.Add(member);

            // .SettingsContent
            member = new DataBindings(DataTypeInstance, "SettingsContent", typeof(Infragistics.Prototypes.IOS.Model.Settings), typeof(Infragistics.Prototypes.Controls.ListView), () => SettingsContent);
            member.SetMetadataCapacity(1);
            member.AddMetadata(new Infragistics.Models.Presentation.StylePartMetadata()
            {
                InitializeMethod = Infragistics.Prototypes.Controls.Views.Bindings.ControlBindings.InitializeList,
            });
            collection.Add(member);

            // .TextAreaContent
            member = new DataBindings(DataTypeInstance, "TextAreaContent", typeof(TextArea), typeof(Infragistics.Prototypes.Controls.WatermarkedTextBox), () => TextAreaContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .PasswordFieldContent
            member = new DataBindings(DataTypeInstance, "PasswordFieldContent", typeof(PasswordField), typeof(System.Windows.Controls.PasswordBox), () => PasswordFieldContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

            // .PopoverContent
            member = new DataBindings(DataTypeInstance, "PopoverContent", typeof(Popover), typeof(Infragistics.Prototypes.IOS.Design.Controls.Popover), () => PopoverContent);
            member.SetMetadataCapacity(0);
            collection.Add(member);

        }

        /// <summary>
        /// Builds the group lazily: the first read creates and caches it, and every later read
        /// returns the cached instance.
        /// </summary>
        public static DataBindingGroup<ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator> ActivityIndicatorContent
        {
            get
            {
                // A null field means the group has not been built yet.
                if (_activityIndicatorContent == null)
                {
                    // The array size, 2, must equal the number of definitions assigned below. The
                    // first definition maps the model's Style string to the control's
                    // System.Windows.Style, and the second maps a Color to the control's Fill
                    // Brush. In each definition the source getter calls RegisterDependency on the
                    // named model property before reading it, and the target setter calls
                    // RegisterBoundProperty on the control before assigning the value.
                    var bindings = new DataBindingDefinition[2];
                    // The cache field is set before the definitions are filled in. From this point
                    // on, the null check above is false, so the group is not created a second
                    // time.
                    _activityIndicatorContent = new DataBindingGroup<ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator>(bindings);

                    // .Style == .Style
                    bindings[0] = DataBindingDefinition.SourceToTarget<ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator, string, System.Windows.Style>(null, null, 
                    (o, e) => e.RegisterDependency(o, "Style").Style, 
                    (o) => (o).Style, 
                    (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v, null, null);
                    // .Fill == .Fill
                    bindings[1] = DataBindingDefinition.SourceToTarget<ActivityIndicator, Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator, System.Windows.Media.Color, Brush>(null, null, 
                    (o, e) => e.RegisterDependency(o, "Fill").Fill, 
                    (o) => (o).Fill, 
                    (o, e, v) => e.RegisterBoundProperty(o, null, "Fill").Fill = v, null, null);
                }

                // Returns the same cached group instance on every call after the first.
                return _activityIndicatorContent;
            }
        }

        /// <summary>
        /// Produces a uniform Thickness with the same value on all four sides. For example, 2
        /// yields left, top, right and bottom each equal to 2.
        /// </summary>
        public static System.Windows.Thickness CreateThickness(double borderThickness)
        {
            return new System.Windows.Thickness(borderThickness);
        }

        /// <summary>
        /// Resolves the icon path for a segmented control item, but only when its content type is
        /// Image. Any other content type yields null.
        /// </summary>
        private static string GetSegmentedControlItemIcon(Infragistics.Prototypes.Model.Views.Controls.Icon icon, Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType contentType)
        {

            // Every content type other than Image falls through to the null return at the end of
            // the method.
            if (contentType == SegmentedToggleContentType.Image)
            {
                // A null icon falls back to the catalog id "Star". The other two arguments are
                // passed to GetIconPath as null and false.
                return Infragistics.Prototypes.Controls.Views.Bindings.ControlBindings.GetIconPath(icon != null ? icon.CatalogId : "Star", null, false);
            }

            // A null result tells the caller that no icon path applies to this content type.
            return null;
        }
    }

}
