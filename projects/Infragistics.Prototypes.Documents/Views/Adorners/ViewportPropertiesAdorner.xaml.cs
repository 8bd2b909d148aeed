/*
 * Places the viewport properties panel relative to the chrome adorner of the current view. The
 * provider passes a shared view model and the chrome adorner provider into each pooled adorner,
 * and the adorner takes that provider's first adorner as its anchor. After creation it listens to
 * the current Viewbox, the view's guides setting, both viewport services, adorner show/hide
 * requests and root container changes. Each position-related event ends in UpdatePosition, which
 * copies the chrome adorner's canvas position and then moves the panel above it. Visibility is set
 * by the show/hide events and by whether the root container is the active layer. OnAdornerDisposed
 * removes the same handlers.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    using DataObject = Infragistics.Models.Data.DataObject;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Controls.Menus;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Adorners;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
    using Infragistics.Designers;
    using Viewbox = Infragistics.Prototypes.Model.Views.Viewbox;

    public partial class ViewportPropertiesAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// Extra gap added above the panel when the device chrome is not shown.
        /// </summary>
        private const double ExtraOffset = 5;

        /// <summary>
        /// Captured at creation so that dispose unsubscribes the same instance, even if the current
        /// view's Viewbox has changed since.
        /// </summary>
        private Viewbox _viewbox;
        private ViewDesignerServices _services;
        private ChromeAdorner _chromeAdorner;


        public ViewportPropertiesAdorner(ViewDesignerServices services, ViewportPropertiesViewModel viewportPropertiesViewModel, ChromeAdornerProvider chromeAdornerProvider)
            : base(services, true)//always must be visible so adorner attached property changed events can take place
        {
            this.InitializeComponent();
            this._services = services;
            this.viewportProperties.DataContext = viewportPropertiesViewModel;
            // Anchor for positioning. UpdatePosition reads its canvas Left and Top and its
            // NoChromeBorderThickness.
            this._chromeAdorner = chromeAdornerProvider.Adorners[0] as ChromeAdorner;
            this.SetZIndex(AdornerIndex.Layer5);
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            // Ignores model and visual. The position depends only on the chrome adorner, the
            // Viewbox and the current device.
            this.UpdatePosition();
        }

        private Viewbox Viewbox
        {
            // Read fresh from the current view on every access, unlike _viewbox.
            get { return this._services.SceneEditorServices.CurrentView.Content.Viewbox; }
        }

        protected override void OnAdornerCreated()
        {
            this._viewbox = this.Viewbox;
            this._viewbox.PropertyChanged += ViewboxPropertyChanged;
            this._services.View.PropertyChanged += this.GuidesPropertyChanged;
            this._services.ViewportServices.ViewportChanged += this.ViewportServicesViewportChanged;
            this._services.PageViewportServices.ViewportChanged += OnPageViewportChanged;
            this._services.AdornerHandlingServices.AdornerShown += this.AdornerHandlingServicesAdornerShown;
            this._services.AdornerHandlingServices.AdornerHid += this.AdornerHandlingServicesAdornerHid;
            this._services.RootContainerChanged += this.RootContainerChanged;

        }

        protected override void OnAdornerDisposed()
        {
            if (this._viewbox != null)
            {
                this._viewbox.PropertyChanged -= this.ViewboxPropertyChanged;
                this._viewbox = null;
            }

            this._services.View.PropertyChanged -= this.GuidesPropertyChanged;
            this._services.ViewportServices.ViewportChanged -= this.ViewportServicesViewportChanged;
            this._services.PageViewportServices.ViewportChanged -= this.OnPageViewportChanged;
            this._services.AdornerHandlingServices.AdornerShown -= this.AdornerHandlingServicesAdornerShown;
            this._services.AdornerHandlingServices.AdornerHid -= this.AdornerHandlingServicesAdornerHid;
            this._services.RootContainerChanged -= this.RootContainerChanged;
        }

        private void RootContainerChanged(object sender, EventArgs e)
        {
            // Visible only while the root container is the active layer. Any other root collapses
            // the panel.
            this.Visibility = this._services.GetRootContainer() == this._services.LayerManager.ActiveLayer
                                 ? Visibility.Visible
                                 : Visibility.Collapsed;
        }

        private void AdornerHandlingServicesAdornerShown(object sender, AdornerToHideEventArgs e)
        {
            // Only requests aimed at this kind of adorner change its visibility.
            if (e.IsViewportPropertiesAdorner())
            {
                this.Visibility = Visibility.Visible;
            }
        }

        private void AdornerHandlingServicesAdornerHid(object sender, AdornerToHideEventArgs e)
        {
            if (e.IsViewportPropertiesAdorner())
            {
                this.Visibility = Visibility.Collapsed;
            }
        }

        private void ViewboxPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            this.UpdatePosition();
        }

        private void OnPageViewportChanged(object sender, EventArgs e)
        {
            this.UpdatePosition();
        }

        private void GuidesPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Only the show-guides property moves the panel. Other view property changes are
            // ignored.
            if (e.Property == Design.ShowGuidesExtensionProperty)
            {
                this.UpdatePosition();
            }
        }

        private void ViewportServicesViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            this.UpdatePosition();
        }

        /// <summary>
        /// This method updates the position of the adorner based on current viewport offset
        /// </summary>
        private void UpdatePosition()
        {

            // Starts at the chrome adorner's canvas position. The inner panel is then offset from
            // this origin.
            Canvas.SetLeft(this, Canvas.GetLeft(this._chromeAdorner));
            Canvas.SetTop(this, Canvas.GetTop(this._chromeAdorner));

            // A design-time opacity above zero is treated as the device chrome being shown.
            var opacityStoryboard = Design.GetDesignTimeOpacity(Viewbox);
            var chromePresent = opacityStoryboard > 0;

            //VIEWPORT PROPERTIES OFFSETS
            if (chromePresent)
            {
                // Negative values push the panel left of the origin. With chrome it moves by the
                // device's left offset; without chrome it moves by the no-chrome border thickness.
                Canvas.SetLeft(this.viewportProperties, -this._services.View.CurrentDevice.ChromePropertiesOffsetLeft);
            }
            else
            {
                Canvas.SetLeft(this.viewportProperties, -this._chromeAdorner.NoChromeBorderThickness);
            }

            // When the Viewbox sits less than 20 units from the top, a margin from
            // RulersAndGuidesAdorner is reserved. Otherwise no margin is reserved.
            var notificationsOffset = Viewbox.Offset.Y < 20 ? RulersAndGuidesAdorner.GetChromePropertiesMargin(_services) : 0;

            if (chromePresent)
            {
                // With chrome, the panel sits its own Height above the origin plus the larger of
                // the device's top offset and that margin. For example, Height 30, top offset 10
                // and margin 24 give Top -54.
                Canvas.SetTop(
                  this.viewportProperties,
                  -(this.viewportProperties.Height + Math.Max(this._services.View.CurrentDevice.ChromePropertiesOffsetTop, notificationsOffset)));
            }
            else
            {
                // Without chrome, the gaps add together. For example, Height 30 and margin 24 give
                // -(30 + 5 + 24) = -59.
                Canvas.SetTop(this.viewportProperties, -this.viewportProperties.Height - ExtraOffset - notificationsOffset);
            }
        }
    }

    /// <summary>
    /// Builds ViewportPropertiesAdorner instances for the pool, giving each one the same view model
    /// and chrome adorner provider.
    /// </summary>
    [UsesItemPolicy(typeof(Documents.Views.Adorners.Policies.ChromeAdornerPolicy))]
    public class ViewportPropertiesAdornerProvider : ReusableAdornerProvider<ViewportPropertiesAdorner>
    {
        private readonly ViewportPropertiesViewModel _viewportProperties;
        private readonly ChromeAdornerProvider _chromeAdornerProvider;

        public ViewportPropertiesAdornerProvider(ViewDesignerServices services, ViewportPropertiesViewModel viewportProperties, ChromeAdornerProvider chromeAdornerProvider)
            : base(services)
        {
            this._viewportProperties = viewportProperties;
            this._chromeAdornerProvider = chromeAdornerProvider;
        }

        /// <summary>
        /// Creates a new item adorner.
        /// </summary>
        protected override ViewportPropertiesAdorner CreatePooledAdorner()
        {
            // The cast matches the ViewDesignerServices type the constructor requires.
            return new ViewportPropertiesAdorner((ViewDesignerServices)this.Services, this._viewportProperties, this._chromeAdornerProvider);
        }
    }
}
