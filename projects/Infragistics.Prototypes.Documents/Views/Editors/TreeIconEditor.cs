using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.EditControls.ColorPicker;
using Infragistics.Prototypes.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Controls.Editors;
using System.Windows.Media;
using Button = System.Windows.Controls.Button;


namespace Infragistics.Prototypes.Documents.Views.Editors {
	/// <summary>
	/// Editor for the icons for a <see cref="Tree"/>.
	/// </summary>
	public partial class TreeIconEditor : PropertyEditorControl {
		/// <summary>
		/// The <see cref="DependencyProperty"/> for the <see cref="BrowseButtonCaption"/> property.
		/// </summary>
		public static readonly DependencyProperty BrowseButtonCaptionProperty = DependencyProperty.Register("BrowseButtonCaption", typeof(string), typeof(TreeIconEditor), null);

		/// <summary>
		/// The <see cref="DependencyProperty"/> for the <see cref="BrowseButtonCaptionTooltip"/> property.
		/// </summary>
		public static readonly DependencyProperty BrowseButtonCaptionTooltipProperty = DependencyProperty.Register("BrowseButtonCaptionTooltip", typeof(string), typeof(TreeIconEditor), null);

		/// <summary>
		/// The <see cref="DependencyProperty"/> for the <see cref="NoIconTooltip"/> property.
		/// </summary>
		public static readonly DependencyProperty NoIconTooltipProperty = DependencyProperty.Register("NoIconTooltip", typeof(string), typeof(TreeIconEditor), null);

		/// <summary>
		/// The <see cref="DependencyProperty"/> for the <see cref="DefaultIconTooltip"/> property.
		/// </summary>
		public static readonly DependencyProperty DefaultIconTooltipProperty = DependencyProperty.Register("DefaultIconTooltip", typeof(string), typeof(TreeIconEditor), null);

		private ImageFileIconPicker _iconImagePicker;

		private bool _templateApplied;

		private ButtonBase _noIconButton;

		private Button _browseButton;

		private InlineXamColorPicker _colorPicker;

		private CustomIcon _selectedIcon;

		private Tree _currentlyEditingTree;


		/// <summary>
		/// Initializes a <see cref="TreeIconEditor"/>
		/// </summary>
		public TreeIconEditor() {
			this.DefaultStyleKey = typeof(TreeIconEditor);
		}


		/// <summary>
		/// Gets/sets the caption of the browse button.
		/// </summary>
		public string BrowseButtonCaption {
			get { return (string)this.GetValue(BrowseButtonCaptionProperty); }
			set { this.SetValue(BrowseButtonCaptionProperty, value); }
		}


		/// <summary>
		/// Gets/sets the tooltip of the browse button caption.
		/// </summary>
		public string BrowseButtonCaptionTooltip {
			get { return (string)this.GetValue(BrowseButtonCaptionTooltipProperty); }
			set { this.SetValue(BrowseButtonCaptionTooltipProperty, value); }
		}


		/// <summary>
		/// Gets/sets the tooltip for the no icon button.
		/// </summary>
		public string NoIconTooltip {
			get { return (string)this.GetValue(NoIconTooltipProperty); }
			set { this.SetValue(NoIconTooltipProperty, value); }
		}


		/// <summary>
		/// Gets/sets the tooltip for the default icon button.
		/// </summary>
		public string DefaultIconTooltip {
			get { return (string)this.GetValue(DefaultIconTooltipProperty); }
			set { this.SetValue(DefaultIconTooltipProperty, value); }
		}


		/// <summary>
		/// Gets the control for displaying the selected icon.
		/// </summary>
		protected CustomIcon SelectedIcon {
			get { return _selectedIcon; }
		}


		/// <summary>
		/// Gets the control for the no icon button.
		/// </summary>
		protected ButtonBase NoIconButton {
			get { return _noIconButton; }
		}


