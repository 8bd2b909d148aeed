/*
 * Edits one tree item's icon in the property panel, reusing the TreeIconEditor template. Activated
 * takes the first value source as the item and subscribes to changes on it and on its Icon. It
 * then walks up the parent controls to find the owning Tree, whose ItemsIcon is previewed when the
 * item has no icon of its own. User actions build a TreeItemIconEditableProperty.Data and pass it
 * to InvokePropertyChanged. Model changes come back through UpdateVisualState and UpdateValue,
 * which refresh the layout and the editor's value.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Controls.Editors;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class TreeItemIconEditor : TreeIconEditor
    {
        /// <summary>
        /// Set once OnApplyTemplate has run; UpdateVisualState returns early until then because it
        /// touches template parts.
        /// </summary>
        private bool _templateApplied;
        private ButtonBase _defaultButton;
        /// <summary>
        /// Set by Activated and cleared by Deactivated; handlers on it and on its Icon must be
        /// removed before it is replaced.
        /// </summary>
        private TreeItem _currentlyEditingItem;
        /// <summary>
        /// Nearest Tree ancestor of the item; while it is null, UpdateVisualState does nothing.
        /// </summary>
        private Tree _currentlyEditingTree;

        public TreeItemIconEditor()
        {
            // Uses the base editor's style key, so the base template, including its "Link2" part,
            // is applied to this control.
            this.DefaultStyleKey = typeof(TreeIconEditor);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _templateApplied = true;

            // Unhooks the previous part first, so a second template application does not leave the
            // handler on a stale button or attach it twice.
            if (_defaultButton != null)
            {
                _defaultButton.Click -= this.DefaultButtonClick;
            }
            // The template must supply a ButtonBase named "Link2", because the next line
            // dereferences the result of this cast.
            _defaultButton = this.GetTemplateChild("Link2") as ButtonBase;
            _defaultButton.Click += this.DefaultButtonClick;

            // The template can arrive after Activated, so the layout is refreshed here as well.
            this.UpdateVisualState();
        }

        public override Type GetControlExpectedType()
        {
            return typeof(TreeItem);
        }

        #region Event Handlers

        public override void Activated()
        {
            // Activating again without a Deactivated call first releases the handlers on the
            // previous item.
            if (_currentlyEditingItem != null)
            {
                Deactivated();
            }
            // Only the first value source is edited; First throws if there are none.
            _currentlyEditingItem = (TreeItem)this.ValueSources.ToList().First();
            _currentlyEditingItem.PropertyChanged += this.CurrentlyEditingItemPropertyChanged;

            if (_currentlyEditingItem.Icon != null)
            {
                // The Icon gets its own subscription so that changes inside it, such as a new
                // color, also refresh the editor.
                _currentlyEditingItem.Icon.PropertyChanged += this.ItemIconPropertyChanged;
            }

            _currentlyEditingTree = null;
            Infragistics.Prototypes.Model.Views.Control curr = _currentlyEditingItem;
            // Example: for an item nested under another item inside a Tree, curr becomes the
            // parent item (not a Tree), then the Tree, and the loop stops. If the top is reached
            // without finding a Tree, curr becomes null and the field stays null.
            while (curr != null && _currentlyEditingTree == null)
            {
                curr = curr.ParentControl;
                _currentlyEditingTree = curr as Tree;
            }
            this.UpdateVisualState();
        }

        public override void Deactivated()
        {
            // Requires a prior Activated call, since _currentlyEditingItem is dereferenced here.
            _currentlyEditingItem.PropertyChanged -= this.CurrentlyEditingItemPropertyChanged;

            if (_currentlyEditingItem.Icon != null)
            {
                // Matches the subscription in Activated. CurrentlyEditingItemPropertyChanged moves
                // the handler when the Icon is replaced, so the current Icon is the subscribed
                // one.
                _currentlyEditingItem.Icon.PropertyChanged -= ItemIconPropertyChanged;
            }
            _currentlyEditingItem = null;
        }

        /// <summary>
        /// Empty override: this editor wires its handlers in OnApplyTemplate and Activated instead.
        /// </summary>
        protected override void ConfigureEditEvents()
        {
        }

        protected override void IconImagePickerImageSelected(object sender, ImageSelectedEventArgs<Icon> e)
        {
            this.RaiseBeginEdit();

            // Value is cast to Data. The current color is kept, so picking an image changes only
            // the catalog id and makes the icon visible.
            var currentData = (TreeItemIconEditableProperty.Data)this.Value;

            this.InvokePropertyChanged(new TreeItemIconEditableProperty.Data
            {
                CatalogId = e.Image.CatalogId,
                IsVisible = true,
                Color = currentData.Color
            });

            this.RaiseEndEdit();
        }

        protected override void NoIconButtonClick(object sender, RoutedEventArgs e)
        {
           RaiseBeginEdit();

            // Keeps the catalog id and color and only clears IsVisible, so SetValue turns ShowIcon
            // off while leaving the item's Icon in place.
            var currentData = (TreeItemIconEditableProperty.Data)this.Value;

            InvokePropertyChanged(new TreeItemIconEditableProperty.Data
            {
                CatalogId = currentData.CatalogId,
                IsVisible = false,
                Color = currentData.Color
            });

            RaiseEndEdit();
        }

        protected override void SelectedColorChanged(object sender, SelectedColorChangedEventArgs e)
        {
            // Color picks are ignored while the item has no Icon of its own; in that state the
            // color picker is collapsed.
            if (_currentlyEditingItem.Icon != null)
            {
                // Skips equal colors, for example when UpdateVisualState sets SelectedColor from
                // the icon, so an unchanged value is not pushed back.
                if (e.NewColor != _currentlyEditingItem.Icon.Color)
                {
                    var currentData = (TreeItemIconEditableProperty.Data)this.Value;
                    InvokePropertyChanged(new TreeItemIconEditableProperty.Data
                    {
                        CatalogId = currentData.CatalogId,
                        IsVisible = currentData.IsVisible,
                        Color = e.NewColor,
                    });
                }
            }
        }


        #endregion

        #region Methods

        protected override void UpdateVisualState()
        {
            if (_currentlyEditingTree == null || _currentlyEditingItem == null || _templateApplied == false)
            {
                return;
            }

            this.NoIconButton.Content = "No Icon";
            this.NoIconTooltip = SR.CtxPanelListNoIconTooltip;
            this.DefaultIconTooltip = SR.CtxPanelListUseDefaultIconTooltip;

            // Three states in priority order: hidden (ShowIcon false) wins even when an Icon
            // exists; then default (no Icon of its own) previews the tree's ItemsIcon; otherwise
            // the item's Icon is shown with its color.
            if (this.IsIconHidden())
            {
                this.NoIconButton.Visibility = Visibility.Collapsed;
                _defaultButton.Visibility = Visibility.Visible;
                _defaultButton.Content = "Use Default Icon";
                this.ColorPicker.Visibility = Visibility.Collapsed;

                this.BrowseButtonCaption = "Pick Icon";
                this.BrowseButtonCaptionTooltip = SR.CtxPanelListPickIconTooltip;

                // A null path makes the final block collapse the preview and the No Icon button.
                this.SelectedIcon.PathData = null;
            }
            else if (IsUsingDefaultValue())
            {
                this.NoIconButton.Visibility = Visibility.Visible;
                _defaultButton.Visibility = Visibility.Collapsed;
                this.ColorPicker.Visibility = Visibility.Collapsed;

                this.BrowseButtonCaption = "Change";
                this.BrowseButtonCaptionTooltip = SR.CtxPanelListPickIconTooltip;

                // A catalog id that is null, empty or absent from the IconCatalog dictionary gives
                // null PathData, so nothing is previewed.
                this.SelectedIcon.CatalogId = _currentlyEditingTree.ItemsIcon != null ? _currentlyEditingTree.ItemsIcon.CatalogId : null;
                this.SelectedIcon.PathData = string.IsNullOrEmpty(SelectedIcon.CatalogId) || !IconCatalog.GetDictionaryInstance().ContainsKey(this.SelectedIcon.CatalogId) ? null : IconCatalog.GetDictionaryInstance()[this.SelectedIcon.CatalogId].Path;
            }
            else
            {
                this.NoIconButton.Visibility = Visibility.Visible;
                _defaultButton.Visibility = Visibility.Visible;
                _defaultButton.Content = "Default";
                this.ColorPicker.Visibility = Visibility.Visible;

                this.ColorPicker.SelectedColor = _currentlyEditingItem.Icon.Color;

                this.BrowseButtonCaption = "Change";
                this.BrowseButtonCaptionTooltip = SR.CtxPanelListPickIconTooltip;

                this.SelectedIcon.CatalogId = _currentlyEditingItem.Icon.CatalogId;
                this.SelectedIcon.PathData = string.IsNullOrEmpty(SelectedIcon.CatalogId) || !IconCatalog.GetDictionaryInstance().ContainsKey(this.SelectedIcon.CatalogId) ? null : IconCatalog.GetDictionaryInstance()[this.SelectedIcon.CatalogId].Path;
            }

            // Runs after every branch and overrides the No Icon visibility set above: with no
            // path, both the preview and the No Icon button are collapsed.
            if (string.IsNullOrEmpty(this.SelectedIcon.PathData))
            {
                this.SelectedIcon.Visibility = Visibility.Collapsed;
                this.NoIconButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.SelectedIcon.Visibility = Visibility.Visible;
                this.NoIconButton.Visibility = Visibility.Visible;
            }
        }

        private bool IsIconHidden()
        {
            return !_currentlyEditingItem.ShowIcon;
        }

        private bool IsUsingDefaultValue()
        {
            return _currentlyEditingItem.Icon == null;
        }

        #endregion

        #region Private Event Handlers

        private void DefaultButtonClick(object sender, RoutedEventArgs e)
        {
            // Sends Data with a null CatalogId and color and IsVisible true; SetValue then removes
            // the item's Icon and turns ShowIcon on, so the tree's ItemsIcon is previewed.
            this.RaiseBeginEdit();

            var icon = new TreeItemIconEditableProperty.Data();
            icon.CatalogId = null;
            icon.IsVisible = true;
            icon.Color = null;

            this.InvokePropertyChanged(icon);
            this.RaiseEndEdit();
        }

        private void CurrentlyEditingItemPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == TreeItem.ShowIconProperty)
            {
                this.UpdateVisualState();
                this.UpdateValue();
            }
            else if (e.Property == TreeItem.IconProperty)
            {
                // Moves the icon handler from the replaced Icon to the new one, keeping it in step
                // with the unhook in Deactivated.
                if (e.OldValue != null)
                {
                    ((Infragistics.Models.Data.DataObject)(Icon)e.OldValue).PropertyChanged -= this.ItemIconPropertyChanged;
                }

                if (e.NewValue != null)
                {
                    ((Infragistics.Models.Data.DataObject)(Icon)e.NewValue).PropertyChanged += this.ItemIconPropertyChanged;
                }

                this.UpdateVisualState();
                this.UpdateValue();
            }
        }

        /// <summary>
        /// Builds the same shape as TreeItemIconEditableProperty.GetValue. It is skipped while
        /// InsideEdit is true so that an edit in progress is not overwritten. UpdateOriginalValue
        /// then records the new value as the baseline.
        /// </summary>
        private void UpdateValue()
        {
            if (this.InsideEdit == false)
            {
                if (_currentlyEditingItem.Icon != null)
                {
                    this.Value = new TreeItemIconEditableProperty.Data()
                    {
                        Color = _currentlyEditingItem.Icon.Color,
                        CatalogId = _currentlyEditingItem.Icon.CatalogId,
                        IsVisible = _currentlyEditingItem.ShowIcon
                    };
                }
                else
                {
                    this.Value = new TreeItemIconEditableProperty.Data()
                    {
                        IsVisible = _currentlyEditingItem.ShowIcon,
                    };
                }
                
                this.UpdateOriginalValue(this.Value);
            }
        }
            
        private void ItemIconPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Any property change on the Icon refreshes both the layout and the value.
            this.UpdateVisualState();
            this.UpdateValue();
        }

        #endregion
    }
}
