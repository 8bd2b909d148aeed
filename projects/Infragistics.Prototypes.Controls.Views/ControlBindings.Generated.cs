using System;
using System.Windows;
using System.Windows.Media;

using Infragistics.Models.Presentation;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Bindings;

using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Controls.Design;
using CheckBox = Infragistics.Prototypes.Model.Views.Controls.CheckBox;
using Color = System.Windows.Media.Color;
namespace Infragistics.Prototypes.Controls.Views.Bindings {
    /// <summary>
    /// Contains all of the initialization methods that should be called when a control is created.
    /// </summary>
    public static partial class ControlBindings {
		
        #region Initialization
        
        /// <summary>
        /// The initialization method of a  Model.Views.Controls.List
        ///
        /// </summary>
		public static void InitializeList(object source, object element, IRenderContext renderContext) {
			System.Windows.Controls.ListBox targetListBox = (System.Windows.Controls.ListBox)element;
			Infragistics.Prototypes.Model.Views.Controls.List sourceList = (Infragistics.Prototypes.Model.Views.Controls.List)source;

            targetListBox.SelectionChanged += (s, e) =>
            {
                // When a selection is only removed, AddedItems is empty and null is passed on, so
                // the model's action must accept a null item to mean "nothing selected".
                System.Windows.Controls.ListBoxItem addedListBoxItem = (e.AddedItems.Count == 0) ? null : (System.Windows.Controls.ListBoxItem)e.AddedItems[0];
                // The model item is read from the ListBoxItem's Tag, so each generated ListBoxItem
                // must carry its ListItem in Tag or this cast fails.
                Infragistics.Prototypes.Model.Views.Controls.List.SelectItemAction.Invoke(sourceList, new object[] { (addedListBoxItem == null ? null : (Infragistics.Prototypes.Model.Views.Controls.ListItem)addedListBoxItem.Tag) });
            };
        }

        /// <summary>
        /// The initialization method of a  Model.Views.Controls.Tabs
        ///
        /// </summary>
		public static void InitializeTabs(object source, object element, IRenderContext renderContext) {
			var sourceControl = (CustomTabs)element;
			var sourceModel = (Infragistics.Prototypes.Model.Views.Controls.Tabs)source;
			// In design mode no handler is attached, so selecting a tab while editing never
			// changes the model's selection.
			if(!renderContext.IsDesignMode) {
				sourceControl.SelectionChanged += (s, e) =>
	            {
	                var selectedItem = (System.Windows.Controls.TabItem)sourceControl.SelectedItem;
	                if(selectedItem != null )
	                {
	                    Infragistics.Prototypes.Model.Views.Controls.Tabs.SelectItemAction.Invoke(sourceModel, new object[] { selectedItem.Tag });
	                    return;
	                }
	                
	                // No tab item is selected here, so every model item is cleared by hand to keep
	                // the model from holding a selection the control no longer shows.
	                foreach(var item in sourceModel.Items) {
	                    item.IsSelected = false;
	                }
	            }
	            ;
			}
        }
        

        #endregion
		#region Default Value

        /// <summary>
        /// Gets the proper icon URI
        /// </summary>

		public static string GetIconPath(string catalogId, string path, bool isSelected) {
			// An explicit path always wins over the catalog; the catalog lookup only runs when the
			// path is null or empty.
			if(!string.IsNullOrEmpty(path))
				return path;

			IconCatalogEntry entry;
			if(IconCatalog.GetDictionaryInstance().TryGetValue(catalogId, out entry))
			{
				// A selected icon uses SelectedPath only when the entry defines one; otherwise the
				// selected and unselected states share the same Path.
				if(isSelected && !string.IsNullOrEmpty(entry.SelectedPath))
				{
					return entry.SelectedPath;
				}
				return entry.Path;
			}
			// Any catalog id not found falls back to the "Unknown" entry, so that entry must exist
			// in the catalog or this indexer throws instead of returning a path.
			return IconCatalog.GetDictionaryInstance()["Unknown"].Path;
		}
		#endregion
		#region String Resolving

        /// <summary>
        /// Determines whether we should used the resolved text (from a LocalizedString) or from a custom content control.
        /// </summary>

