/*
 * Builds the table of data bindings that pairs each iOS 7 model element type with the control type
 * used to display it, plus a helper that picks the icon path for a segmented-control item.
 * LoadTypeMembers fills a caller-supplied collection with one DataBindings per content member.
 * Each binding is created against the shared DataTypeInstance and is given a delegate that reads
 * the same-named member of this partial class. Three list-style bindings also carry a
 * StylePartMetadata whose InitializeMethod is ControlBindings.InitializeList; the rest carry no
 * metadata.
 */
namespace Infragistics.Prototypes.IOS.Design
{
    using System.Windows.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Bindings;
    using Infragistics.Models.Presentation;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Controls.Views.Bindings;
    using Infragistics.Prototypes.IOS.Design.Controls;
    using Infragistics.Prototypes.IOS.Design.Controls.IOS7;
    using Infragistics.Prototypes.IOS.Model;
    using Infragistics.Prototypes.IOS.Model.IOS7;

    /// <summary>
    /// A static class containing dynamically generated data bindings.
    /// </summary>
    public static partial class BindingsIOS7
    {
        #region Methods

        /// <summary>
        /// Resolves the icon path shown in one segmented-control item, and returns a path only when
        /// the item is set to display an image.
        /// </summary>
        private static string GetSegmentedControlItemIcon(Infragistics.Prototypes.Model.Views.Controls.Icon icon, Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType contentType)
        {
            // Only the Image content type produces a path; every other content type falls through
            // to the null return, so a caller can treat null as "this item has no image".
            if (contentType == Infragistics.Prototypes.IOS.Model.SegmentedToggleContentType.Image)
            {
                // When no icon is assigned, the catalog id "iOS 7 Favorites" is used in its place,
                // so an image item still gets a path instead of failing on a null icon; for
                // example a null icon with contentType Image resolves the path for that fallback
                // id.
                return ControlBindings.GetIconPath((icon != null ? icon.CatalogId : "iOS 7 Favorites"), null, false);
            }

            // Reached for any non-image content type, even when an icon is assigned, so the icon
            // is ignored unless the type is Image.
            return null;
        }

        /// <summary>
        /// Appends one binding per iOS 7 content member to the supplied collection, in a fixed
        /// order from PickerContent through TabBarContent. Each binding records a member name, the
        /// model type it applies to and the control type that presents it. The delegate returns the
        /// matching member of this class each time it is invoked, so the value is read on demand
        /// rather than captured here.
        /// </summary>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            // Thirty bindings are added below, so this capacity equals the final count; adding or
            // removing an entry should keep the two in step.
            collection.Capacity = 30;
            // Reused for every entry; each value is fully configured and added to the collection
            // before the variable is reassigned.
            DataBindings dataBindings;