		/// <summary>
		/// Gets the control for the color picker.
		/// </summary>
		protected InlineXamColorPicker ColorPicker {
			get { return _colorPicker; }
		}


		/// <summary>
		/// Overridden to apply the template.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// The picker is created and hooked only on the first template application. A
			// re-applied template therefore never adds a second ImageSelected handler.
			if ( !_templateApplied ) {
				// Hook up to the icon picker
				_iconImagePicker = new ImageFileIconPicker();
				_iconImagePicker.ImageSelected += this.IconImagePickerImageSelected;

				_templateApplied = true;
			}


			// Hook up to the browse button's click event
			if ( _browseButton != null ) {
				// Unhook from the previous template's button before fetching the new one, so an
				// old part no longer raises clicks into this editor.
				_browseButton.Click -= BrowseButtonClick;
			}
			// The template must provide a part named "BrowseButton". If it is missing, the cast
			// yields null and the subscription below throws.
			_browseButton = (Button)this.GetTemplateChild("BrowseButton");
			_browseButton.Click += BrowseButtonClick;


			// Hook up to the no icon button's click event
			if ( _noIconButton != null ) {
				_noIconButton.Click -= NoIconButtonClick;
			}
			// The template part named "Link1" serves as the no icon button and must exist.
			_noIconButton = (ButtonBase)this.GetTemplateChild("Link1");
			_noIconButton.Click += NoIconButtonClick;


			// Hook up to the color picker
			if ( _colorPicker != null ) {
				// All three colour picker handlers are moved together from the old part to the new
				// one.
				_colorPicker.SelectedColorChanged -= SelectedColorChanged;
				_colorPicker.DropDownOpened -= this.DropDownOpened;
				_colorPicker.DropDownClosed -= this.DropDownClosed;
			}
			_colorPicker = (InlineXamColorPicker)this.GetTemplateChild("ColorPicker");
			_colorPicker.SelectedColorChanged += SelectedColorChanged;
			_colorPicker.DropDownOpened += this.DropDownOpened;
			_colorPicker.DropDownClosed += this.DropDownClosed;


			// Get the selected icon
			_selectedIcon = (CustomIcon)this.GetTemplateChild("SelectedIcon");


			// Now that we have the template loaded, update the editor
			this.UpdateVisualState();
		}


		/// <summary>
		/// Always prepare the values for multi edit, since we want to leverage <see cref="EqualValues"/> method
		/// </summary>
		/// <param name="newValue">The new value</param>
		/// <param name="acc">The current editor value</param>
		/// <returns>Returns <b><i>true</i></b> if the editor should be updated; otherwise it returns <b><i>false</i></b></returns>
		public override bool PrepareValuesForMultipleEdit(object newValue, ref object acc) {
			// A null on either side means the values cannot be merged, so the editor is not
			// updated.
			if(newValue == null || acc == null) return false;
			if(EqualValues(newValue, acc)) return true;

			TreeIconEditableProperty.Data newData = (TreeIconEditableProperty.Data)newValue;
			TreeIconEditableProperty.Data oldData = (TreeIconEditableProperty.Data)acc;
			// When the values differ, the incoming data wins only if it names a catalog id. For
			// example, if acc holds id "A" and newValue has an empty id, acc stays "A".
			acc = !string.IsNullOrEmpty(newData.CatalogId) ? newData : oldData;
			return true;
		}


		/// <summary>
		/// Gets the type expected by the editor.
		/// </summary>
		/// <returns>Type expected by the editor.</returns>
		public override Type GetControlExpectedType() {
			return typeof(TreeIconEditableProperty.Data);
		}


