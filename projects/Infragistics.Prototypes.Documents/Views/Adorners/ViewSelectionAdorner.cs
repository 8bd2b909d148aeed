/*
 * Supplies pooled selection adorners for views. Each adorner switches between the default
 * selection template and a stretched template, depending on whether
 * BootstrapContainer.StretchedInsideColumn reports the adorned Control as stretched. The provider
 * gives one OffsetAdornerPolicy to every adorner it creates, so all of them read and change the
 * same current Item. That item is set while the mouse moves over a stretched adorner's Left part,
 * and it is cleared when the mouse leaves that part or an interactive operation ends. Configure
 * and UpdateRelativeProperties both go through UpdateStyle, which runs its own forced layout
 * update when it swaps the style.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    using DataObject = Infragistics.Models.Data.DataObject;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Adorners;
    using Infragistics.Prototypes.Documents.Policies;
    using Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
    using System;
    using System.Windows;
    using System.Windows.Input;
    using Infragistics.Designers;

    /// <summary>
    /// Builds ViewSelectionAdorner instances for the base pool and hands each one the same injected
    /// offset policy.
    /// </summary>
    [UsesItemPolicy(typeof(ExplicitSelectionPolicy))]
    public class ViewSelectionAdornerProvider : SelectionAdornerProvider
    {
        /// <summary>
        /// One instance is shared by every adorner this provider creates.
        /// </summary>
        private readonly OffsetAdornerPolicy _offsetPolicy;

        public ViewSelectionAdornerProvider(DesignerServices services, OffsetAdornerPolicy offsetPolicy)
            : base(services)
        {
            this._offsetPolicy = offsetPolicy;
        }

        protected override SelectionAdorner CreatePooledAdorner()
        {
            return new ViewSelectionAdorner(this, this._offsetPolicy);
        }
    }

    public class ViewSelectionAdorner : SelectionAdorner
    {
        private readonly OffsetAdornerPolicy _offsetPolicy;
        /// <summary>
        /// Set when UpdateRelativeProperties finds the visual hidden. The next base update is then
        /// forced and the flag cleared, so layout is fully recomputed once the visual shows again.
        /// </summary>
        private bool _wasCollapsed;

        public ViewSelectionAdorner(IReusableAdornerProvider adornerProvider, OffsetAdornerPolicy offsetPolicy)
            : base(adornerProvider)
        {
            this._offsetPolicy = offsetPolicy;
            // Keeps the base SelectionAdorner template as the default. The stretched look comes
            // only through Style in UpdateStyle.
            this.DefaultStyleKey = typeof(SelectionAdorner);
        }

        public override void OnApplyTemplate()
        {
            // The template can be applied again, because UpdateStyle calls ApplyTemplate after
            // changing Style. Handlers are removed from the current Left part first so they aren't
            // attached twice. The null check covers the first application.
            if (this.Left != null)
            {
                this.Left.MouseLeave -= LeftMouseLeave;
                this.Left.MouseMove -= LeftMouseMove;
            }

            base.OnApplyTemplate();
            // Relies on base.OnApplyTemplate leaving Left set, since it is used here without a
            // check.
            this.Left.MouseMove += LeftMouseMove;
            this.Left.MouseLeave += LeftMouseLeave;
        }

        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);
            // Picks the template for the newly adorned model. If the mode is unchanged, no layout
            // update happens here.
            this.UpdateStyle(this.UsesStretchedMode());
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            if (!visual.IsVisible())//when visible is false, render size will be 0 and we'll recieve a size changed event
            {
                this._wasCollapsed = true;
                this.LayoutRoot.Visibility = Visibility.Collapsed;

                return;

            }

            // UpdateStyle already runs a forced base update when it swaps styles, so the plain
            // update runs only when the style stays as it is.
            if (!this.UpdateStyle(this.UsesStretchedMode()))
            {
                this.UpdateBaseRelativeProperties();
            }
        }

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();
            // Any interactive operation that ends clears the policy's item. The handler is removed
            // in OnAdornerDisposed.
            this.Services.InteractiveOperationsServices.OperationEnded += this.InteractiveOperationsServicesOperationEnded;
        }

        protected override void OnAdornerDisposed()
        {
            this.Services.InteractiveOperationsServices.OperationEnded -= this.InteractiveOperationsServicesOperationEnded;
            base.OnAdornerDisposed();

        }

        private void UpdateBaseRelativeProperties(bool forced = false)
        {
            // Forced when asked, or when the visual was collapsed since the last update. For
            // example, after a hidden pass sets _wasCollapsed, the next call passes true even with
            // forced false.
            base.UpdateRelativeProperties(forced || this._wasCollapsed);
            this._wasCollapsed = false;
        }
        
        private bool UsesStretchedMode()
        {
            // Only Control models can be stretched. Any other model, or null, yields false.
            var control = this.AdornedModel as Control;
            return control != null && BootstrapContainer.StretchedInsideColumn(control);
        }

        private bool UpdateStyle(bool stretched)
        {
            // A non-null Style marks stretched mode, so the style is swapped only when the mode
            // differs. Returns true only after such a swap.
            if (stretched != (this.Style != null))
            {
                this.Style = stretched ? Application.Current.Resources["StretchedElementSelectionAdornerStyle"] as Style : null;
                // Applies the new template at once, which rewires the Left handlers through
                // OnApplyTemplate before the forced update.
                this.ApplyTemplate();

                this.UpdateBaseRelativeProperties(true);
                return true;
            }

            return false;
        }

        private void LeftMouseMove(object sender, MouseEventArgs e)
        {
            // Activates only if the policy isn't already on this model and the model is stretched,
            // so repeated mouse moves don't reactivate it.
            if (this.AdornedModel != this._offsetPolicy.Item && this.UsesStretchedMode())
            {
                this._offsetPolicy.ActivateOnItem(this.AdornedModel);
            }
        }

        private void LeftMouseLeave(object sender, MouseEventArgs e)
        {
            // Clears whatever item is current, including one activated by another adorner sharing
            // the policy.
            this._offsetPolicy.DeactivateCurrentItem();
        }

        private void InteractiveOperationsServicesOperationEnded(object sender, EventArgs e)
        {
            this._offsetPolicy.DeactivateCurrentItem();
        }
    }
}
