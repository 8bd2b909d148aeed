/*
 * Code-behind for the viewport panel, which flips between the property view and a viewport chooser
 * and also hosts a custom-size popup and the canvas properties. The flip state fields let the
 * panel skip the animation when it opens straight into properties. They also defer closing on
 * dismiss until a flip finishes. Loaded handlers capture the nested popup, the notice and the
 * properties element so the other handlers can use them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public partial class ViewportProperties : UserControl
    {
        private Popup _viewportSizePopup;
        private ViewDesignerNotice _notice;
        private bool _closePending;
        /// <summary>
        /// Holds the first flip action seen; its configured duration is saved in _duration so that
        /// a zero-length flip can be undone.
        /// </summary>
        private FlipAction _action;
        private Duration _duration;
        private bool _immediate;
        private UIElement _properties;

        public ViewportProperties()
        {
            InitializeComponent();
        }

        private ViewportPropertiesViewModel ViewModel
        {
            get { return (ViewportPropertiesViewModel) DataContext; }
        }

        private void RootPopoupOpened(object sender, EventArgs e)
        {
            // Opening while the properties are hidden and no viewport is being chosen makes the
            // next flip instant.
            _immediate = !IsDisplayingProperties() && !ViewModel.IsChoosingViewport;

            // The notice only shows if it has already loaded; otherwise this opening shows
            // nothing.
            if (!ViewModel.DeviceCanBeUpdated && _notice != null)
            {
                _notice.IsOpen = true;
            }
        }

        private bool IsDisplayingProperties()
        {
            return _properties != null && _properties.Opacity > 0;
        }

        private void RootPopupDismissed(object sender, EventArgs e)
        {
            _immediate = !ViewModel.IsChoosingViewport;

            if (_immediate)
            {
                ContentPanel.Close();

                return;
            }

            // While a viewport is being chosen, the panel is not closed here; OnFlipEnded closes
            // ContentPanel when the next flip ends.
            _closePending = true;
            ViewModel.IsChoosingViewport = false;
        }

        private void OnFlipStarted(object sender, EventArgs e)
        {
            if (_action == null)
            {
                _action = (FlipAction)sender;
                _duration = _action.Duration;
            }

            if (_immediate)
            {
                // A zero duration makes only this flip instant, and clearing the flag lets later
                // flips animate.
                _action.Duration = new Duration(TimeSpan.Zero);
                _immediate = false;
            }
        }

        private void OnFlipEnded(object sender, EventArgs e)
        {
            // Restoring the saved duration after every flip undoes any zero duration set in
            // OnFlipStarted.
            _action.Duration = _duration;
            if (_closePending)
            {
                ContentPanel.Close();
                _closePending = false;
            }
        }

        private void DismissViewportSizePopup(object sender, DismissEventArgs e)
        {
            ViewModel.CustomViewportSizeEditorClosed();
            _viewportSizePopup.IsOpen = false;
        }

        private void DefaultViewportSizesItemMouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            var listBoxItem = (ComboBoxItem)sender;

            SizePreset lastItem = ViewModel.ViewportSizes.FirstOrDefault(v => v.Custom);

            // A hit test at the click point looks for the LookupDevices hyperlink inside the item.
            // A click on it opens the device sizes page and returns without opening the custom
            // size popup.
            var hyperlink = VisualTreeHelper.FindElementsInHostCoordinates(args.GetPosition(null), listBoxItem).OfType<HyperlinkButton>().FirstOrDefault();
            if (hyperlink != null && hyperlink.Name == "LookupDevices")
            {
                HyperlinkLoader.Open(new Uri(SR.DeviceSizesUrl));
                return;
            }

            if (listBoxItem.DataContext == lastItem)
            {
                _viewportSizePopup.IsOpen = true;
            }
        }

        private void DefaultViewportSizesDropDownOpened(object sender, EventArgs e)
        {
            // This is so the substituted list item that is being used to edit the custom size shows the value that is in the model and not the value that user might be editing in the textboxes.
            SizePreset customSize = ViewModel.ViewportSizes.FirstOrDefault(v => v.Custom);
            // FirstOrDefault lets a preset list with no custom entry pass without change.
            if (customSize != null) customSize.DisplaySizeIfCustom = false;
        }

        private void DefaultViewportSizesDropDownClosed(object sender, EventArgs e)
        {
            SizePreset customSize = ViewModel.ViewportSizes.FirstOrDefault(v => v.Custom);
            if (customSize != null) customSize.DisplaySizeIfCustom = true;
        }

        private void TogglePanel(object sender, RoutedEventArgs e)
        {
            this.ContentPanel.IsOpen = !this.ContentPanel.IsOpen;
        }

        private void ViewportSizePopupLoaded(object sender, RoutedEventArgs e)
        {
            _viewportSizePopup = (Popup)sender;
            ContentPanel.SetSelfAsOwner((DismissibleContent)_viewportSizePopup.Child);
        }

        private void ListBoxLoaded(object sender, RoutedEventArgs e)
        {
            ((Selector)sender).SelectedValue = ViewModel.SelectedDevice;
        }

        private void NoticeLoaded(object sender, RoutedEventArgs e)
        {
            _notice = (ViewDesignerNotice)sender;
        }

        /// <summary>
        /// Giving CanvasProperties this panel as its ParentPopup lets it register its own size
        /// popup with the same panel.
        /// </summary>
        private void CanvasPropertiesLoaded(object sender, RoutedEventArgs e)
        {
            ((CanvasProperties) sender).ParentPopup = ContentPanel;
        }

        private void PropertiesLoaded(object sender, RoutedEventArgs e)
        {
            _properties = (UIElement)sender;
        }
    }
}