		private static ControlOrString GetContent(string text, Infragistics.Prototypes.Model.Views.Control customContent) {
			// Custom content, when present, replaces the text entirely, so the text is ignored
			// even when it is not empty.
			if (customContent == null) {
				return new ControlOrString(text);
			} else {
				return new ControlOrString(customContent);
			}
		}
		#endregion
		#region Services

        /// <summary>
        /// The initialization method of a  Model.Views.Controls.ComboBox
        ///
        /// </summary>
		private static void InitializeComboBox(object source, object element, IRenderContext renderContext) {
			var targetComboBox = ((CustomComboBox)element);
			var sourceComboBox = (Infragistics.Prototypes.Model.Views.Controls.ComboBox)source;
			targetComboBox.IsDesignMode = renderContext.IsDesignMode;
        }

        /// <summary>
        /// The initialization method of a  Model.Views.Controls.DismissibleOverlay
        ///
        /// </summary>
		private static void InitializeDismissableOverlay(object source, object element, IRenderContext renderContext) {
			var sourceModel = (Infragistics.Prototypes.Model.Views.Controls.DismissibleOverlay)source;
			var targetControl = (DismissibleContent)element;
			// Dismiss reaches the model only at run time, so dismissing while editing leaves the
			// model unchanged.
			if(!renderContext.IsDesignMode) {
				targetControl.Dismiss += (o, s) => 
				{
					sourceModel.Dismiss();
				};
			}
        }

        /// <summary>
        ///  Subscribes this handler to a controls click event with a given invoker.
        /// </summary>
        /// <param name="control">The control whose click handler is to be subscribed to.</param>
        /// <param name="invoker">The object whose actions are invoked when the event occurs.</param>
        /// <returns>Returns the subscribed handler.</returns>
        private static ICustomEventHandler<T> ControlClickSubscribe<T>(T control, IActionInvoker invoker) where T : System.Windows.Controls.Control
        {
            var handle = new ControlClickHandler<T>(invoker);
            handle.Subscribe(control);
            return handle;
        }

        /// <summary>
        ///  Subscribes this handler to a controls double click event with a given invoker.
        /// </summary>
        /// <param name="control">The control whose double click handler is to be subscribed to.</param>
        /// <param name="invoker">The object whose actions are invoked when the event occurs.</param>
        /// <returns>Returns the subscribed handler.</returns>
        private static ICustomEventHandler<T> ControlDoubleClickSubscribe<T>(T control, IActionInvoker invoker) where T : System.Windows.Controls.Control
        {
            var handle = new ControlDoubleClickHandler<T>(invoker);
            handle.Subscribe(control);
            return handle;
        }

        /// <summary>
        ///  Subscribes this handler to an trees double on an treeitem event with a given invoker.
        /// </summary>
        /// <param name="control">The tree whose click handler is to be subscribed to.</param>
        /// <param name="invoker">The object whose actions are invoked when the event occurs.</param>
        /// <returns>Returns the subscribed handler.</returns>
        private static ICustomEventHandler<System.Windows.Controls.TreeView> TreeItemDoubleClickSubscribe(System.Windows.Controls.TreeView control, IActionInvoker invoker)
        {
            var handle = new TreeItemDoubleClickHandler(invoker);
            handle.Subscribe(control);
            return handle;
        }

        /// <summary>
        /// The initialization method of a Model.Views.Controls.Tree
        /// </summary>
        private static void InitializeTree(object source, object element, IRenderContext renderContext)
        {
            var targetTree = (System.Windows.Controls.TreeView)element;
            var sourceTree = (Infragistics.Prototypes.Model.Views.Controls.Tree)source;
            var treeListener = new TreeListener(sourceTree, targetTree);
            treeListener.Register();
        }

        /// <summary>
        /// Returns a list orientation based on the Model's ListDirection
        /// </summary>
        /// <param name="direction">the ListDirection</param>
        /// <returns>the Orientation of the ListDirection enum</returns>
        private static System.Windows.Controls.Orientation GetListOrientation(Model.Views.Controls.ListDirection direction)
        {
            // Any direction other than Vertical maps to Horizontal.
            return (direction == Model.Views.Controls.ListDirection.Vertical) ? System.Windows.Controls.Orientation.Vertical : System.Windows.Controls.Orientation.Horizontal;
        }

