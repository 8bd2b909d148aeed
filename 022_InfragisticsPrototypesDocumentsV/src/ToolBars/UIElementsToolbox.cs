/*
 * Shows the control packs of the designer's toolbox (essentials, iOS and iOS 7) and a theme
 * selector for the iOS items. Pack radio buttons drive the view handlers, which record an
 * analytics event, set the pack manager's selected pack, load that pack's controls into its
 * container where needed, update the caption and uncheck the style selector header. The base class
 * calls the overrides to pick a pack for a device, play the matching show animation, load the
 * essentials items and read the current theme. Mouse handlers on toolbox items pass selection and
 * dragging to the base class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.ToolBars;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// UI container for Elements and Screen Parts part of Toolbox.
    /// </summary>
    public partial class UIElementsToolbox : ControlToolbox
    {
        #region Construstors

        /// <summary>
        /// Initializes a new instance of the <see cref="UIElementsToolbox"/> class.
        /// </summary>
        /// <remarks>
        /// 	<para>Creation Date: 5/10/2011</para>
        /// </remarks>
        public UIElementsToolbox()
        {
            this.InitializeComponent();

            // The caption starts on the essentials pack, matching the pack that LoadToolboxItems
            // fills.
            this.SelectedPackCaption.Text = SR.IndigoEssentialsPack;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when [initialize].
        /// </summary>
        /// <remarks>
        /// Creation Date: 2011.07.04
        /// </remarks>
        protected override void OnInitialize()
        {
            // The iOS style selector is shown only when the full feature set is on; otherwise it
            // is collapsed and takes no layout space.
            this.StyleSelector.Visibility = Features.IsFull() ? Visibility.Visible : Visibility.Collapsed;
        }

        protected override void UpdateSelectedToolbox(string deviceId)
        {
            // For an iOS device with full features, an unchecked iOS button switches to iOS 7. If
            // iOS is already checked, or its state is null, the current pack is kept. Every other
            // device falls back to essentials.
            if (Devices.IsIOS(deviceId) && Features.IsFull())
            {
                if (this.iOSRadioButton.IsChecked == false)
                {
                    this.iOS7RadioButton.IsChecked = true;
                }
                else
                {
                    return;
                }
            }
            else
            {
                this.essentialsRadioButton.IsChecked = true;
            }

        }

        protected override void ShowSelectedPack()
        {
            // The first checked button wins and starts its storyboard; if none is checked, no
            // animation plays.
            if (this.essentialsRadioButton.IsChecked == true)
            {
                this.ShowEssentialsPack.Begin();
            }
            else if (this.iOSRadioButton.IsChecked == true)
            {
                this.ShowIOSPack.Begin();
            }
            else if (this.iOS7RadioButton.IsChecked == true)
            {
                this.ShowIOS7Pack.Begin();
            }
        }

        protected override void LoadToolboxItems()
        {
            // Only the essentials pack loads here; the iOS packs load when their buttons are
            // chosen.
            this.LoadControls(CommonWidgetContainer, this.DesignerServices.Surface.PackManager.EssentialsControls);
        }

        protected override string CurrentTheme()
        {
            // Returns the Tag of the first checked theme button, checked in the order Black,
            // BlackTranslucent, Blue, or an empty string if none is checked.
            return this.BlackRadioButton.IsChecked == true
                       ? this.BlackRadioButton.Tag.ToString()
                       : this.BlackTranslucentRadioButton.IsChecked == true
                             ? this.BlackTranslucentRadioButton.Tag.ToString()
                             : this.BlueRadioButton.IsChecked == true
                                   ? this.BlueRadioButton.Tag.ToString()
                                   : string.Empty;
        }

        #endregion

        #region Event handling methods

        /// <summary>
        /// Handles left mouse button down action on a toolbox item control
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        /// <remarks>
        /// Creation Date: 2011.07.05
        /// </remarks>
        private void ToolboxItemControlMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.SelectControl((ToolboxItemControl)sender);
        }

        /// <summary>
        /// Handles mouse move over a toolbox item control
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        /// <remarks>
        /// Creation Date: 2011.07.05
        /// </remarks>
        private void ToolboxItemControlMouseMove(object sender, MouseEventArgs e)
        {
            // The cast needs the sender to be a ControlToolboxItemControl, a narrower type than
            // the one the mouse-down handler takes.
            this.MoveControl((ControlToolboxItemControl)sender, e);
        }

        /// <summary>
        /// Handles left mouse button up action on a toolbox item control
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        /// <remarks>
        /// Creation Date: 2011.07.05
        /// </remarks>
        private void ToolboxItemControlMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.ControlMouseUp((ControlToolboxItemControl)sender, e);
        }

        private void LoadiOSControls()
        {
            this.LoadControls(iOSItemsWidgetContainer, this.DesignerServices.Surface.PackManager.IOSControls);
        }

        private void LoadiOS7Controls()
        {
            this.LoadControls(iOS7ItemsWidgetContainer, this.DesignerServices.Surface.PackManager.IOS7Controls);
        }

        private void ViewiOSControls(object sender, RoutedEventArgs e)
        {
            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CViewDesigner,
                                                   AnalyticsTracker.APackSelected,
                                                   SR.iOSPack);

            // The pack manager is updated before loading, so the surface and the toolbox agree on
            // the active pack.
            this.DesignerServices.Surface.PackManager.SelectedPack = ControlPack.IOS;
            this.LoadiOSControls();
            this.SelectedPackCaption.Text = SR.iOSPack;
            // Unchecking the header after a pack change keeps the style selector from staying
            // open.
            this.StyleSelectorHeader.IsChecked = false;
        }

        private void ViewiOS7Controls(object sender, RoutedEventArgs e)
        {
            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CViewDesigner,
                                                   AnalyticsTracker.APackSelected,
            SR.iOS7Pack);

            this.DesignerServices.Surface.PackManager.SelectedPack = ControlPack.IOS7;
            this.LoadiOS7Controls();
            this.SelectedPackCaption.Text = SR.iOS7Pack;
            this.StyleSelectorHeader.IsChecked = false;
        }

        private void ViewIndigoControls(object sender, RoutedEventArgs e)
        {
            // Returns early while the essentials container is still null, so no analytics event is
            // sent and the pack is not changed.
            if (this.CommonWidgetContainer == null)
            {
                return;
            }

            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CViewDesigner,
                                                  AnalyticsTracker.APackSelected,
                                                  SR.IndigoEssentialsPack);

            // No load is needed here because the essentials controls are already filled by
            // LoadToolboxItems.
            this.DesignerServices.Surface.PackManager.SelectedPack = ControlPack.Essentials;
            this.SelectedPackCaption.Text = SR.IndigoEssentialsPack;
            this.StyleSelectorHeader.IsChecked = false;
        }

        private void IOSThemeChanged(object sender, RoutedEventArgs e)
        {
            // Each theme button carries its theme name in Tag, which is passed on as a string.
            var radioButton = (RadioButton)sender;

            // The default theme is set only when designer services exist, but the iOS items are
            // still restyled either way.
            if (this.DesignerServices != null)
            {
                this.DesignerServices.CurrentThemeServices.SetDefaultTheme((string)radioButton.Tag);
            }

            // Only the iOS container is restyled; the iOS 7 items are not touched here.
            this.UpdateToolboxControlsForTheme((string)radioButton.Tag, this.iOSItemsWidgetContainer);
        }

        private void ThemeSelectorContainerMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops the mouse-down in the theme selector from bubbling
            // up to handlers on parent elements.
            e.Handled = true;
        }

        #endregion
    }
}
