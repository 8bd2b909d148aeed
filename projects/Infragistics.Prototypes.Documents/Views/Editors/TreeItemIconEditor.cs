using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Linq;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Controls.Editors;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls;
using Infragistics.Models.Data;
using TreeItemIconEditableProperty = Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor.TreeItemIconEditableProperty;


namespace Infragistics.Prototypes.Documents.Views.Editors {
	/// <summary>
	/// Editor for the icons for a <see cref="TreeItem"/>.
	/// </summary>
	public partial class TreeItemIconEditor : TreeIconEditor {
		/// <summary>
		/// The base class's flag is private, so this separate flag gates the override of
		/// UpdateVisualState.
		/// </summary>
		private bool _templateApplied;

		private ButtonBase _defaultButton;

		// Watch the tree item, and its icon for changes
		private TreeItem _currentlyEditingItem;

		/// <summary>
		/// This is the nearest Tree ancestor of the item, used to show its default icon. It is
		/// separate from the base class's private field.
		/// </summary>
		private Tree _currentlyEditingTree;


		/// <summary>
		/// Initializes a <see cref="TreeItemIconEditor"/>
		/// </summary>
		public TreeItemIconEditor() {
			// This shares TreeIconEditor's style and template, so that template must also contain
			// the "Link2" part.
			this.DefaultStyleKey = typeof(TreeIconEditor);
		}


		/// <summary>
		/// Overridden to apply the template.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// base.OnApplyTemplate already called this class's UpdateVisualState. On the first
			// application this flag was still false, so it returned before _defaultButton was
			// fetched below.
			_templateApplied = true;

			// Hook up to the default button's click event
			if ( _defaultButton != null ) {
				_defaultButton.Click -= DefaultButtonClick;
			}
			_defaultButton = (ButtonBase)this.GetTemplateChild("Link2");
			_defaultButton.Click += DefaultButtonClick;

			// Now that we have the template loaded, update the editor
			this.UpdateVisualState();
		}


		/// <summary>
		/// Gets the type expected by the editor.
		/// </summary>
		/// <returns>Type expected by the editor.</returns>
		public override Type GetControlExpectedType() {
			return typeof(TreeItemIconEditableProperty.Data);
		}



		/// <summary>
		/// Overridden to hook up to the value.
		/// </summary>
		public override void Activated() {
			// First, unhook any existing watchers.
			if ( _currentlyEditingItem != null ) {
				// Deactivated dereferences the current item, so it is only called when one is set.
				this.Deactivated();
			}

			// Get the new value
			_currentlyEditingItem = (TreeItem)this.ValueSources.First();

			// Watch it for changes
			_currentlyEditingItem.PropertyChanged += CurrentlyEditingItemPropertyChanged;
			if ( _currentlyEditingItem.Icon != null ) {
				_currentlyEditingItem.Icon.PropertyChanged += ItemIconPropertyChanged;
			}
			
			// Reset before the search so a previous item's tree is not kept when this item has no
			// Tree ancestor.
			_currentlyEditingTree = null;

			Infragistics.Prototypes.Model.Views.Control parent = _currentlyEditingItem;
			// The loop moves to the parent before testing, so the search starts above the item and
			// stops at the first Tree or at the root. If no Tree is found, UpdateVisualState does
			// nothing.
			while ( parent != null && _currentlyEditingTree == null ) {
				parent = parent.ParentControl;
				_currentlyEditingTree = parent as Tree;
			}

			// Get the visualizations up to date
			this.UpdateVisualState();
		}

		/// <summary>
		/// Overridden to unhook from everything.
		/// </summary>
		public override void Deactivated() {
			// Stop watching for changes
			_currentlyEditingItem.PropertyChanged -= CurrentlyEditingItemPropertyChanged;
			if ( _currentlyEditingItem.Icon != null ) {
				_currentlyEditingItem.Icon.PropertyChanged -= ItemIconPropertyChanged;
			}

			// Clear the value
			_currentlyEditingItem = null;
		}


		/// <summary>
		/// Configure edit events.
		/// </summary>
		/// <remarks>
		/// Internal implementation do nothing.
		/// </remarks>
		protected override void ConfigureEditEvents() {
			// Do nothing.
		}