            // PickerContent
            dataBindings = new DataBindings(DataTypeInstance, "PickerContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Picker), typeof(Infragistics.Prototypes.Controls.Label), delegate { return PickerContent; });
            // No extra metadata is attached to this binding, so zero matches the number of
            // AddMetadata calls that follow, which is none.
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // DatePickerContent
            dataBindings = new DataBindings(DataTypeInstance, "DatePickerContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.DatePicker), typeof(Infragistics.Prototypes.IOS.Design.Controls.DatePicker), delegate { return DatePickerContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // PopoverContent
            dataBindings = new DataBindings(DataTypeInstance, "PopoverContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Popover), typeof(Infragistics.Prototypes.IOS.Design.Controls.IOS7.Popover), delegate { return PopoverContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // ProgressViewContent
            dataBindings = new DataBindings(DataTypeInstance, "ProgressViewContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.ProgressView), typeof(Infragistics.Prototypes.IOS.Design.Controls.ProgressView), delegate { return ProgressViewContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // SegmentedToggleContent
            dataBindings = new DataBindings(DataTypeInstance, "SegmentedToggleContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggle), typeof(System.Windows.Controls.ItemsControl), delegate { return SegmentedToggleContent; });
            // Segmented toggles and the segmented buttons below both present through a plain
            // ItemsControl, so each segment is an item rather than a dedicated control.
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // SegmentedControlButtonsContent
            dataBindings = new DataBindings(DataTypeInstance, "SegmentedControlButtonsContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.SegmentedControlButtons), typeof(System.Windows.Controls.ItemsControl), delegate { return SegmentedControlButtonsContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // SliderContent
            dataBindings = new DataBindings(DataTypeInstance, "SliderContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Slider), typeof(Infragistics.Prototypes.IOS.Design.Controls.Slider), delegate { return SliderContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // ToolbarContent
            dataBindings = new DataBindings(DataTypeInstance, "ToolbarContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Toolbar), typeof(System.Windows.Controls.ContentControl), delegate { return ToolbarContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // HeaderContent
            dataBindings = new DataBindings(DataTypeInstance, "HeaderContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Header), typeof(System.Windows.Controls.ContentControl), delegate { return HeaderContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // ButtonContent
            dataBindings = new DataBindings(DataTypeInstance, "ButtonContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Button), typeof(Infragistics.Prototypes.IOS.Design.Controls.Button), delegate { return ButtonContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // ActionButtonContent
            dataBindings = new DataBindings(DataTypeInstance, "ActionButtonContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.ActionButton), typeof(Infragistics.Prototypes.IOS.Design.Controls.ActionButton), delegate { return ActionButtonContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // NavigationButtonContent
            dataBindings = new DataBindings(DataTypeInstance, "NavigationButtonContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.NavigationButton), typeof(Infragistics.Prototypes.IOS.Design.Controls.NavigationButton), delegate { return NavigationButtonContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // ActionSheetButtonContent
            dataBindings = new DataBindings(DataTypeInstance, "ActionSheetButtonContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton), typeof(Infragistics.Prototypes.IOS.Design.Controls.Button), delegate { return ActionSheetButtonContent; });
            // An action sheet button reuses the same Button control type as ButtonContent, so the
            // two differ only in their model type.
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // BadgeContent
            dataBindings = new DataBindings(DataTypeInstance, "BadgeContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Badge), typeof(Infragistics.Prototypes.IOS.Design.Controls.Badge), delegate { return BadgeContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // IconButtonContent
            dataBindings = new DataBindings(DataTypeInstance, "IconButtonContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.IconButton), typeof(Infragistics.Prototypes.Controls.ReplaceableContentControl), delegate { return IconButtonContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // ActivityIndicatorContent
            dataBindings = new DataBindings(DataTypeInstance, "ActivityIndicatorContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator), typeof(Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator), delegate { return ActivityIndicatorContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // SwitchContent
            dataBindings = new DataBindings(DataTypeInstance, "SwitchContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Switch), typeof(Infragistics.Prototypes.IOS.Design.Controls.Switch), delegate { return SwitchContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // LabelContent
            dataBindings = new DataBindings(DataTypeInstance, "LabelContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Label), typeof(Infragistics.Prototypes.Controls.Label), delegate { return LabelContent; });
            // Label, Title and Link, like Picker above, all map to the same Label control type.
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // TitleContent
            dataBindings = new DataBindings(DataTypeInstance, "TitleContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Title), typeof(Infragistics.Prototypes.Controls.Label), delegate { return TitleContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // LinkContent
            dataBindings = new DataBindings(DataTypeInstance, "LinkContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Link), typeof(Infragistics.Prototypes.Controls.Label), delegate { return LinkContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // SearchBarContent
            dataBindings = new DataBindings(DataTypeInstance, "SearchBarContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.SearchBar), typeof(Infragistics.Prototypes.Controls.SearchBox), delegate { return SearchBarContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // TextFieldContent
            dataBindings = new DataBindings(DataTypeInstance, "TextFieldContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.TextField), typeof(Infragistics.Prototypes.Controls.WatermarkedTextBox), delegate { return TextFieldContent; });
            // TextField and TextArea share the WatermarkedTextBox control, while PasswordField
            // uses the standard PasswordBox.
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // PasswordFieldContent
            dataBindings = new DataBindings(DataTypeInstance, "PasswordFieldContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.PasswordField), typeof(System.Windows.Controls.PasswordBox), delegate { return PasswordFieldContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // TextAreaContent
            dataBindings = new DataBindings(DataTypeInstance, "TextAreaContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.TextArea), typeof(Infragistics.Prototypes.Controls.WatermarkedTextBox), delegate { return TextAreaContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // PageControlButtonsContent
            dataBindings = new DataBindings(DataTypeInstance, "PageControlButtonsContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.PageControlButtons), typeof(Infragistics.Prototypes.Controls.UniformStretchPanel), delegate { return PageControlButtonsContent; });
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // ContainerListContent
            dataBindings = new DataBindings(
                DataTypeInstance, "ContainerListContent", typeof(Infragistics.Prototypes.IOS.Model.ContainerList), typeof(Infragistics.Prototypes.Controls.CustomTabs),
                delegate{ return ContainerListContent; });
            // This is the only binding here whose model type is taken from the general IOS.Model
            // namespace rather than IOS.Model.IOS7.
            dataBindings.SetMetadataCapacity(0);
            collection.Add(dataBindings);

            // SettingsContent
            dataBindings = new DataBindings(
                DataTypeInstance, "SettingsContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Settings), typeof(Infragistics.Prototypes.Controls.ListView),
                delegate{ return SettingsContent; });
            // This list binding is given room for exactly one metadata entry, matching the single
            // AddMetadata call below.
            dataBindings.SetMetadataCapacity(1);
            StylePartMetadata SettingsContentListMetadata = new StylePartMetadata();
            // The metadata holds no data of its own; it only points at
            // ControlBindings.InitializeList as the method that sets up the ListView part.
            SettingsContentListMetadata.InitializeMethod = ControlBindings.InitializeList;
            dataBindings.AddMetadata(SettingsContentListMetadata);
            collection.Add(dataBindings);

            // AdvancedSettingsContent
            dataBindings = new DataBindings(
                DataTypeInstance, "AdvancedSettingsContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings), typeof(Infragistics.Prototypes.Controls.ListView),
                delegate{ return AdvancedSettingsContent; });
            // Set up like SettingsContent: a ListView with one StylePartMetadata that names
            // InitializeList as its initializer.
            dataBindings.SetMetadataCapacity(1);
            StylePartMetadata AdvancedSettingsContentListMetadata = new StylePartMetadata();
            AdvancedSettingsContentListMetadata.InitializeMethod = ControlBindings.InitializeList;
            dataBindings.AddMetadata(AdvancedSettingsContentListMetadata);
            collection.Add(dataBindings);

            // ContentListContent
            dataBindings = new DataBindings(
                DataTypeInstance, "ContentListContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.ContentList), typeof(Infragistics.Prototypes.Controls.ListView),
                delegate{ return ContentListContent; });
            // ContentList is the third and last binding here to carry list metadata; all the
            // others set a capacity of zero.
            dataBindings.SetMetadataCapacity(1);
            StylePartMetadata ContentListContentListMetadata = new StylePartMetadata();
            ContentListContentListMetadata.InitializeMethod = ControlBindings.InitializeList;
            dataBindings.AddMetadata(ContentListContentListMetadata);
            collection.Add(dataBindings);

            // TabBarContent
            dataBindings = new DataBindings(DataTypeInstance, "TabBarContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.TabBar), typeof(Infragistics.Prototypes.IOS.Design.Controls.TabBar), delegate { return TabBarContent; });
            // TabBarContent is the thirtieth entry and brings the count up to the capacity set at
            // the top of the method.
            dataBindings.SetMetadataCapacity(0);
            // After this point the collection holds every binding in insertion order; nothing here
            // removes entries or checks for duplicate names.
            collection.Add(dataBindings);
        }

        #endregion // Methods
    }
}
