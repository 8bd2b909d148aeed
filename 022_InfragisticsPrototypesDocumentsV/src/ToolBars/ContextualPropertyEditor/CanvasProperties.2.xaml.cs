/*
 * Code-behind for the canvas size editor, a drop-down of size presets whose custom entry opens a
 * nested popup for typing a size. The view model in use when the drop-down opens is remembered.
 * Closing the drop-down and dismissing the popup then act on that view model even if DataContext
 * changes in between. UpdateParentPopup registers the nested popup's content with ParentPopup. It
 * runs both when the popup loads and when ParentPopup changes, so the link is made whichever
 * happens last.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public partial class CanvasProperties : UserControl
    {
        private Popup _canvasSizePopup;
        /// <summary>
        /// Set when the drop-down opens; cleared only after the custom-size editor is dismissed and
        /// the view model has been told it closed.
        /// </summary>
        private ViewportPropertiesViewModel _lastBoundViewModel;

        public CanvasProperties()
        {
            this.InitializeComponent();
        }

        public DismissiblePopup ParentPopup
        {
            get { return (DismissiblePopup)GetValue(ParentPopupProperty); }
            set { SetValue(ParentPopupProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ParentPopup.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ParentPopupProperty =
            DependencyProperty.Register("ParentPopup", typeof(DismissiblePopup), typeof(CanvasProperties), new PropertyMetadata(null, ParentPopupChanged));

        private ViewportPropertiesViewModel ViewModel
        {
            get { return (ViewportPropertiesViewModel)DataContext; }
        }

        private static void ParentPopupChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            ((CanvasProperties)sender).UpdateParentPopup();
        }

        private void DismissCanvasSizePopup(object sender, DismissEventArgs e)
        {
            if (_lastBoundViewModel != null)
            {
                // The view model is notified at most once per capture, because the field is
                // cleared right after.
                _lastBoundViewModel.CustomCanvasSizeEditorClosed();
                _lastBoundViewModel = null;
            }

            _canvasSizePopup.IsOpen = false;
        }

        private void CanvasSizesDropDownOpened(object sender, EventArgs e)
        {
            _lastBoundViewModel = this.ViewModel;

            // This is so the substituted list item that is being used to edit the custom size shows the value that is in the model and not the value that user might be editing in the textboxes.
            SizePreset customSize = ViewModel.CanvasSizes.Single(v => v.Custom);
            // Single requires exactly one custom preset in CanvasSizes and throws if there is none
            // or more than one.
            customSize.DisplaySizeIfCustom = false;
        }

        private void CanvasSizesDropDownClosed(object sender, EventArgs e)
        {
            if (_lastBoundViewModel != null)
            {
                SizePreset customSize = _lastBoundViewModel.CanvasSizes.Single(v => v.Custom);
                customSize.DisplaySizeIfCustom = true;
            }
        }

        private void CanvasSizesItemMouseLeftButtonDown(object sender, EventArgs args)
        {
            var listBoxItem = (ComboBoxItem)sender;

            SizePreset lastItem = ViewModel.CanvasSizes.First(v => v.Custom);

            // Only the custom preset, matched by reference against the item's DataContext, opens
            // the size popup.
            if (listBoxItem.DataContext == lastItem)
            {
                _canvasSizePopup.IsOpen = true;
            }
        }

        private void CanvasSizePopupLoaded(object sender, RoutedEventArgs e)
        {
            _canvasSizePopup = (Popup)sender;
            UpdateParentPopup();
        }

        private void UpdateParentPopup()
        {
            if (_canvasSizePopup == null)
            {
                // Before the nested popup has loaded there is nothing to register;
                // CanvasSizePopupLoaded calls this again later.
                return;
            }

            if (ParentPopup != null)
            {
                ParentPopup.SetSelfAsOwner((DismissibleContent)_canvasSizePopup.Child);
            }
        }
    }
}