		/// <summary>
		/// Fired by the image picker when the user selects an image.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		protected override void IconImagePickerImageSelected(object sender, ImageSelectedEventArgs<Icon> e) {
			base.RaiseBeginEdit();
			TreeItemIconEditableProperty.Data oldValue = (TreeItemIconEditableProperty.Data)this.Value;
			// Picking an icon also makes it visible again and keeps the current colour.
			this.InvokePropertyChanged(new TreeItemIconEditableProperty.Data {
				CatalogId = e.Image.CatalogId,
				IsVisible = true,
				Color = oldValue.Color

			});
			base.RaiseEndEdit();
		}


		/// <summary>
		/// Fired when the user clicks the no icon button.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		protected override void NoIconButtonClick(object sender, RoutedEventArgs e) {
			base.RaiseBeginEdit();
			TreeItemIconEditableProperty.Data oldValue = (TreeItemIconEditableProperty.Data)this.Value;
			// Hiding keeps the catalog id and colour, so showing the icon again restores them.
			this.InvokePropertyChanged(
				new TreeItemIconEditableProperty.Data { 
					CatalogId = oldValue.CatalogId, 
					IsVisible = false, 
					Color = oldValue.Color 
				});
			base.RaiseEndEdit();
		}


		/// <summary>
		/// Fired when the user selects a color from the color picker.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		protected override void SelectedColorChanged(object sender, SelectedColorChangedEventArgs e) {
			// Colour changes are ignored while the item has no icon of its own; the picker is
			// collapsed then.
			if ( _currentlyEditingItem.Icon != null ) {
				if ( !e.NewColor.HasValue || e.NewColor != _currentlyEditingItem.Icon.Color.ToNative() ) {
					TreeItemIconEditableProperty.Data oldValue = (TreeItemIconEditableProperty.Data)this.Value;
					this.InvokePropertyChanged(new TreeItemIconEditableProperty.Data {
                        CatalogId = oldValue.CatalogId,
                        Color = e.NewColor,
						IsVisible = oldValue.IsVisible
					});
				}
			}
		}


		/// <summary>
		/// Updates the visuals of the editor.
		/// </summary>
		protected override void UpdateVisualState() {
			// Unlike the base class, this also needs a Tree ancestor.
			if ( _currentlyEditingTree == null || _currentlyEditingItem == null || !_templateApplied ) {
				return;
			}

			// The text of the no icon link, and button are the same.
			this.NoIconButton.Content = "No Icon";


			// Set the tooltips			
			this.NoIconTooltip = SR.CtxPanelListNoIconTooltip;
			this.DefaultIconTooltip = SR.CtxPanelListUseDefaultIconTooltip;


			// Hidden is checked first, so a hidden item offers "Use Default Icon" even if it has
			// its own icon.
			if ( this.IsIconHidden() ) {
				this.NoIconButton.Visibility = System.Windows.Visibility.Collapsed;
				this._defaultButton.Visibility = System.Windows.Visibility.Visible;
				this._defaultButton.Content = "Use Default Icon";

				this.ColorPicker.Visibility = System.Windows.Visibility.Collapsed;
				this.BrowseButtonCaption = "Pick Icon";
				this.BrowseButtonCaptionTooltip = SR.CtxPanelListPickIconTooltip;
				
				this.SelectedIcon.PathData = null;

			} else if ( this.IsUsingDefaultValue() ) {
				this.NoIconButton.Visibility = System.Windows.Visibility.Visible;
				this._defaultButton.Visibility = System.Windows.Visibility.Collapsed;
				this.ColorPicker.Visibility = System.Windows.Visibility.Collapsed;
				this.BrowseButtonCaption = "Change";
				this.BrowseButtonCaptionTooltip = SR.CtxPanelListPickIconTooltip;

				// Without its own icon, the item shows the tree's ItemsIcon, or nothing if the
				// tree has none.
				this.SelectedIcon.CatalogId = (_currentlyEditingTree.ItemsIcon != null) ? _currentlyEditingTree.ItemsIcon.CatalogId : null;
				this.SelectedIcon.PathData = !String.IsNullOrEmpty(this.SelectedIcon.CatalogId) && IconCatalog.GetDictionaryInstance().ContainsKey(this.SelectedIcon.CatalogId) ? IconCatalog.GetDictionaryInstance()[this.SelectedIcon.CatalogId].Path : null;

			} else {
				this.NoIconButton.Visibility = System.Windows.Visibility.Visible;
				this._defaultButton.Visibility = System.Windows.Visibility.Visible;
				this._defaultButton.Content = "Default";
				this.ColorPicker.Visibility = System.Windows.Visibility.Visible;
				this.ColorPicker.SelectedColor = _currentlyEditingItem.Icon.Color.ToNative();
				this.BrowseButtonCaption = "Change";
				this.BrowseButtonCaptionTooltip = SR.CtxPanelListPickIconTooltip;

				this.SelectedIcon.CatalogId = _currentlyEditingItem.Icon.CatalogId;
				this.SelectedIcon.PathData = !String.IsNullOrEmpty(this.SelectedIcon.CatalogId) && IconCatalog.GetDictionaryInstance().ContainsKey(this.SelectedIcon.CatalogId) ? IconCatalog.GetDictionaryInstance()[this.SelectedIcon.CatalogId].Path : null;
			}

			// This final pass overrides the no icon button's visibility from the branches above.
			if ( String.IsNullOrEmpty(this.SelectedIcon.PathData) ) {
				this.SelectedIcon.Visibility = System.Windows.Visibility.Collapsed;
				this.NoIconButton.Visibility = System.Windows.Visibility.Collapsed;
			} else {
				this.SelectedIcon.Visibility = System.Windows.Visibility.Visible;
				this.NoIconButton.Visibility = System.Windows.Visibility.Visible;
			}
		}


		private bool IsIconHidden() {
			// Hidden is decided by ShowIcon, not by whether an icon is set.
			return !_currentlyEditingItem.ShowIcon;
		}


		private bool IsUsingDefaultValue() {
			// A null Icon means the tree's ItemsIcon is shown instead.
			return _currentlyEditingItem.Icon == null;
		}


		private void DefaultButtonClick(object sender, RoutedEventArgs e) {
			base.RaiseBeginEdit();
			// Null catalog id and colour with IsVisible true return the item to the tree's default
			// icon.
			this.InvokePropertyChanged(new TreeItemIconEditableProperty.Data {
				CatalogId = null,
				IsVisible = true,
                Color = null
			});
			base.RaiseEndEdit();
		}


		private void CurrentlyEditingItemPropertyChanged(object sender, DataPropertyChangedEventArgs e) {
			// Toggling ShowIcon changes both the visuals and the IsVisible part of the value.
			if ( e.Property == TreeItem.ShowIconProperty ) {
				this.UpdateVisualState();
				this.UpdateValue();


			} else if ( e.Property == TreeItem.IconProperty ) {
				// Unhook from the old icon first
				if ( e.OldValue != null ) {
					((Icon)e.OldValue).PropertyChanged -= this.ItemIconPropertyChanged;
				}

				// Hook up the new icon
				if ( e.NewValue != null ) {
					((Icon)e.NewValue).PropertyChanged += this.ItemIconPropertyChanged;
				}


				// Update the view
				this.UpdateVisualState();
				this.UpdateValue();
			}
		}


		private void UpdateValue() {
			if ( !base.InsideEdit ) {

				// Add the icon to the common item
				if ( _currentlyEditingItem.Icon != null ) {
					base.Value = new TreeItemIconEditableProperty.Data {
						Color = _currentlyEditingItem.Icon.Color.ToNative(),
                        CatalogId = _currentlyEditingItem.Icon.CatalogId,
						IsVisible = _currentlyEditingItem.ShowIcon
					};
				} else {
					// Without an own icon, only IsVisible is set; CatalogId and Color keep their
					// defaults.
					base.Value = new TreeItemIconEditableProperty.Data { 
						IsVisible = _currentlyEditingItem.ShowIcon 
					};
				}

				base.UpdateOriginalValue(this.Value);
			}
		}


		/// <summary>
		/// Unlike the base class, changes inside the item's icon also rebuild the editor value.
		/// </summary>
		private void ItemIconPropertyChanged(object sender, DataPropertyChangedEventArgs e) {
			this.UpdateVisualState();
			this.UpdateValue();
		}
	}
}
