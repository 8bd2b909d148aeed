/*
 * Shows the single highest-priority invite from BlankScreenInviteServices, centered over the
 * current view's viewbox on the adorner layer. The template's "Invites" ItemsControl is refilled
 * when the template is applied, when the adorner is created, and whenever the service raises
 * ActiveInvitesChanged. PositionAdorner recomputes the canvas position and zoom scale on
 * configure, load, size change, viewport change and relative-property updates. OnAdornerCreated
 * subscribes to service events and OnAdornerDisposed removes the same handlers, while the hide and
 * show events from AdornerHandlingServices toggle Visibility.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    /// <summary>
    /// Adorner for feature discovery
    /// </summary>
    public class BlankScreenInvitationAdorner : BaseControlAdorner
    {
        private readonly BlankScreenInviteServices _blankScreenServices;
        /// <summary>
        /// Stays null until OnApplyTemplate finds an ItemsControl named "Invites"; while null,
        /// UpdateActiveInvites does nothing.
        /// </summary>
        private ItemsControl _itemsControl;

        /// <summary>
        /// Initializes a new instance of the BlankScreenInvitationAdorner class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="blankScreenServices">The blank screen invite services.</param>
        public BlankScreenInvitationAdorner(BlankScreenInvitationAdornerProvider provider, BlankScreenInviteServices blankScreenServices)
            : base(provider, false)
        {
            // Style lookup uses this type's default style, which must supply the "Invites"
            // template part.
            this.DefaultStyleKey = typeof(BlankScreenInvitationAdorner);
            this._blankScreenServices = blankScreenServices;
            // Centering subtracts half of ActualWidth and ActualHeight, so a change in the
            // adorner's own size must move it.
            this.SizeChanged += OnSizeChanged;

            //Move adorner on top of the loading screen
            this.SetZIndex(AdornerIndex.Layer_5_Temporary);
        }

        private ViewDesignerServices ViewServices
        {
            // Throws InvalidCastException if Services is not a ViewDesignerServices.
            get { return (ViewDesignerServices)this.Services; }
        }

        private Infragistics.Prototypes.Model.Views.Viewbox Viewbox
        {
            get
            {
                return this.ViewServices.SceneEditorServices.CurrentView.Content.Viewbox;
            }
        }

        /// <summary>
        /// Called when the template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The "as" cast gives null if the part is missing or is not an ItemsControl.
            this._itemsControl = this.GetTemplateChild("Invites") as ItemsControl;
            // An update made in OnAdornerCreated before the template existed was skipped, so the
            // list is filled again here.
            UpdateActiveInvites();
        }

        /// <summary>
        /// Called when the adorner is configured for the adorned model and visual.
        /// </summary>
        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);
            this.PositionAdorner();
        }

        /// <summary>
        /// Called when the adorner should update it's position
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="visual">The visual.</param>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            this.PositionAdorner();
        }

        #region Event Handlers

        protected override void OnAdornerCreated()
        {
            this.ViewServices.PageViewportServices.ViewportChanged += this.OnViewportChanged;
            Services.AdornerHandlingServices.AdornerHid += this.AdornerHandlingServicesOnAdornerHid;
            Services.AdornerHandlingServices.AdornerShown += this.AdornerHandlingServicesOnAdornerShown;

            this._blankScreenServices.ActiveInvitesChanged += OnActiveInvitesChanged;

            UpdateActiveInvites();
        }

        protected override void OnAdornerLoaded()
        {
            base.OnAdornerLoaded();
            this.Visibility = Visibility.Visible;
            this.PositionAdorner();
        }

        protected override void OnAdornerDisposed()
        {
            // Removes exactly the handlers added in OnAdornerCreated, so the services stop calling
            // into a disposed adorner.
            this.ViewServices.PageViewportServices.ViewportChanged -= this.OnViewportChanged;
            Services.AdornerHandlingServices.AdornerHid -= this.AdornerHandlingServicesOnAdornerHid;
            Services.AdornerHandlingServices.AdornerShown -= this.AdornerHandlingServicesOnAdornerShown;

            this._blankScreenServices.ActiveInvitesChanged -= OnActiveInvitesChanged;
        }

        private void OnViewportChanged(object sender, EventArgs e)
        {
            this.PositionAdorner();
        }

        private void OnActiveInvitesChanged(object sender, EventArgs e)
        {
            UpdateActiveInvites();
        }

        private void UpdateActiveInvites()
        {
            // Only one invite is shown: with priorities 10 and 5, the 10 wins. Because
            // OrderByDescending is stable, ties keep ActiveInvites order, and an empty source
            // yields an empty list that clears the control.
            if (this._itemsControl != null)
                _itemsControl.ItemsSource = this._blankScreenServices.ActiveInvites.OrderByDescending(t => t.Priority).Take(1).ToList();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.PositionAdorner();
        }

        private void PositionAdorner()
        {
            // Without a viewbox there is no center to aim at, so the last position stays.
            if (this.Viewbox == null)
            {
                return;
            }

            // Integer arithmetic: Offset.X 100 and Width 801 give x = 100 + 400 = 500.
            int x = this.Viewbox.Offset.X + this.Viewbox.ActualSize.Width / 2;
            int y = this.Viewbox.Offset.Y + this.Viewbox.ActualSize.Height / 2;

            // Subtracting half the adorner size makes its center, not its corner, land on the
            // viewbox center before conversion into adorner-layer coordinates.
            var point = this.Services.LayerServices.ModelViewToAdornerLayerTransformation.Transform(new Point(x - this.ActualWidth / 2, y - this.ActualHeight / 2));

            Canvas.SetLeft(this, point.X);
            Canvas.SetTop(this, point.Y);

            // Scale follows the viewport zoom divided by 100, so a Zoom of 200 draws the adorner
            // at twice its size.
            this.RenderTransform = new ScaleTransform
            {
                ScaleX = this.Services.ViewportServices.Zoom / 100,
                ScaleY = this.Services.ViewportServices.Zoom / 100
            };
        }

        /// <summary>
        /// Called when the Adorner should be shown.
        /// </summary>
        /// <param name="sender">Message sender</param>
        /// <param name="adornerToHideEventArgs">Event args</param>
        private void AdornerHandlingServicesOnAdornerShown(object sender, AdornerToHideEventArgs adornerToHideEventArgs)
        {
            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Called when the Adorner should be hidden.
        /// </summary>
        /// <param name="sender">Message sender</param>
        /// <param name="adornerToHideEventArgs">Event args</param>
        private void AdornerHandlingServicesOnAdornerHid(object sender, AdornerToHideEventArgs adornerToHideEventArgs)
        {
            // The event arguments are ignored, so every hide request collapses this adorner.
            this.Visibility = Visibility.Collapsed;
        }

        #endregion
    }
}
