/*
 * An overlay adorner that covers a templated items control and opens template editing for that
 * control when it is double-clicked.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using Infragistics.Designers.Layers;
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Documents.Adorners;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Rendering;
	using Infragistics.Prototypes.Documents.Views.Services;

	public partial class TemplatedItemsControlEditTemplateInviteAdorner : BaseUserControlAdorner
	{
		/// <summary>
		/// This constructor neither loads the markup nor sets the Z-index. Only the provider-based
		/// constructor below does.
		/// </summary>
		public TemplatedItemsControlEditTemplateInviteAdorner()
		{
		}

		public TemplatedItemsControlEditTemplateInviteAdorner(TemplatedItemsControlEditTemplateInviteAdornerProvider provider) : base(provider, false)
		{
			this.InitializeComponent();

			// The overlay Z-index places the invite above the other adorners in the layer.
			this.SetZIndex(AdornerIndex.Overlay);
		}

		public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
		{
			// Transforms the model's bounds into adorner-layer space, and moves and sizes the
			// adorner only when they differ from its current bounds. Empty bounds leave it
			// unchanged.
			var modelSize = this.Services.Tree.GetBounds(model);

			if (modelSize.IsEmpty)
				return;

			var currentBounds = this.GetAdornerBounds();
			var transformedBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(modelSize);
			if (transformedBounds != currentBounds)
			{
				Canvas.SetLeft(this, transformedBounds.X);
				Canvas.SetTop(this, transformedBounds.Y);
				this.Width = transformedBounds.Width;
				this.Height = transformedBounds.Height;

				NotifyBoundsChanged(currentBounds, transformedBounds);
			}
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// Only a double-click starts editing. Other clicks are not handled here, and the base
			// handler is not called. The cast requires AdornedModel to implement
			// ITemplatedItemsControl.
			if (e.ClickCount == 2)
			{
				var services = (ViewDesignerServices)Services;
				services.TemplateEditorServices.EditTemplate((ITemplatedItemsControl)AdornedModel);
			}
		}
	}
}