        /// <summary>
        /// Gets the content height of a ListItem based on the list's direction and properties
        /// </summary>
        /// <param name="bounds">the bounds of the ListItem</param>
        /// <param name="listDirection">the ListDirection of the ListItem</param>
        /// <returns>the height of the ListItem</returns>
        private static double GetListContentItemHeight(Bounds bounds, Model.Views.Controls.ListDirection listDirection)
        {
            // A fixed height is used only for vertical lists without AutoHeight; NaN leaves the
            // height to layout. For example, Height 40 in a vertical list gives 40, and the same
            // bounds in a horizontal list give NaN.
            return (listDirection == Model.Views.Controls.ListDirection.Vertical && !bounds.AutoHeight) ? bounds.Height : Double.NaN;
        }

        /// <summary>
        /// Gets the content width of a ListItem based on the list's direction and properties
        /// </summary>
        /// <param name="bounds">the bounds of the ListItem</param>
        /// <param name="listDirection">the ListDirection of the ListItem</param>
        /// <returns>the width of the ListItem</returns>
        private static double GetListContentItemWidth(Bounds bounds, Model.Views.Controls.ListDirection listDirection)
        {
            // The width mirrors the height rule: a fixed width is used only for horizontal lists
            // without AutoWidth, and NaN otherwise.
            return (listDirection == Model.Views.Controls.ListDirection.Horizontal && !bounds.AutoWidth) ? bounds.Width : Double.NaN;
        }

        /// <summary>
        /// Initializes a <see cref="Infragistics.Prototypes.Model.Views.Controls.ListBox">ListBox</see>.
        /// </summary>
        /// <param name="source">the underlying model</param>
        /// <param name="element">the ListBox element</param>
        /// <param name="renderContext">the context to this UI element</param>
        private static void InitializeListBox(object source, object element, IRenderContext renderContext)
        {
            var targetListBox = (System.Windows.Controls.ListBox)element;
            var sourceListBox = (Infragistics.Prototypes.Model.Views.Controls.ListBox)source;

            targetListBox.SelectionChanged += (s, e) =>
            {
                // Same rule as for the List: an empty AddedItems sends null to the model, and each
                // ListBoxItem's Tag must hold an Item.
                System.Windows.Controls.ListBoxItem addedListBoxItem = (e.AddedItems.Count == 0) ? null : (System.Windows.Controls.ListBoxItem)e.AddedItems[0];
                Infragistics.Prototypes.Model.Views.Controls.ListBox.SelectItemAction.Invoke(sourceListBox, new object[] { (addedListBoxItem == null ? null : (Item)addedListBoxItem.Tag) });
            };
        }

        /// <summary>
        /// Creates a uniform thickness from a border thickness value.
        /// </summary>
        /// <param name="borderThickness">the border thickness</param>
        /// <returns>a thickness with the same value on every side</returns>
        private static Thickness CreateThickness(double borderThickness)
        {
            return new Thickness(borderThickness);
        }

        /// <summary>
        /// Initializes the <see cref="Infragistics.Prototypes.Model.Views.Controls.CheckBox">CheckBox</see>.
        /// </summary>
        /// <param name="source">the underlying model</param>
        /// <param name="element">the control element</param>
        /// <param name="renderContext">the context to this UI element</param>
        private static void InitializeCheckBox(object source, object element, IRenderContext renderContext)
        {
            var sourceCheckBox = (CheckBox)source;
            var checkBox = (System.Windows.Controls.CheckBox)element;
            // Checked and Unchecked are wired without a design-mode check, unlike the text boxes,
            // so these actions also run while editing.
            checkBox.Checked += (s, e) =>
            {
                Infragistics.Prototypes.Model.Views.Controls.CheckBox.CheckAction.Invoke(sourceCheckBox);
            };
            checkBox.Unchecked += (s, e) =>
            {
                Infragistics.Prototypes.Model.Views.Controls.CheckBox.UncheckAction.Invoke(sourceCheckBox);
            };
        }

        /// <summary>
        /// Gets the <see cref="Icon">Icon</see> that is to appear within a Tree Item
        /// UI element, based on the values of its own icon, parent's icon, and whether the element shows icons.
        /// </summary>
        /// <param name="treeIcon">The <see cref="Icon">Icon</see> that is set on the Tree</param>
        /// <param name="itemIcon">The <see cref="Icon">Icon</see> set directly to the Item</param>
        /// <param name="showIcon">determines whether icons are to be shown at all</param>
        /// <returns>Returns the icon that is to be used.</returns>
        private static Icon GetTreeIcon(Icon treeIcon, Icon itemIcon, bool showIcon)
        {
            // When icons are hidden, null is returned even if the item has its own icon.
            if (!showIcon)
            {
                return null;
            }

            if (itemIcon != null)
            {
                return itemIcon;
            }

            if (treeIcon != null)
            {
                // The tree's icon is cloned for each item, while an item's own icon is returned as
                // is, so items never share the tree's Icon instance.
                return treeIcon.Clone();
            }

            return null;
        }

