/*
 * Runs the viewport property panel, ContentPanel. The panel flips between the properties face and
 * a viewport chooser, and it also hosts the custom viewport-size popup and a CanvasProperties
 * child. Loaded handlers capture the popup, the notice, the properties element and the canvas
 * child, then wire ownership and the data context. Several flags coordinate the flip animation
 * with opening and closing. _immediate makes the next flip run with zero duration. _closePending
 * delays closing the panel until a flip ends. OnFlipEnded restores the flip's original duration.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model.Platforms;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;

    public partial class ViewportProperties : UserControl
    {
        private Popup _viewportSizePopup;
        private ViewDesignerNotice _notice;
        /// <summary>
        /// Set when dismissing while the chooser is showing. OnFlipEnded then closes the panel and
        /// clears the flag.
        /// </summary>
        private bool _closePending;
        /// <summary>
        /// The first FlipAction that starts, kept together with its original Duration so that
        /// duration can be restored after a zero-length flip.
        /// </summary>
        private FlipAction _action;
        private Duration _duration;
        /// <summary>
        /// Consumed by the next OnFlipStarted, which turns that one flip into a zero-length flip.
        /// </summary>
        private bool _immediate;
        private UIElement _properties;
        private CanvasProperties _canvasProperties;
        public ViewportProperties()
        {
            this.InitializeComponent();
        }

        private ViewportPropertiesViewModel ViewModel
        {
            get { return (ViewportPropertiesViewModel)this.DataContext; }
        }

        private void RootPopoupOpened(object sender, EventArgs e)
        {
            this.ViewModel.RefreshDeviceCanBeUpdated();
            // animate if we are opening back to the properties or if we are opening from a hidden state, otherwise skip animation
            _immediate = !IsDisplayingProperties() && !this.ViewModel.IsChoosingViewport;
            // The notice opens only after it has loaded and only when the device cannot be
            // updated.
            if (!this.ViewModel.DeviceCanBeUpdated && _notice != null)
            {
                _notice.IsOpen = true;
            }

            this.ViewModel.ViewDesignerServices.FocusDesignSurface();
        }

        /// <summary>
        /// A properties face that has not loaded, or whose opacity is 0, counts as hidden.
        /// </summary>
        private bool IsDisplayingProperties()
        {
            return _properties != null && _properties.Opacity > 0;
        }

        /// <summary>
        /// If the chooser is not showing, the panel closes at once. Otherwise, clearing
        /// IsChoosingViewport and setting _closePending leaves the close to OnFlipEnded.
        /// </summary>
        private void RootPopupDismissed(object sender, EventArgs e)
        {
            this._immediate = !this.ViewModel.IsChoosingViewport;

            if (this._immediate)
            {
                ContentPanel.Close();
                return;
            }

            _closePending = true;
            this.ViewModel.IsChoosingViewport = false;
        }

        private void OnFlipStarted(object sender, EventArgs e)
        {
            if (_action == null)
            {
                _action = (FlipAction)sender;
                _duration = _action.Duration;
            }

            // Example: when the panel reopens while hidden and not choosing, _immediate is true.
            // This flip gets a duration of 0, and the flag clears, so later flips animate
            // normally.
            if (_immediate)
            {
                _action.Duration = new Duration(new TimeSpan(0));
                _immediate = false;
            }
        }

        private void OnFlipEnded(object sender, EventArgs e)
        {
            // Restores the duration captured at the first flip, undoing any zero-length override.
            _action.Duration = _duration;
            if (_closePending)
            {
                ContentPanel.Close();
                _closePending = false;
            }
        }

        private void DismissViewportSizePopup(object sender, DismissEventArgs e)
        {
            this.ViewModel.CustomViewportSizeEditorClosed();
            _viewportSizePopup.IsOpen = false;
        }

        /// <summary>
        /// Hit-tests at the click point in root coordinates to find out whether the click landed on
        /// a hyperlink inside the item. The LookupDevices link takes priority over selecting the
        /// custom preset.
        /// </summary>
        private void DefaultViewportSizesItemMouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            ComboBoxItem comboBoxItem = (ComboBoxItem)sender;
            SizePreset custom = this.ViewModel.ViewportSizes.FirstOrDefault((v) => v.Custom);


            // search for the item this click occured on
            var hyper = VisualTreeHelper.FindElementsInHostCoordinates(args.GetPosition(null), comboBoxItem)
                                        .OfType<HyperlinkButton>()
                                        .FirstOrDefault();

            // if it is the lookup devices hyperlink launch a browser going to that site
            if (hyper != null && hyper.Name == "LookupDevices")
            {
                HyperlinkLoader.Open(new Uri(Views.SR.DeviceSizesUrl));
            }
            else // we clicked on other item, so show/update the popup
            if (comboBoxItem.DataContext == custom)
            {
                _viewportSizePopup.IsOpen = true;
            }
        }

        /// <summary>
        /// SingleOrDefault allows no custom preset but throws if there is more than one.
        /// </summary>
        private void DefaultViewportSizesDropDownOpened(object sender, EventArgs e)
        {
            SizePreset custom = this.ViewModel.ViewportSizes.SingleOrDefault((v) => v.Custom);
            if (custom != null)
            {
                custom.DisplaySizeIfCustom = false;
            }
        }

        private void DefaultViewportSizesDropDownClosed(object sender, EventArgs e)
        {
            SizePreset custom = this.ViewModel.ViewportSizes.SingleOrDefault((v) => v.Custom);
            if (custom != null)
            {
                custom.DisplaySizeIfCustom = true;
            }
        }

        private void TogglePanel(object sender, RoutedEventArgs e)
        {
            this.ContentPanel.IsOpen = !this.ContentPanel.IsOpen;
        }

        private void ViewportSizePopupLoaded(object sender, RoutedEventArgs e)
        {
            // Attaches the size popup's DismissibleContent to ContentPanel through SetSelfAsOwner.
            // The cast throws for any other Child type.
            _viewportSizePopup = (Popup)sender;
            this.ContentPanel.SetSelfAsOwner((DismissibleContent)_viewportSizePopup.Child);
        }

        private void ListBoxLoaded(object sender, RoutedEventArgs e)
        {
            ((ListBox)sender).SelectedValue = this.ViewModel.SelectedDevice;
        }

        private void NoticeLoaded(object sender, RoutedEventArgs e)
        {
            this._notice = (ViewDesignerNotice)sender;
        }

        /// <summary>
        /// The canvas child receives ContentPanel as its parent popup, along with the same view
        /// model and services.
        /// </summary>
        private void CanvasPropertiesLoaded(object sender, RoutedEventArgs e)
        {
            this._canvasProperties = (CanvasProperties)sender;
            this._canvasProperties.ParentPopup = ContentPanel;
            // Clearing DataContext first makes the next assignment a real change even when the
            // same view model was already set, so its bindings are re-evaluated.
            this._canvasProperties.DataContext = null;
            this._canvasProperties.DataContext = this.ViewModel;
            this._canvasProperties.ViewDesignerServices = this.ViewModel.ViewDesignerServices;
        }

        /// <summary>
        /// Clears the child's services when it unloads, while keeping the reference to the child.
        /// </summary>
        private void CanvasPropertiesUnloaded(object sender, RoutedEventArgs e)
        {
            _canvasProperties = (CanvasProperties)sender;
            _canvasProperties.ViewDesignerServices = null;
        }

        /// <summary>
        /// Kept so that IsDisplayingProperties can check its opacity.
        /// </summary>
        private void PropertiesLoaded(object sender, RoutedEventArgs e)
        {
            _properties = (UIElement)sender;
        }
    }
}
