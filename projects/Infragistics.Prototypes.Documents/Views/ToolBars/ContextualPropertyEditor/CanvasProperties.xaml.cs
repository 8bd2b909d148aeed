/*
 * Hosts the canvas-size drop-down and the custom-size popup of a viewport property editor, driven
 * by a ViewportPropertiesViewModel taken from DataContext. When the drop-down opens, the control
 * captures that view model so later close and dismiss events act on the same instance. Choosing
 * the custom preset opens the popup, and dismissing the popup tells the captured view model that
 * the custom editor closed. The popup's content is attached to ParentPopup through SetSelfAsOwner
 * once both the popup has loaded and ParentPopup is set, whichever happens last.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using Infragistics.Prototypes.Controls;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    public partial class CanvasProperties : UserControl
    {
        /// <summary>
        /// Any change to ParentPopup re-runs the ownership wiring, so it also works when the parent
        /// is assigned after the size popup has loaded.
        /// </summary>
        public static readonly DependencyProperty ParentPopupProperty = DependencyProperty.Register("ParentPopup", typeof(DismissiblePopup), typeof(CanvasProperties), new PropertyMetadata(null, ParentPopupChanged));

        /// <summary>
        /// Registered with null metadata, so there is no default value or change callback.
        /// </summary>
        public static readonly DependencyProperty ViewDesignerServicesProperty = DependencyProperty.Register("ViewDesignerServices", typeof(Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices),
            typeof(CanvasProperties),
            null);

        /// <summary>
        /// Set only when the size popup raises Loaded; it stays null until then.
        /// </summary>
        private Popup _canvasSizePopup;
        /// <summary>
        /// The view model captured when the drop-down opened. It is cleared after the dismiss
        /// notification is sent, so CustomCanvasSizeEditorClosed runs at most once per capture.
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

        public Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices ViewDesignerServices
        {
            get { return (Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices)GetValue(ViewDesignerServicesProperty); }
            set { SetValue(ViewDesignerServicesProperty, value); }
        }

        private ViewportPropertiesViewModel ViewModel
        {
            get { return (ViewportPropertiesViewModel)this.DataContext; }
        }

        private static void ParentPopupChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            CanvasProperties properties = (CanvasProperties)sender;
            properties.UpdateParentPopup();
        }

        /// <summary>
        /// Notifies the view model only if one was captured. It still closes the popup when no view
        /// model was captured.
        /// </summary>
        private void DismissCanvasSizePopup(object sender, DismissEventArgs e)
        {
            if (_lastBoundViewModel != null)
            {
                _lastBoundViewModel.CustomCanvasSizeEditorClosed();
                _lastBoundViewModel = null;
            }

            _canvasSizePopup.IsOpen = false;
        }

        private void CanvasSizesDropDownOpened(object sender, EventArgs e)
        {
            // Single throws unless CanvasSizes holds exactly one preset marked Custom.
            _lastBoundViewModel = ViewModel;
            SizePreset custom = ViewModel.CanvasSizes.Single((v) => v.Custom);
            custom.DisplaySizeIfCustom = false;
        }

        private void CanvasSizesDropDownClosed(object sender, EventArgs e)
        {
            // Acts on the captured view model, not on the current DataContext. Nothing happens if
            // the drop-down never opened.
            if (_lastBoundViewModel != null)
            {
                SizePreset custom = _lastBoundViewModel.CanvasSizes.Single((v) => v.Custom);
                custom.DisplaySizeIfCustom = true;                
            }
        }

        private void CanvasSizesItemMouseLeftButtonDown(object sender, EventArgs args)
        {
            ComboBoxItem item = (ComboBoxItem)sender;
            // A click on any item other than the custom preset leaves the popup closed.
            SizePreset custom = ViewModel.CanvasSizes.First((v) => v.Custom);
            if (item.DataContext == custom)
            {
                _canvasSizePopup.IsOpen = true;
            }
        }

        private void CanvasSizePopupLoaded(object sender, RoutedEventArgs e)
        {
            _canvasSizePopup = (Popup)sender;
            UpdateParentPopup();
        }

        /// <summary>
        /// Returns early until the popup has loaded. The cast throws if the popup's Child is not a
        /// DismissibleContent.
        /// </summary>
        private void UpdateParentPopup()
        {
            if (_canvasSizePopup == null)
            {
                return;
            }

            if (this.ParentPopup != null)
            {
                this.ParentPopup.SetSelfAsOwner((DismissibleContent)_canvasSizePopup.Child);
            }
        }

        /// <summary>
        /// Queues a refresh of the size editor each time the popup opens.
        /// </summary>
        private void ConvasSizePopupOpened(object sender, EventArgs e)
        {
            this.CanvasSizePropertyEditor.QueueUpdatePropertyEditor();
        }
    }
}
