/*
 * Supplies the single property-editor adorner for items chosen by PropertyEditorAdornerPolicy. The
 * adorner is created lazily and reconfigured for each model on Activate. Other adorners can
 * register so that they are taken into account when it is positioned, and each of their size
 * changes triggers a reposition. When the editor is dismissed, the policy goes back to displaying
 * on selection and input focus is restored.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using Infragistics.Designers;
	using Infragistics.Designers.Features;
	using Infragistics.Designers.Layers;
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Documents.Adorners;
	using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
	using Infragistics.Prototypes.Documents.Views.Services;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Services;

	[UsesItemPolicy(typeof(PropertyEditorAdornerPolicy))]
	public class PropertyEditorAdornerProvider : AdornerProvider
	{
		private readonly ViewDesignerServices _services;
		/// <summary>
		/// Registered adorners. This list is handed to the property-editor adorner when that
		/// adorner is created.
		/// </summary>
		private readonly List<IAdorner> _adornersToConsiderForPositioning = new List<IAdorner>();
		private PropertyEditorAdorner _propertyEditorAdorner;

		public PropertyEditorAdornerProvider(ViewDesignerServices services)
		{
			_services = services;
		}

		public PropertyEditorAdorner Adorner
		{
			get
			{
				// The adorner is created on first access, so its Dismissed handler is attached
				// only once.
				if (_propertyEditorAdorner == null)
				{
					_propertyEditorAdorner = new PropertyEditorAdorner(_services, _adornersToConsiderForPositioning);
					_propertyEditorAdorner.Dismissed += this.PropertyEditorAdornerDismissed;
				}

				return _propertyEditorAdorner;
			}
		}

		public override void Activate(DataObject model, FrameworkElement visual)
		{
			// Clearing first keeps exactly one adorner in the collection, even when Activate is
			// called again without a Deactivate.
			this.Adorners.Clear();
			this.Adorner.Configure(model, visual);
			this.Adorners.Add(this.Adorner);
		}

		public override void Deactivate()
		{
			base.Deactivate();
			this.Adorners.Clear();
		}

		public void AddAdornerToConsiderForPositioning(BaseUserControlAdorner adorner)
		{
			// Ignoring duplicates prevents a second SizeChanged subscription, which would
			// otherwise reposition the adorner twice per change.
			if (_adornersToConsiderForPositioning.Contains(adorner))
				return;
			_adornersToConsiderForPositioning.Add(adorner);
			adorner.SizeChanged += DependentAdornerSizeChanged;
			// Repositions right away so that the new adorner is taken into account.
			this.Adorner.UpdatePosition(false, false);
		}

		public void RemoveAdornerToConsiderForPositioning(BaseUserControlAdorner adorner)
		{
			_adornersToConsiderForPositioning.Remove(adorner);
			adorner.SizeChanged -= DependentAdornerSizeChanged;
		}

		private void DependentAdornerSizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.Adorner.UpdatePosition(false, false);
		}

		private void PropertyEditorAdornerDismissed(object sender, EventArgs e)
		{
			// The policy is looked up from the container on each dismissal.
			var policy = _services.ContainerServices.GetExportedValue<PropertyEditorAdornerPolicy>();
			policy.DisplayOnSelection();
			_services.InputServices.SetFocus();
		}
	}
}