		/// <summary>
		/// Overridden to hook up to the value.
		/// </summary>
		public override void Activated() {
			// First, unhook any existing watchers.
			if ( _currentlyEditingTree != null ) {
				// Deactivated dereferences the current tree, so it is only called when one is set.
				// This removes the previous tree's handlers before new ones are added.
				this.Deactivated();
			}

			// Get the new value
			_currentlyEditingTree = (Tree)this.ValueSources.First();

			// Watch it for changes
			_currentlyEditingTree.PropertyChanged += CurrentlyEditingTreePropertyChanged;
			// ItemsIcon is null while the tree shows no icons, so only subscribe when it exists.
			if ( _currentlyEditingTree.ItemsIcon != null ) {
				_currentlyEditingTree.ItemsIcon.PropertyChanged += IconPropertyChanged;
			}

			// Get the visualizations up to date
			this.UpdateVisualState();
		}

		/// <summary>
		/// Overridden to unhook from everything.
		/// </summary>
		public override void Deactivated() {
			// Stop watching for changes
			_currentlyEditingTree.PropertyChanged -= CurrentlyEditingTreePropertyChanged;
			// CurrentlyEditingTreePropertyChanged moves the icon subscription whenever ItemsIcon
			// changes, so the icon unhooked here is the one that was hooked.
			if ( _currentlyEditingTree.ItemsIcon != null ) {
				_currentlyEditingTree.ItemsIcon.PropertyChanged -= IconPropertyChanged;
			}

			// Clear the value
			_currentlyEditingTree = null;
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
		protected virtual void IconImagePickerImageSelected(object sender, ImageSelectedEventArgs<Icon> e) {
			base.RaiseBeginEdit();
			TreeIconEditableProperty.Data oldValue = (TreeIconEditableProperty.Data)this.Value;
			// The new catalog id keeps the current colour, so choosing another icon does not reset
			// it.
			this.InvokePropertyChanged(new TreeIconEditableProperty.Data(e.Image.CatalogId, oldValue.Color));
			base.RaiseEndEdit();
		}


		/// <summary>
		/// Fired when the user clicks the no icon button.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		protected virtual void NoIconButtonClick(object sender, RoutedEventArgs e) {
			base.RaiseBeginEdit();
			this.InvokePropertyChanged(new TreeIconEditableProperty.Data(null, null));
			base.RaiseEndEdit();
		}