        /// <summary>
        /// Gets the image source from an Image model object.
        /// </summary>

        private static object GetImageSource(Infragistics.Prototypes.Model.Views.Controls.Image image, ResourceFile file, DocRef sourcePath)
        {
            // A resource file takes precedence, and the Image model itself is the fallback. The
            // sourcePath argument is never read.
            return (file != null) ? (object)file : image;
        }

        /// <summary>
        /// Gets the StrokeThickness based on the border thickness and border color
        /// </summary>

        private static Thickness GetRectangleThickness(Thickness thickness, Color borderColor)
        {
            // A transparent border gets zero thickness, so nothing is reserved for a border that
            // cannot be seen.
            return (borderColor == Colors.Transparent) ? new Thickness(0) : thickness;
        }

        /// <summary>
        /// The initialization method of a  Model.Views.Controls.TextBox
        /// </summary>
		private static void InitializeTextBox(object source, object element, IRenderContext renderContext) {
			var textBox = (Infragistics.Prototypes.Model.Views.Controls.TextBox)source;
			var targetTextBox = (System.Windows.Controls.TextBox)element;
			// These single-line defaults are set before InitializeTextArea overrides them, so a
			// TextArea ends up wrapping and multi-line.
			targetTextBox.TextWrapping = TextWrapping.NoWrap;
			targetTextBox.AcceptsReturn = false;
			if(!renderContext.IsDesignMode) {
				// Text is copied into the model before the actions run, so the handlers of the
				// changed and empty actions see the new text.
				targetTextBox.TextChanged += (sender, args) => {
					textBox.Text = targetTextBox.Text;
					Infragistics.Prototypes.Model.Views.Controls.TextBox.DoTextChangedAction.Invoke(textBox);
					// The empty action runs after the changed action, so clearing the field fires
					// both, in that order.
					if (string.IsNullOrEmpty(textBox.Text))
					{
						Infragistics.Prototypes.Model.Views.Controls.TextBox.DoTextEmptyAction.Invoke(textBox);
					}
				};

			}
			// Enter is marked handled and only releases focus, so a single-line box never receives
			// a newline from Enter even if AcceptsReturn were turned on.
			targetTextBox.KeyDown += (sender, args) =>
			{
				if (args.Key == System.Windows.Input.Key.Enter)
				{
					args.Handled = true;
					textBox.ReleaseFocus();
				}
			};
			// Focus requests made on the model are passed to the control on the UI thread; the
			// check skips Focus and SelectAll when the control already has focus, so the user's
			// caret and selection are kept.
			textBox.GotFocus += delegate(object sender, EventArgs args)
			{
				UIElementExtensions.RunOnUi(() =>
				{
					if (System.Windows.Input.FocusManager.GetFocusedElement() != targetTextBox)
					{
						targetTextBox.Focus();
						targetTextBox.SelectAll();
					}
				}, true);
			};
		}

        /// <summary>
        /// The initialization method of a  Model.Views.Controls.PasswordBox
        /// </summary>
		private static void InitializePasswordBox(object source, object element, IRenderContext renderContext) {
			var passwordBox = (Infragistics.Prototypes.Model.Views.Controls.PasswordBox)source;
			var targetPasswordBox = (System.Windows.Controls.PasswordBox)element;
			if(!renderContext.IsDesignMode) {
				// Same order as the text box: Password is stored in the model before the changed
				// action runs, and the empty action follows it when the password is cleared.
				targetPasswordBox.PasswordChanged += (sender, args) => {
					passwordBox.Password = targetPasswordBox.Password;
					Infragistics.Prototypes.Model.Views.Controls.PasswordBox.DoTextChangedAction.Invoke(passwordBox);
					if (string.IsNullOrEmpty(passwordBox.Password))
					{
						Infragistics.Prototypes.Model.Views.Controls.PasswordBox.DoTextEmptyAction.Invoke(passwordBox);
					}
				};

			}
			targetPasswordBox.KeyDown += (sender, args) =>
			{
				if (args.Key == System.Windows.Input.Key.Enter)
				{
					args.Handled = true;
					passwordBox.ReleaseFocus();
				}
			};
			// Focus requested through the model is moved to the control on the UI thread, and only
			// when the control does not already hold focus.
			passwordBox.GotFocus += delegate(object sender, EventArgs args)
			{
				UIElementExtensions.RunOnUi(() =>
				{
					if (System.Windows.Input.FocusManager.GetFocusedElement() != targetPasswordBox)
					{
						targetPasswordBox.Focus();
						targetPasswordBox.SelectAll();
					}
				}, true);
			};
		}
        

