/*
 * Registers, for each iOS 7 model element type, a binding descriptor that pairs it with the WPF
 * control type used to render it. It also supplies small helpers used by those bindings.
 * LoadTypeMembers fills a member collection with one DataBindings per model type; each descriptor
 * carries a name, the model type, the control type and a lambda that reads the same-named static
 * member of BindingsIOS7 only when invoked. For three of the entries (action button, navigation
 * button and link), StylePartMetadata is attached whose InitializeMethod clears the
 * ApplyDisabledEffect attached property on the created element. GetSegmentedControlItemIcon gives
 * a segmented toggle item an icon path only when the toggle shows icons.
 */
using Infragistics.Models.Data;
using System.Windows;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Editors;
using Infragistics.Models.Data.Bindings;
using System.Windows.Controls.Primitives;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows.Controls;
using Infragistics.Prototypes.Documents.Views;
using System.Windows.Ink;
using System.CodeDom.Compiler;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.IOS.Design.Controls;
using Infragistics.Prototypes.IOS.Design.Controls.IOS7;
using ActionButton = Infragistics.Prototypes.IOS.Design.Controls.ActionButton;
namespace Infragistics.Prototypes.IOS.Design
{
	public static partial class BindingsIOS7
	{
		/// <summary>
		/// Returns the icon path for one segmented toggle item, or null when the toggle's content
		/// type is anything other than Icon, so that only icon-style toggles get an image.
		/// </summary>
		static string GetSegmentedControlItemIcon(Infragistics.Prototypes.Model.Views.Controls.Icon icon, SegmentedToggleContentType contentType)
		{
			// Every content type except Icon falls through to the null return at the end, so
			// text-only toggles never request a path.
			if (contentType == SegmentedToggleContentType.Icon)
			{
				// A null icon does not leave the item blank: the path is looked up under the fixed
				// catalog id "iOS 7 Favorites" instead of icon.CatalogId, so an Icon toggle with
				// no chosen icon still shows a default image.
				return 
				Infragistics.Prototypes.Controls.Views.Bindings.ControlBindings.
				GetIconPath(
				(icon != null) ? icon.CatalogId : "iOS 7 Favorites", 
				null, 
				false
				)
				;
			}
			// Reached for every non-Icon content type; callers must accept null as "no icon".
			return null;
		}
		/// <summary>
		/// Assigned as the InitializeMethod of the action button's StylePartMetadata in
		/// LoadTypeMembers, so it runs with the element created for that binding; source and
		/// renderContext are not read.
		/// </summary>
		static void InitializeActionButton(object source, object element, global::Infragistics.Models.Presentation.IRenderContext renderContext)
		{
			// The direct cast throws InvalidCastException if the element handed in is not a
			// DependencyObject, because attached properties can only be set on one.
			DependencyObject dependencyObject = ((DependencyObject)element);
			// Sets the ApplyDisabledEffect attached property to false on this element only; other
			// controls keep whatever value they otherwise have.
			Infragistics.Prototypes.Controls.CustomAttachedProperties.
			SetApplyDisabledEffect(
			dependencyObject, false
			);
		}
		/// <summary>
		/// Same body as InitializeActionButton, wired to the navigation button binding; as a
		/// separate method it can change without affecting the other two bindings.
		/// </summary>
		static void InitializeNavigationButton(object source, object element, global::Infragistics.Models.Presentation.IRenderContext renderContext)
		{
			// Throws InvalidCastException when the element is not a DependencyObject, as in the
			// action button case.
			DependencyObject dependencyObject = ((DependencyObject)element);
			Infragistics.Prototypes.Controls.CustomAttachedProperties.
			SetApplyDisabledEffect(
			dependencyObject, false
			);
		}
		/// <summary>
		/// Same body again, wired to the link binding, whose control type is the shared
		/// Controls.Label; the setting therefore reaches only labels created for links, not those
		/// created for picker, label or title.
		/// </summary>
		static void InitializeLink(object source, object element, global::Infragistics.Models.Presentation.IRenderContext renderContext)
		{
			// The cast fails with InvalidCastException for any element that is not a
			// DependencyObject.
			DependencyObject dependencyObject = ((DependencyObject)element);
			Infragistics.Prototypes.Controls.CustomAttachedProperties.
			SetApplyDisabledEffect(
			dependencyObject, false
			);
		}

