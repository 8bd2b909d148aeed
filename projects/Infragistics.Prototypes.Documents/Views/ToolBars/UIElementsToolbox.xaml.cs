/*
 * Toolbox that lists the controls of three packs (essentials, iOS and iOS 8) and switches between
 * them with radio buttons. Each pack's list is shown by its own storyboard. When responsive mode
 * is on and ShowOnlyResponsiveElements is true, the essentials list is filtered to responsive
 * elements. OnInitialize subscribes to the responsive services' change event, and Dispose must
 * unsubscribe it. Theme radio buttons pass their Tag as the theme name, and mouse handlers on
 * toolbox items forward to the base class's select, move and release steps.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class UIElementsToolbox : ControlToolbox
    {
       
        public UIElementsToolbox()
        {
            this.InitializeComponent();
            this.SelectedPackCaption.Text = SR.IndigoEssentialsPack;    
            // The button named for iOS7 is labelled "iOS 8", matching the caption and analytics
            // label that ViewiOS7Controls sets.
            this.iOS7RadioButton.Content = "iOS 8";
            // WPF makes a named resource only when it is first looked up (and then fills the fields of the names in it).
            this.ShowEssentialsPack = (Storyboard)this.Resources["ShowEssentialsPack"];
            this.ShowIOSPack = (Storyboard)this.Resources["ShowIOSPack"];
            this.ShowIOS7Pack = (Storyboard)this.Resources["ShowIOS7Pack"];
        }
        
        /// <summary>
        /// Mirrors ResponsiveServices.IsResponsiveEnabled through UpdateIsResponsiveEnabled, and
        /// defaults to false. It has no change callback, so setting it alone does not reload the
        /// items.
        /// </summary>
        public static readonly DependencyProperty IsResponsiveEnabledProperty =
                DependencyProperty.Register("IsResponsiveEnabled", typeof(bool), typeof(UIElementsToolbox),
                new PropertyMetadata(false));

        public bool IsResponsiveEnabled
        {
            get
            {
                return (bool)this.GetValue(IsResponsiveEnabledProperty);
            }
            set
            {
                this.SetValue(IsResponsiveEnabledProperty, value);
            }
        }
        
        /// <summary>
        /// Defaults to true, so responsive filtering applies as soon as responsive mode turns on.
        /// </summary>
        public static readonly DependencyProperty ShowOnlyResponsiveElementsProperty =
            DependencyProperty.Register("ShowOnlyResponsiveElements", typeof(bool), typeof(UIElementsToolbox),
                new PropertyMetadata(true, new PropertyChangedCallback(ShowOnlyResponsiveElementsChanged)));

        /// <summary>
        /// Any change forces a reload, so the new filter in LoadToolboxItems takes effect at once.
        /// </summary>
        private static void ShowOnlyResponsiveElementsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElementsToolbox toolbox = (UIElementsToolbox)d;
            toolbox.LoadToolboxItems(true);
        }

        public bool ShowOnlyResponsiveElements
        {
            get
            {
                return (bool)this.GetValue(ShowOnlyResponsiveElementsProperty);
            }
            set
            {
                this.SetValue(ShowOnlyResponsiveElementsProperty, value);
            }
        }
        
        /// <summary>
        /// The style selector is shown only with full features. The handler is attached before the
        /// first update, so later changes are also picked up.
        /// </summary>
        protected override void OnInitialize()
        {
            this.StyleSelector.Visibility = Features.IsFull() ? Visibility.Visible : Visibility.Collapsed;
            var responsiveServices = this.DesignerServices.ResponsiveServices;
            responsiveServices.IsResponsiveEnabledChanged += this.OnIsResponsiveEnabledChanged;       
            this.UpdateIsResponsiveEnabled();
        }

        /// <summary>
        /// The handler is detached only on an explicit dispose, and before base.Dispose, while
        /// DesignerServices is still reachable.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                var responsiveServices = this.DesignerServices.ResponsiveServices;
                responsiveServices.IsResponsiveEnabledChanged -= this.OnIsResponsiveEnabledChanged;
            }

            base.Dispose(isDisposing);
        }

        private void OnIsResponsiveEnabledChanged(object sender, EventArgs e)
        {
            this.UpdateIsResponsiveEnabled();
        }

        /// <summary>
        /// When responsive mode is on, the essentials pack is checked, because the responsive
        /// filter in LoadToolboxItems applies only to the essentials list. The list is then
        /// reloaded with force in every case.
        /// </summary>
        private void UpdateIsResponsiveEnabled()
        {
            this.IsResponsiveEnabled = this.DesignerServices.ResponsiveServices.IsResponsiveEnabled;
            if (this.IsResponsiveEnabled)
            {
                this.essentialsRadioButton.IsChecked = true;
            }

            this.LoadToolboxItems(true);
        }

        /// <summary>
        /// An iOS device with full features switches to the iOS 8 pack only if the iOS button is
        /// explicitly unchecked (false, not null). For example, with essentials checked, iOS reads
        /// false, so iOS7 gets checked; if iOS is already checked it stays. Any other device
        /// returns to essentials.
        /// </summary>
        protected override void UpdateSelectedToolbox(string deviceId)
        {
            if (Devices.IsIOS(deviceId) && Features.IsFull())
            {
                if (this.iOSRadioButton.IsChecked != null && !this.iOSRadioButton.IsChecked.Value)
                {
                    this.iOS7RadioButton.IsChecked = true;
                }             
            }
            else
            {
                this.essentialsRadioButton.IsChecked = true;
            }
        }

        /// <summary>
        /// Only the first checked button, tested in the order essentials, iOS, iOS7, starts its
        /// storyboard. If none is checked, nothing runs.
        /// </summary>
        protected override void ShowSelectedPack()
        {
            if (this.essentialsRadioButton.IsChecked != null && (bool)this.essentialsRadioButton.IsChecked)
            {
                this.ShowEssentialsPack.Begin();
            }
            else if (this.iOSRadioButton.IsChecked != null && (bool)this.iOSRadioButton.IsChecked)
            {
                this.ShowIOSPack.Begin();
            }
            else if (this.iOS7RadioButton.IsChecked != null && (bool)this.iOS7RadioButton.IsChecked)
            {
                this.ShowIOS7Pack.Begin();
            }
        }

        private void LoadiOSControls()
        {
            this.LoadControls(this.iOSItemsWidgetContainer, this.DesignerServices.Surface.PackManager.IOSControls);
        }

        private void LoadiOS7Controls()
        {
            this.LoadControls(this.iOS7ItemsWidgetContainer, this.DesignerServices.Surface.PackManager.IOS7Controls);
        }

        /// <summary>
        /// The filter flag is true only when both properties are true. For example, responsive on
        /// with ShowOnlyResponsiveElements false loads the full essentials list.
        /// </summary>
        protected override void LoadToolboxItems(bool forceReload = false)
        {
            this.LoadControls(
                this.CommonWidgetContainer,
                this.DesignerServices.Surface.PackManager.EssentialsControls,
                this.IsResponsiveEnabled && this.ShowOnlyResponsiveElements,
                forceReload);
        }
        
        /// <summary>
        /// Records the choice, sets the selected pack, fills the iOS list, updates the caption, and
        /// unchecks the header to close the style selector.
        /// </summary>
        private void ViewiOSControls(object sender, RoutedEventArgs e)
        {
            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CViewDesigner, AnalyticsTracker.APackSelected, SR.iOSPack);
            this.DesignerServices.Surface.PackManager.SelectedPack = ControlPack.iOS;
            this.LoadiOSControls();
            this.SelectedPackCaption.Text = SR.iOSPack;
            this.StyleSelectorHeader.IsChecked = false;
        }

        private void ViewiOS7Controls(object sender, RoutedEventArgs e)
        {
            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CViewDesigner, AnalyticsTracker.APackSelected, "iOS 8 Pack");
            this.DesignerServices.Surface.PackManager.SelectedPack = ControlPack.iOS7;
            this.LoadiOS7Controls();
            this.SelectedPackCaption.Text = "iOS 8 Pack";
            this.StyleSelectorHeader.IsChecked = false;
        }

        /// <summary>
        /// Returns early while CommonWidgetContainer is still null, so a Checked event raised
        /// before that element is connected does nothing. The essentials list itself is filled by
        /// LoadToolboxItems, not here.
        /// </summary>
        private void ViewIndigoControls(object sender, RoutedEventArgs e)
        {
            if (this.CommonWidgetContainer == null)
            {
                return;
            }

            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CViewDesigner, AnalyticsTracker.APackSelected, SR.IndigoEssentialsPack);
            this.DesignerServices.Surface.PackManager.SelectedPack = ControlPack.Essentials;
            this.SelectedPackCaption.Text = SR.IndigoEssentialsPack;
            this.StyleSelectorHeader.IsChecked = false;
        }

        /// <summary>
        /// Returns the Tag of the first checked theme button, tested in the order Black,
        /// BlackTranslucent, Blue, or an empty string when none is checked.
        /// </summary>
        protected override string CurrentTheme()
        {
            if (this.BlackRadioButton.IsChecked != null && (bool)this.BlackRadioButton.IsChecked)
            {
                return this.BlackRadioButton.Tag.ToString();
            }

            if (this.BlackTranslucentRadioButton.IsChecked != null && (bool)this.BlackTranslucentRadioButton.IsChecked)
            {
                return this.BlackTranslucentRadioButton.Tag.ToString();
            }

            if (this.BlueRadioButton.IsChecked != null && (bool)this.BlueRadioButton.IsChecked)
            {
                return this.BlueRadioButton.Tag.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// When DesignerServices is null, no default theme is stored and only the iOS items are
        /// restyled. The Tag must be a string for the casts.
        /// </summary>
        private void IOSThemeChanged(object sender, RoutedEventArgs e)
        {
            var radioButton = (RadioButton)sender;
            if (this.DesignerServices != null)
            {
                this.DesignerServices.ControlInitializingServices.SetDefaultTheme((string)radioButton.Tag);
            }

            this.UpdateToolboxControlsForTheme((string)radioButton.Tag, this.iOSItemsWidgetContainer);
        }

        /// <summary>
        /// Marks the press as handled so it stops bubbling to the theme selector's parents.
        /// </summary>
        private void ThemeSelectorContainerMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Each press, move and release on an item forwards to the base class in that order to
        /// select and drag the control.
        /// </summary>
        private void ToolboxItemControlMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.SelectControl((ControlToolboxItemControl)sender);
        }

        private void ToolboxItemControlMouseMove(object sender, MouseEventArgs e)
        {
            this.MoveControl((ControlToolboxItemControl)sender, e);
        }

        private void ToolboxItemControlMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.ControlMouseUp((ControlToolboxItemControl)sender, e);
        }
    }
}