		/// <summary>
		/// Fired when the user selects a color from the color picker.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		protected virtual void SelectedColorChanged(object sender, SelectedColorChangedEventArgs e) {
			// Colour changes are ignored while the tree has no items icon; the picker is collapsed
			// in that state anyway.
			if ( _currentlyEditingTree.ItemsIcon != null ) {
				// UpdateVisualState copies the model colour into the picker. Comparing against the
				// model colour keeps that refresh from being sent back as an edit, while clearing
				// the colour always is.
				if ( !e.NewColor.HasValue || e.NewColor != _currentlyEditingTree.ItemsIcon.Color.ToNative() ) {
					TreeIconEditableProperty.Data oldValue = (TreeIconEditableProperty.Data)this.Value;
					this.InvokePropertyChanged(new TreeIconEditableProperty.Data(oldValue.CatalogId, e.NewColor));
				}
			}
		}


		/// <summary>
		/// Updates the visuals of the editor.
		/// </summary>
		protected virtual void UpdateVisualState() {
			// This runs from both OnApplyTemplate and Activated, and only the later of the two
			// finds both the parts and the tree present.
			if ( _currentlyEditingTree == null || !_templateApplied ) {
				return;
			}

			this.NoIconButton.Content = "No Icons";

			this.NoIconTooltip = SR.CtxPanelListNoIconsTooltip;

			// Hidden means the tree has no ItemsIcon, so there is nothing to recolour and the
			// browse button offers picking a default.
			if ( this.IsIconHidden() ) {
				this.NoIconButton.Visibility = System.Windows.Visibility.Collapsed;
				this.ColorPicker.Visibility = System.Windows.Visibility.Collapsed;
				this.BrowseButtonCaption = "Pick Default";
				this.BrowseButtonCaptionTooltip = SR.CtxPanelListDefaultIconPickTooltip;
				this.SelectedIcon.PathData = null;

			} else {
				this.NoIconButton.Visibility = System.Windows.Visibility.Visible;
				this.ColorPicker.Visibility = System.Windows.Visibility.Visible;
				this.ColorPicker.SelectedColor  = _currentlyEditingTree.ItemsIcon.Color.ToNative();
				this.BrowseButtonCaption = "Change";
				this.BrowseButtonCaptionTooltip = SR.CtxPanelListDefaultIconPickTooltip;

				this.SelectedIcon.CatalogId = _currentlyEditingTree.ItemsIcon.CatalogId;
				// An empty or null catalog id, or one not in the catalog, gives no path data.
				this.SelectedIcon.PathData = !String.IsNullOrEmpty(this.SelectedIcon.CatalogId) && IconCatalog.GetDictionaryInstance().ContainsKey(this.SelectedIcon.CatalogId) ? IconCatalog.GetDictionaryInstance()[this.SelectedIcon.CatalogId].Path : null;
			}

			// This final pass overrides the no icon button's visibility from the branches above:
			// with no path there is nothing to remove, so both the icon and the button collapse.
			if ( String.IsNullOrEmpty(_selectedIcon.PathData ) ) {
				this.SelectedIcon.Visibility = System.Windows.Visibility.Collapsed;
				this.NoIconButton.Visibility = System.Windows.Visibility.Collapsed;

			} else {
				this.SelectedIcon.Visibility = System.Windows.Visibility.Visible;
				this.NoIconButton.Visibility = System.Windows.Visibility.Visible;
			}
		}


		private bool IsIconHidden() {
			return _currentlyEditingTree.ItemsIcon == null;
		}


		private void BrowseButtonClick(object sender, RoutedEventArgs e) {
			// The picker opens with the currently shown icon as its starting point.
			_iconImagePicker.PickImage(this.SelectedIcon.ToIcon(), null);
		}

		/// <summary>
		/// Opening and closing the drop-down bracket one edit, so colour changes made while it is
		/// open belong to that edit.
		/// </summary>
		private void DropDownClosed(object sender, EventArgs e) {
			base.RaiseEndEdit();
		}

		private void DropDownOpened(object sender, EventArgs e) {
			base.RaiseBeginEdit();
		}


		private void CurrentlyEditingTreePropertyChanged(object sender, DataPropertyChangedEventArgs e) {
			// Only a replaced ItemsIcon matters here. The icon subscription follows it so that
			// Deactivated later unhooks the right instance.
			if ( e.Property == Tree.ItemsIconProperty ) {
				// Unhook from the old icon first
				if ( e.OldValue != null ) {
					((Icon)e.OldValue).PropertyChanged -= this.IconPropertyChanged;
				}

				// Hook up the new icon
				if ( e.NewValue != null ) {
					((Icon)e.NewValue).PropertyChanged += this.IconPropertyChanged;
				}


				// Update the view
				this.UpdateVisualState();
				this.UpdateValue();
			}
		}


		private void UpdateValue() {
			// While InsideEdit is set, the value is left as the editor sent it. Otherwise it is
			// rebuilt from the model and recorded as the original value.
			if ( !base.InsideEdit ) {
				if ( _currentlyEditingTree.ItemsIcon != null ) {
					base.Value = new TreeIconEditableProperty.Data(_currentlyEditingTree.ItemsIcon.CatalogId, _currentlyEditingTree.ItemsIcon.Color.ToNative());
				} else {
					// With no items icon the value falls back to the type's default.
					base.Value = default(TreeIconEditableProperty.Data);
				}

				base.UpdateOriginalValue(this.Value);
			}
		}


		/// <summary>
		/// Changes inside the icon refresh the visuals and rebuild the editor value from the model.
		/// </summary>
		private void IconPropertyChanged(object sender, DataPropertyChangedEventArgs e) {
			this.UpdateVisualState();
			this.UpdateValue();
		}
	}
}