		/// <summary>
		/// Appends thirty DataBindings descriptors to collection; the type parameter is not read,
		/// and every descriptor is tied to DataTypeInstance rather than to the passed type.
		/// </summary>
		static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			// Thirty is exactly the count of collection.Add calls below, so the value should be
			// changed along with any entry that is added or removed.
			collection.Capacity = 30;
			// PickerContent
			DataBindings PickerContent = new DataBindings(DataTypeInstance, "PickerContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Picker), typeof(Infragistics.Prototypes.Controls.Label), () => BindingsIOS7.PickerContent);
			// Zero metadata slots are reserved because this entry gets no metadata; the same holds
			// for every entry whose capacity is 0.
			DataObjectImpl.SetMetadataCapacity(PickerContent, 0);
			// Entries are appended in source order, so the collection's order follows this
			// method's sequence, ending with TabBarContent.
			collection.Add(PickerContent);
			// DatePickerContent
			DataBindings DatePickerContent = new DataBindings(DataTypeInstance, "DatePickerContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.DatePicker), typeof(Infragistics.Prototypes.IOS.Design.Controls.DatePicker), () => BindingsIOS7.DatePickerContent);
			DataObjectImpl.SetMetadataCapacity(DatePickerContent, 0);
			collection.Add(DatePickerContent);
			// PopoverContent
			DataBindings PopoverContent = new DataBindings(DataTypeInstance, "PopoverContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Popover), typeof(Infragistics.Prototypes.IOS.Design.Controls.IOS7.Popover), () => BindingsIOS7.PopoverContent);
			DataObjectImpl.SetMetadataCapacity(PopoverContent, 0);
			collection.Add(PopoverContent);
			// ProgressViewContent
			DataBindings ProgressViewContent = new DataBindings(DataTypeInstance, "ProgressViewContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.ProgressView), typeof(Infragistics.Prototypes.IOS.Design.Controls.ProgressView), () => BindingsIOS7.ProgressViewContent);
			DataObjectImpl.SetMetadataCapacity(ProgressViewContent, 0);
			collection.Add(ProgressViewContent);
			// SegmentedToggleContent
			DataBindings SegmentedToggleContent = new DataBindings(DataTypeInstance, "SegmentedToggleContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.SegmentedToggle), typeof(ItemsControl), () => BindingsIOS7.SegmentedToggleContent);
			DataObjectImpl.SetMetadataCapacity(SegmentedToggleContent, 0);
			collection.Add(SegmentedToggleContent);
			// SegmentedControlButtonsContent
			DataBindings SegmentedControlButtonsContent = new DataBindings(DataTypeInstance, "SegmentedControlButtonsContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.SegmentedControlButtons), typeof(ItemsControl), () => BindingsIOS7.SegmentedControlButtonsContent);
			DataObjectImpl.SetMetadataCapacity(SegmentedControlButtonsContent, 0);
			collection.Add(SegmentedControlButtonsContent);
			// SliderContent
			DataBindings SliderContent = new DataBindings(DataTypeInstance, "SliderContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Slider), typeof(Infragistics.Prototypes.IOS.Design.Controls.Slider), () => BindingsIOS7.SliderContent);
			DataObjectImpl.SetMetadataCapacity(SliderContent, 0);
			collection.Add(SliderContent);
			// ToolbarContent
			DataBindings ToolbarContent = new DataBindings(DataTypeInstance, "ToolbarContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Toolbar), typeof(ContentControl), () => BindingsIOS7.ToolbarContent);
			DataObjectImpl.SetMetadataCapacity(ToolbarContent, 0);
			collection.Add(ToolbarContent);
			// HeaderContent
			DataBindings HeaderContent = new DataBindings(DataTypeInstance, "HeaderContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Header), typeof(ContentControl), () => BindingsIOS7.HeaderContent);
			DataObjectImpl.SetMetadataCapacity(HeaderContent, 0);
			collection.Add(HeaderContent);
			// ButtonContent
			DataBindings ButtonContent = new DataBindings(DataTypeInstance, "ButtonContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Button), typeof(Infragistics.Prototypes.IOS.Design.Controls.Button), () => BindingsIOS7.ButtonContent);
			DataObjectImpl.SetMetadataCapacity(ButtonContent, 0);
			collection.Add(ButtonContent);
			// ActionButtonContent
			DataBindings ActionButtonContent = new DataBindings(DataTypeInstance, "ActionButtonContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.ActionButton), typeof(Infragistics.Prototypes.IOS.Design.Controls.ActionButton), () => BindingsIOS7.ActionButtonContent);
			// One slot is reserved because exactly one StylePartMetadata is added to this entry
			// just below.
			DataObjectImpl.SetMetadataCapacity(ActionButtonContent, 1);
			var ActionButtonContentStylePartMetadata = new StylePartMetadata();
			// Hooks InitializeActionButton into creation of the action button control; without it
			// the element keeps its default ApplyDisabledEffect.
			ActionButtonContentStylePartMetadata.InitializeMethod = InitializeActionButton;
			// Attaching the metadata before the Add call means the descriptor is complete by the
			// time it enters the collection.
			DataObjectImpl.AddMetadata(ActionButtonContent, ActionButtonContentStylePartMetadata);
			collection.Add(ActionButtonContent);
			// NavigationButtonContent
			DataBindings NavigationButtonContent = new DataBindings(DataTypeInstance, "NavigationButtonContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.NavigationButton), typeof(Infragistics.Prototypes.IOS.Design.Controls.NavigationButton), () => BindingsIOS7.NavigationButtonContent);
			// Capacity 1 matches the single StylePartMetadata added for the navigation button.
			DataObjectImpl.SetMetadataCapacity(NavigationButtonContent, 1);
			var NavigationButtonContentStylePartMetadata = new StylePartMetadata();
			// Points at InitializeNavigationButton, not the action button method, even though both
			// bodies currently match.
			NavigationButtonContentStylePartMetadata.InitializeMethod = InitializeNavigationButton;
			DataObjectImpl.AddMetadata(NavigationButtonContent, NavigationButtonContentStylePartMetadata);
			collection.Add(NavigationButtonContent);
			// ActionSheetButtonContent
			DataBindings ActionSheetButtonContent = new DataBindings(DataTypeInstance, "ActionSheetButtonContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton), typeof(Infragistics.Prototypes.IOS.Design.Controls.Button), () => BindingsIOS7.ActionSheetButtonContent);
			DataObjectImpl.SetMetadataCapacity(ActionSheetButtonContent, 0);
			collection.Add(ActionSheetButtonContent);
			// BadgeContent
			DataBindings BadgeContent = new DataBindings(DataTypeInstance, "BadgeContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Badge), typeof(Infragistics.Prototypes.IOS.Design.Controls.Badge), () => BindingsIOS7.BadgeContent);
			DataObjectImpl.SetMetadataCapacity(BadgeContent, 0);
			collection.Add(BadgeContent);
			// IconButtonContent
			DataBindings IconButtonContent = new DataBindings(DataTypeInstance, "IconButtonContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.IconButton), typeof(ReplaceableContentControl), () => BindingsIOS7.IconButtonContent);
			DataObjectImpl.SetMetadataCapacity(IconButtonContent, 0);
			collection.Add(IconButtonContent);
			// ActivityIndicatorContent
			DataBindings ActivityIndicatorContent = new DataBindings(DataTypeInstance, "ActivityIndicatorContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator), typeof(Infragistics.Prototypes.IOS.Design.Controls.ActivityIndicator), () => BindingsIOS7.ActivityIndicatorContent);
			DataObjectImpl.SetMetadataCapacity(ActivityIndicatorContent, 0);
			collection.Add(ActivityIndicatorContent);
			// SwitchContent
			DataBindings SwitchContent = new DataBindings(DataTypeInstance, "SwitchContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Switch), typeof(Infragistics.Prototypes.IOS.Design.Controls.Switch), () => BindingsIOS7.SwitchContent);
			DataObjectImpl.SetMetadataCapacity(SwitchContent, 0);
			collection.Add(SwitchContent);
			// LabelContent
			DataBindings LabelContent = new DataBindings(DataTypeInstance, "LabelContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Label), typeof(Infragistics.Prototypes.Controls.Label), () => BindingsIOS7.LabelContent);
			DataObjectImpl.SetMetadataCapacity(LabelContent, 0);
			collection.Add(LabelContent);
			// TitleContent
			DataBindings TitleContent = new DataBindings(DataTypeInstance, "TitleContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Title), typeof(Infragistics.Prototypes.Controls.Label), () => BindingsIOS7.TitleContent);
			DataObjectImpl.SetMetadataCapacity(TitleContent, 0);
			collection.Add(TitleContent);
			// LinkContent
			DataBindings LinkContent = new DataBindings(DataTypeInstance, "LinkContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Link), typeof(Infragistics.Prototypes.Controls.Label), () => BindingsIOS7.LinkContent);
			// Link is the third and last entry given one metadata slot, filled by the
			// StylePartMetadata below.
			DataObjectImpl.SetMetadataCapacity(LinkContent, 1);
			var LinkContentStylePartMetadata = new StylePartMetadata();
			// Wires InitializeLink so only link labels get ApplyDisabledEffect set to false.
			LinkContentStylePartMetadata.InitializeMethod = InitializeLink;
			DataObjectImpl.AddMetadata(LinkContent, LinkContentStylePartMetadata);
			collection.Add(LinkContent);
			// SearchBarContent
			DataBindings SearchBarContent = new DataBindings(DataTypeInstance, "SearchBarContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.SearchBar), typeof(Infragistics.Prototypes.Controls.SearchBox), () => BindingsIOS7.SearchBarContent);
			DataObjectImpl.SetMetadataCapacity(SearchBarContent, 0);
			collection.Add(SearchBarContent);
			// TextFieldContent
			DataBindings TextFieldContent = new DataBindings(DataTypeInstance, "TextFieldContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.TextField), typeof(Infragistics.Prototypes.Controls.WatermarkedTextBox), () => BindingsIOS7.TextFieldContent);
			DataObjectImpl.SetMetadataCapacity(TextFieldContent, 0);
			collection.Add(TextFieldContent);
			// PasswordFieldContent
			DataBindings PasswordFieldContent = new DataBindings(DataTypeInstance, "PasswordFieldContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.PasswordField), typeof(System.Windows.Controls.PasswordBox), () => BindingsIOS7.PasswordFieldContent);
			DataObjectImpl.SetMetadataCapacity(PasswordFieldContent, 0);
			collection.Add(PasswordFieldContent);
			// TextAreaContent
			DataBindings TextAreaContent = new DataBindings(DataTypeInstance, "TextAreaContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.TextArea), typeof(Infragistics.Prototypes.Controls.WatermarkedTextBox), () => BindingsIOS7.TextAreaContent);
			DataObjectImpl.SetMetadataCapacity(TextAreaContent, 0);
			collection.Add(TextAreaContent);
			// PageControlButtonsContent
			DataBindings PageControlButtonsContent = new DataBindings(DataTypeInstance, "PageControlButtonsContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.PageControlButtons), typeof(Infragistics.Prototypes.Controls.UniformStretchPanel), () => BindingsIOS7.PageControlButtonsContent);
			DataObjectImpl.SetMetadataCapacity(PageControlButtonsContent, 0);
			collection.Add(PageControlButtonsContent);
			// ContainerListContent
			DataBindings ContainerListContent = new DataBindings(DataTypeInstance, "ContainerListContent", typeof(Infragistics.Prototypes.IOS.Model.ContainerList), typeof(Infragistics.Prototypes.Controls.CustomTabs), () => BindingsIOS7.ContainerListContent);
			DataObjectImpl.SetMetadataCapacity(ContainerListContent, 0);
			collection.Add(ContainerListContent);
			// SettingsContent
			DataBindings SettingsContent = new DataBindings(DataTypeInstance, "SettingsContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.Settings), typeof(Infragistics.Prototypes.Controls.ListView), () => BindingsIOS7.SettingsContent);
			DataObjectImpl.SetMetadataCapacity(SettingsContent, 0);
			collection.Add(SettingsContent);
			// AdvancedSettingsContent
			DataBindings AdvancedSettingsContent = new DataBindings(DataTypeInstance, "AdvancedSettingsContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.AdvancedSettings), typeof(Infragistics.Prototypes.Controls.ListView), () => BindingsIOS7.AdvancedSettingsContent);
			DataObjectImpl.SetMetadataCapacity(AdvancedSettingsContent, 0);
			collection.Add(AdvancedSettingsContent);
			// ContentListContent
			DataBindings ContentListContent = new DataBindings(DataTypeInstance, "ContentListContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.ContentList), typeof(Infragistics.Prototypes.Controls.ListView), () => BindingsIOS7.ContentListContent);
			DataObjectImpl.SetMetadataCapacity(ContentListContent, 0);
			collection.Add(ContentListContent);
			// TabBarContent
			DataBindings TabBarContent = new DataBindings(DataTypeInstance, "TabBarContent", typeof(Infragistics.Prototypes.IOS.Model.IOS7.TabBar), typeof(Infragistics.Prototypes.IOS.Design.Controls.TabBar), () => BindingsIOS7.TabBarContent);
			DataObjectImpl.SetMetadataCapacity(TabBarContent, 0);
			collection.Add(TabBarContent);
		}
	}
}