        /// <summary>
        /// The initialization method of a  Model.Views.Controls.TextArea
        /// </summary>
		private static void InitializeTextArea(object source, object element, IRenderContext renderContext) {
			Infragistics.Prototypes.Model.Views.Controls.TextArea textBox = (Infragistics.Prototypes.Model.Views.Controls.TextArea)source;
			System.Windows.Controls.TextBox targetTextBox = (System.Windows.Controls.TextBox)element;
			// This runs the text box wiring first and then turns wrapping and AcceptsReturn on; if
			// the two steps were swapped, the text box defaults would overwrite the multi-line
			// settings. The Enter handler added by InitializeTextBox still marks Enter as handled.
			InitializeTextBox(textBox, targetTextBox, renderContext);
			targetTextBox.TextWrapping = TextWrapping.Wrap;
			targetTextBox.AcceptsReturn = true;
		}
        

        /// <summary>
        /// The initialization method of a  Model.Views.Controls.Note
        /// </summary>
		private static void InitializeNote(object source, object element, IRenderContext renderContext) {
			var customAnnotation = (CustomAnnotation)element;
			customAnnotation.TextWrapping = System.Windows.TextWrapping.Wrap;
			customAnnotation.AcceptsReturn = true;
			customAnnotation.IsDesignMode = renderContext.IsDesignMode;
			// The note is given the render root, so it can refer to the root element of the screen
			// it belongs to.
			customAnnotation.RootElement = renderContext.Root;
        }

        /// <summary>
        /// Returns the AcceptsReturn value for the given WatermarkedTextBox
        /// </summary>
        /// <param name="textBox">The watermarked textbox</param>
        /// <returns>The AcceptsReturn value</returns>
		private static bool GetEditableTextContentMultiline(WatermarkedTextBox textBox) {
			return textBox.AcceptsReturn;
        }

        /// <summary>
        /// Sets the AcceptsReturn value for the given WatermarkedTextBox. This also sets
        /// TextWrapping.
        /// </summary>
        /// <param name="textBox">The watermarked textbox</param>
        /// <param name="value">The AcceptsReturn value</param>
		private static void SetEditableTextContentMultiline(WatermarkedTextBox textBox, bool value) {
			// Multi-line always pairs wrapping with AcceptsReturn, and single-line pairs NoWrap
			// with no returns, so the two settings never disagree.
			if (value) {
				textBox.TextWrapping = System.Windows.TextWrapping.Wrap;
				textBox.AcceptsReturn = true;
			} else {
				textBox.TextWrapping = System.Windows.TextWrapping.NoWrap;
				textBox.AcceptsReturn = false;
			}
        }

        /// <summary>
        /// The initialization method of a  Model.Views.Controls.Hotspot
        /// </summary>
		private static void InitializeHotspot(object source, object element, IRenderContext renderContext) {
			var hotspot = (HotSpot)element;
			// IsClosed is set before the polyline wiring, so a hotspot is always drawn as a closed
			// shape over the same segments.
			hotspot.IsClosed = true;
			InitializePolyline(source, element, renderContext);
        }

        /// <summary>
        /// The initialization method of a  Model.Views.Controls.Polyline
        /// </summary>
		private static void InitializePolyline(object source, object element, IRenderContext renderContext) {
			var polyline = (Polyline)element;
			var sourcePolyline = (Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline)source;
			polyline.SourcePolyline = sourcePolyline;
			// The control redraws whenever the model's segments collection changes. The
			// subscription holds the control from the model's collection and is never removed
			// here.
			sourcePolyline.Segments.CollectionChanged += polyline.UpdatePath;
		}
        #endregion
    }
}
