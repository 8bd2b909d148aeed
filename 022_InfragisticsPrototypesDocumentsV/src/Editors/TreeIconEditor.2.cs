using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows.Media;
using Infragistics.Models.PropertyEditor.EditControls.ColorPicker;
using Infragistics.Controls.Editors;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.ToolBars;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class TreeIconEditor : PropertyEditorControl
    {
        /// <summary>
        /// BrowseButtonCaption Dependency Property value.
        /// </summary>
        public static readonly DependencyProperty BrowseButtonCaptionProperty = DependencyProperty.Register("BrowseButtonCaption", typeof (string), typeof (TreeIconEditor), null);

        /// <summary>
        /// BrowseButtonCaptionTooltip Dependency Property value.
        /// </summary>
        public static readonly DependencyProperty BrowseButtonCaptionTooltipProperty = DependencyProperty.Register("BrowseButtonCaptionTooltip", typeof (string), typeof (TreeIconEditor), null);

        /// <summary>
        /// NoIconTooltip Dependency Property value.
        /// </summary>
        public static readonly DependencyProperty NoIconTooltipProperty = DependencyProperty.Register("NoIconTooltip", typeof (string), typeof (TreeIconEditor), null);

        /// <summary>
        /// DefaultIconTooltip Dependency Property value.
        /// </summary>
        public static readonly DependencyProperty DefaultIconTooltipProperty = DependencyProperty.Register("DefaultIconTooltip", typeof (string), typeof (TreeIconEditor), null);

        private ImageFileIconPicker _iconImagePicker;
        private bool _templateApplied;
        private ButtonBase _noIconButton;
        private Button _browseButton;
        private InlineXamColorPicker _colorPicker;
        private CustomIcon _selectedIcon;
        private Tree _currentlyEditingTree;

        public TreeIconEditor()
        {
            DefaultStyleKey = typeof (TreeIconEditor);
        }

		/// <summary>
		/// Gets/sets the BrowseButtonCaption dependency property value.
		/// </summary>
		public string BrowseButtonCaption
		{
			get { return (string)GetValue(BrowseButtonCaptionProperty); }
			set { SetValue(BrowseButtonCaptionProperty, value); }
		}

		/// <summary>
		/// Gets/sets the BrowseButtonCaptionTooltip dependency property value.
		/// </summary>
		public string BrowseButtonCaptionTooltip
		{
			get { return (string)GetValue(BrowseButtonCaptionTooltipProperty); }
			set { SetValue(BrowseButtonCaptionTooltipProperty, value); }
		}

		/// <summary>
		/// Gets/sets the NoIconTooltip dependency property value.
		/// </summary>
		public string NoIconTooltip
		{
			get { return (string)GetValue(NoIconTooltipProperty); }
			set { SetValue(NoIconTooltipProperty, value); }
		}

		/// <summary>
		/// Gets/sets the DefaultIconTooltip dependency property value.
		/// </summary>
		public string DefaultIconTooltip
		{
			get { return (string)GetValue(DefaultIconTooltipProperty); }
			set { SetValue(DefaultIconTooltipProperty, value); }
		}

        protected CustomIcon SelectedIcon
        {
            get { return _selectedIcon; }
        }

        protected ButtonBase NoIconButton
        {
            get { return _noIconButton; }
        }

        protected InlineXamColorPicker ColorPicker
        {
            get { return _colorPicker; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The picker is created once per editor even if the template is applied again, so its
            // ImageSelected handler is attached only once.
            if (!_templateApplied)
            {
                // Since the UI doesn't support image selection from tree nodes yet we're going
                // to hard code our editor to focus only on the toolbox.
                _iconImagePicker = new ImageFileIconPicker();
                _iconImagePicker.ImageSelected += IconImagePickerImageSelected;

                // This will prevent the code below from getting executed more than once.
                // There is not way to automatically detect if this class is currently on the template
                // or being applied from a style in which case we might, or might not, want to attach the
                // edit dialog functionality to it.
                // Without this flag we would end up requesting multiple dialogs for the wrong image type,
                // and our property would be updated multiple times invoking _iconImagePicker.ImageSelected
                // on each propertyChanged invocation.
                _templateApplied = true;
            }

            // Handlers on the previous template parts are removed before the new parts are looked
            // up, so reapplying the template never fires a click twice.
            if (_browseButton != null)
            {
                _browseButton.Click -= BrowseButtonClick;
            }
            // Direct casts mean a template without BrowseButton, Link1 or ColorPicker throws here
            // instead of leaving a null part.
            _browseButton = (Button)GetTemplateChild("BrowseButton");
            _browseButton.Click += BrowseButtonClick;

            if (_noIconButton != null)
            {
                _noIconButton.Click -= NoIconButtonClick;
            }
            _noIconButton = (ButtonBase) GetTemplateChild("Link1");
            _noIconButton.Click += NoIconButtonClick;

            if (_colorPicker != null)
            {
                _colorPicker.SelectedColorChanged -= SelectedColorChanged;
                _colorPicker.DropDownOpened -= DropDownOpened;
                _colorPicker.DropDownClosed -= DropDownClosed;
            }
            _colorPicker = (InlineXamColorPicker) GetTemplateChild("ColorPicker");
            _colorPicker.SelectedColorChanged += SelectedColorChanged;
            _colorPicker.DropDownOpened += DropDownOpened;
            _colorPicker.DropDownClosed += DropDownClosed;

            _selectedIcon = (CustomIcon) GetTemplateChild("SelectedIcon");
            UpdateVisualState();
        }

        public override Type GetControlExpectedType()
        {
            return typeof (TreeItem);
        }

        public override void Activated()
        {
            // Deactivating first releases handlers on the earlier tree, so a second activation
            // does not leave stale subscriptions.
            if (_currentlyEditingTree != null)
            {
                // We got activated twice on the same editor. This can happen when changing IDE options.
                Deactivated();
            }
            // Only the first value source is edited, and it must be a Tree; with several selected
            // trees the rest are ignored.
            _currentlyEditingTree = (Tree) ValueSources.Cast<object>().First();
            _currentlyEditingTree.PropertyChanged += CurrentlyEditingTreePropertyChanged;
            if (_currentlyEditingTree.ItemsIcon != null)
            {
                _currentlyEditingTree.ItemsIcon.PropertyChanged += IconPropertyChanged;
            }
            UpdateVisualState();
        }

        public override void Deactivated()
        {
            // Deactivated assumes a prior Activated; called with no tree being edited, it throws.
            _currentlyEditingTree.PropertyChanged -= CurrentlyEditingTreePropertyChanged;
            if (_currentlyEditingTree.ItemsIcon != null)
            {
                _currentlyEditingTree.ItemsIcon.PropertyChanged -= IconPropertyChanged;
            }
            _currentlyEditingTree = null;
        }

        protected override void ConfigureEditEvents()
        {
        }

        protected virtual void IconImagePickerImageSelected(object sender,
                                                            ImageSelectedEventArgs<Icon> e)
        {
            RaiseBeginEdit();
            // The new icon keeps the current colour; only the catalog id changes.
            var value = (TreeIconEditableProperty.Data)Value;
            InvokePropertyChanged(new TreeIconEditableProperty.Data(e.Image.CatalogId, value.Color));
            RaiseEndEdit();
        }

        protected virtual void NoIconButtonClick(object sender, RoutedEventArgs e)
        {
            RaiseBeginEdit();
            // Clearing the icon sets both catalog id and colour to null in one edit.
            InvokePropertyChanged(new TreeIconEditableProperty.Data(null, null));
            RaiseEndEdit();
        }

        protected virtual void SelectedColorChanged(object sender, SelectedColorChangedEventArgs e)
        {
            // Colour changes are ignored when the tree has no icon, and when the picker is only
            // echoing the colour already stored, such as when UpdateVisualState sets
            // SelectedColor.
            if (_currentlyEditingTree.ItemsIcon != null &&
                e.NewColor != _currentlyEditingTree.ItemsIcon.Color)
            {
                var value = (TreeIconEditableProperty.Data)Value;
                InvokePropertyChanged(new TreeIconEditableProperty.Data(value.CatalogId, e.NewColor));
            }
        }

        protected virtual void UpdateVisualState()
        {
            // Both the edited tree and the template parts are needed; whichever arrives last,
            // Activated or OnApplyTemplate, performs the refresh.
            if (_currentlyEditingTree == null || !_templateApplied)
            {
                return;
            }

            _noIconButton.Content = "No Icons";
            NoIconTooltip = SR.CtxPanelListNoIconsTooltip;

            if (IsIconHidden())
            {
                NoIconButton.Visibility = Visibility.Collapsed;
                ColorPicker.Visibility = Visibility.Collapsed;
                BrowseButtonCaption = "Pick Default";
                BrowseButtonCaptionTooltip = SR.CtxPanelListDefaultIconPickTooltip;
                SelectedIcon.PathData = null;
            }
            else // Icon has been set on the tree.
            {
                NoIconButton.Visibility = Visibility.Visible;
                ColorPicker.Visibility = Visibility.Visible;
                _colorPicker.SelectedColor = _currentlyEditingTree.ItemsIcon.Color;
                BrowseButtonCaption = "Change";
                BrowseButtonCaptionTooltip = SR.CtxPanelListDefaultIconPickTooltip;
                SelectedIcon.CatalogId = _currentlyEditingTree.ItemsIcon.CatalogId;
                // An id that is null, empty or not present in the catalog yields no path.
                var catalog = IconCatalog.GetDictionaryInstance();
                SelectedIcon.PathData = !string.IsNullOrEmpty(SelectedIcon.CatalogId) && catalog.ContainsKey(SelectedIcon.CatalogId) ? catalog[SelectedIcon.CatalogId].Path : null; // Force refresh to manage ValueDoesNotMatch cases correctly.
            }

            // If we don't have any path right now that it's because we're trying to edit an icon that 
            // is not in the catalog, and the best we can do right now is not show any icon.
            if (string.IsNullOrEmpty(_selectedIcon.PathData))
            {
                _selectedIcon.Visibility = Visibility.Collapsed;
                _noIconButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                _selectedIcon.Visibility = Visibility.Visible;
                _noIconButton.Visibility = Visibility.Visible;
            }
        }

        private bool IsIconHidden()
        {
            return _currentlyEditingTree.ItemsIcon == null;
        }

        private void BrowseButtonClick(object sender, RoutedEventArgs e)
        {
            _iconImagePicker.PickImage(_selectedIcon.ToIcon(), null);
        }

        private void DropDownClosed(object sender, EventArgs e)
        {
            RaiseEndEdit();
        }

        /// <summary>
        /// The colour picker's drop-down brackets one edit, so every colour tried while it is open
        /// belongs to a single begin/end pair.
        /// </summary>
        private void DropDownOpened(object sender, EventArgs e)
        {
            RaiseBeginEdit();
        }

        private void CurrentlyEditingTreePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // When the tree's icon object is replaced, the icon handler moves from the old icon to
            // the new one so colour and id changes keep refreshing the view.
            if (e.Property == Tree.ItemsIconProperty)
            {
                if (e.OldValue != null)
                {
                    ((Icon) e.OldValue).PropertyChanged -= IconPropertyChanged;
                }
                if (e.NewValue != null)
                {
                    ((Icon)e.NewValue).PropertyChanged += IconPropertyChanged;
                }
                UpdateVisualState();
                UpdateValue();
            }
        }

        private void UpdateValue()
        {
            // While an edit is in progress Value is left alone so the pending edit is not
            // overwritten; otherwise the value and its rollback baseline both follow the tree.
            if (!InsideEdit)
            {
                if (_currentlyEditingTree.ItemsIcon != null)
                {
                    Value = new TreeIconEditableProperty.Data(_currentlyEditingTree.ItemsIcon.CatalogId, _currentlyEditingTree.ItemsIcon.Color);
                }
                else
                {
                    // A tree without an icon is represented by a default Data value, not by null.
                    Value = new TreeIconEditableProperty.Data();
                }
                UpdateOriginalValue(Value);
            }
        }

        private void IconPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            UpdateVisualState();
            UpdateValue();
        }
    }
}
