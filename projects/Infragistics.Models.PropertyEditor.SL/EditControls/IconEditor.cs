/*
 * Provides an icon-selection control whose template supplies buttons, a chooser popup, category
 * and icon lists, and a drawing area. OnApplyTemplate looks up every part and wires the click
 * handlers. The More button opens the popup, OK and Cancel both close it, and the create and edit
 * buttons reveal the drawing area. Delete clears the image and reports an empty string. The value
 * is handled as a string, and a non-empty value makes the Delete button visible when the template
 * is applied.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class IconEditor : PropertyEditorControl
    {
        /// <summary>
        /// SelectedImage has no default; the only place this class changes it is the delete
        /// handler, which sets it to null.
        /// </summary>
        public static readonly DependencyProperty SelectedImageProperty = DependencyProperty.Register("SelectedImage", typeof(ImageSource), typeof(IconEditor), null);
        private Button _deleteButton;
        private Button _moreButton;
        private Button _okDialog;
        private Button _cancelDialog;
        private Button _createCustom;
        private Button _editSelected;
        private Border _drawingCanvasBorder;
        private Popup _iconChooserPopup;
        private ListBox _categoriesList;
        private ListBox _iconsList;        

        public IconEditor()
        {
            DefaultStyleKey = typeof(IconEditor);
        }

        public ImageSource SelectedImage
        {
            get { return (ImageSource)GetValue(SelectedImageProperty); }
            set { SetValue(SelectedImageProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            // Parts are fetched with `as`, but most are dereferenced right away, so the template
            // must supply every named part.
            _deleteButton = GetTemplateChild("DeleteButton") as Button;
            _moreButton = GetTemplateChild("MoreButton") as Button;
            _moreButton.Click += _moreButton_Click;
            _okDialog = GetTemplateChild("OkDialog") as Button;
            _cancelDialog = GetTemplateChild("CancelDialog") as Button;
            _okDialog.Click += _okDialog_Click;
            _cancelDialog.Click += _cancelDialog_Click;
            _createCustom = GetTemplateChild("CreateCustom") as Button;
            _editSelected = GetTemplateChild("EditSelected") as Button;
            _createCustom.Click += _createCustom_Click;
            _editSelected.Click += _editSelected_Click;

            _iconChooserPopup = GetTemplateChild("IconChooserPopup") as Popup;
            _categoriesList = GetTemplateChild("Categories") as ListBox;
            _iconsList = GetTemplateChild("Icons") as ListBox;
            _drawingCanvasBorder = GetTemplateChild("DrawingCanvasBorder") as Border;

            _deleteButton.Click += _deleteButton_Click;

            // Delete's visibility follows Value only when the template is applied; after the
            // delete handler collapses it, nothing here shows it again.
            if (Value != null && !String.IsNullOrEmpty(Value.ToString()))
            {
                _deleteButton.Visibility = Visibility.Visible;
            }
            _categoriesList.SelectionChanged += _categoriesList_SelectionChanged;           
        }

        public override System.Type GetControlExpectedType()
        {
            return typeof(String);
        }

        /// <summary>
        /// This handler and the create handler both only reveal the drawing-area border.
        /// </summary>
        void _editSelected_Click(object sender, RoutedEventArgs e)
        {
            _drawingCanvasBorder.Visibility = Visibility.Visible;
        }

        void _createCustom_Click(object sender, RoutedEventArgs e)
        {
            _drawingCanvasBorder.Visibility = Visibility.Visible;
        }
 
        void _cancelDialog_Click(object sender, RoutedEventArgs e)
        {
            _iconChooserPopup.IsOpen = false;
        }

        /// <summary>
        /// Like the cancel handler, this only closes the chooser popup; the property value is not
        /// changed here.
        /// </summary>
        void _okDialog_Click(object sender, RoutedEventArgs e)
        {
            var editorVisible = _drawingCanvasBorder.Visibility;
            var selectedIconInList = _iconsList.SelectedItem;
            _iconChooserPopup.IsOpen = false;
        }

        void _categoriesList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        private void _moreButton_Click(object sender, RoutedEventArgs e)
        {
            _iconChooserPopup.IsOpen = true;
        }

        /// <summary>
        /// Clears the image and reports an empty string, which OnApplyTemplate treats as no icon;
        /// the Delete button is then hidden.
        /// </summary>
        void _deleteButton_Click(object sender, RoutedEventArgs e)
        {
            SelectedImage = null;
            InvokePropertyChanged(String.Empty);
            _deleteButton.Visibility = Visibility.Collapsed;
        }
    }
}
