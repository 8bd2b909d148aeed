/*
 * Chooses which models get a highlight adorner: a model is activated while its
 * IgnoreFormFactorVisibility extension is true. It follows property changes, attach and detach,
 * and models entering the visual tree. A change to any of the four Lg, Md, Sm or Xs visibility
 * extensions reactivates all items so the highlights are recomputed. Subscriptions are made after
 * the base activation and removed before the base deactivation.
 */
using System;
using Infragistics.Designers.Layers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
	public class BootstrapHighlightPolicy : MultipleExplicitPolicy
	{
        private readonly ViewDesignerServices _services;

        public BootstrapHighlightPolicy(ViewDesignerServices services)
		{
		    _services = services;
		}

		protected override void OnActivated()
		{
			base.OnActivated();

			_services.ModelServices.ModelPropertyChanged += ModelServicesModelPropertyChanged;
			_services.ModelServices.ModelAttached += ModelServicesModelAttached;
			_services.ModelServices.ModelDetached += ModelServicesModelDetached;

			_services.ModelViewServices.ModelAddedToVisualTree += ModelViewServicesModelAddedToVisualTree;
		}

        protected override void OnDeactivated()
        {
			_services.ModelServices.ModelPropertyChanged -= ModelServicesModelPropertyChanged;
			_services.ModelServices.ModelAttached -= ModelServicesModelAttached;
			_services.ModelServices.ModelDetached -= ModelServicesModelDetached;

			_services.ModelViewServices.ModelAddedToVisualTree -= ModelViewServicesModelAddedToVisualTree;

			base.OnDeactivated();
		}

		void ModelServicesModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			// Turning the flag on activates the model and turning it off deactivates it; the event
			// sender is taken as that model.
			if (e.Property == BootstrapContainer.IgnoreFormFactorVisibilityExtensionProperty)
			{
				if ((bool)e.NewValue)
				{
					Activate((DataObject)sender);
				}
				else
				{
					Deactivate((DataObject)sender);
				}
			}
			// This check is separate rather than an else-if, so both checks run on every property
			// change.
			if (e.Property == BootstrapContainer.VisibilityLgExtensionProperty ||
				e.Property == BootstrapContainer.VisibilityMdExtensionProperty ||
				e.Property == BootstrapContainer.VisibilitySmExtensionProperty ||
				e.Property == BootstrapContainer.VisibilityXsExtensionProperty)
			{
				// A visibility change on any model refreshes every active highlight, not only the
				// changed model's.
				ReactivateAll();
			}
		}

		void ModelServicesModelAttached(object sender, DataObjectAttachedEventArgs e)
		{
			if (BootstrapContainer.GetIgnoreFormFactorVisibility(e.Object))
			{
				Activate(e.Object);
			}
		}

        void ModelServicesModelDetached(object sender, DataObjectDetachedEventArgs e)
        {
            // A detached model is deactivated only if it still carries the flag, matching the
            // attach handler's condition.
            if (BootstrapContainer.GetIgnoreFormFactorVisibility(e.Object))
            {
                Deactivate(e.Object);
            }
        }

		void ModelViewServicesModelAddedToVisualTree(object sender, RenderedViewEventArgs e)
		{
			// A flagged model is activated when it renders. Otherwise, if it is a
			// BootstrapContainer whose parent control is flagged, the parent is activated, so the
			// box is highlighted once its inner container appears.
			if (BootstrapContainer.GetIgnoreFormFactorVisibility(e.DataObject))
			{
				Activate(e.DataObject);
			}
			else
			{
				var container = e.DataObject as BootstrapContainer;
				if (container != null && BootstrapContainer.GetIgnoreFormFactorVisibility(container.ParentControl))
				{
					Activate(container.ParentControl);
				}
			}
		}
	}
}
