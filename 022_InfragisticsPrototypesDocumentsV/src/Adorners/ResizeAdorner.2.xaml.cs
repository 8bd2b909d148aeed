/*
 * Places a resize adorner over its model's bounds, converted into adorner-layer coordinates. It
 * sizes the first grid row and column to those bounds and shows the model's width and height in
 * labels, which are hidden when the drawn size is too small.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Controls;
	using Infragistics.Designers.Layers;
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Documents.Adorners;

	public partial class ResizeAdorner : BaseUserControlAdorner
	{
		public ResizeAdorner()
		{
			this.InitializeComponent();
		}

		public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
		{
			// Reads bounds from AdornedModel rather than the model parameter. When those bounds
			// are empty, the adorner is left unchanged.
			var modelSize = Services.Tree.GetBounds(AdornedModel);
			if (modelSize.IsEmpty)
				return;

			var currentBounds = GetAdornerBounds();
			var transformedBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(modelSize);

			// Position, parts and the notification are updated only when the bounds actually moved
			// or resized.
			if (transformedBounds != currentBounds)
			{
				Canvas.SetLeft(this, transformedBounds.X);
				Canvas.SetTop(this, transformedBounds.Y);

				// The position is applied even when the size is NaN. Parts and NotifyBoundsChanged
				// need a real size.
				if (!double.IsNaN(transformedBounds.Width) && !double.IsNaN(transformedBounds.Height))
				{
					var newWidth = transformedBounds.Width;
					var newHeight = transformedBounds.Height;
					this.UpdateParts(newWidth, newHeight, modelSize);
					NotifyBoundsChanged(currentBounds, transformedBounds);
				}
			}
		}

		private void UpdateParts(double width, double height, Rect modelSize)
		{
			this.FirstColumn.Width = new GridLength(width);
			this.FirstRow.Height = new GridLength(height);

			// The threshold tests the transformed size, but the label shows the model size
			// truncated to an integer. For example, a transformed width of 8 hides the label. A
			// transformed width of 120 for a model width of 60.7 shows "60", formatted with the
			// invariant culture.
			if (width < 10)
			{
				this.WidthLabel.Visibility = Visibility.Collapsed;
			}
			else
			{
				this.WidthLabel.Visibility = Visibility.Visible;
				this.WidthLabel.Text = ((int)modelSize.Width).ToString(CultureInfo.InvariantCulture);
			}

			if (height < 10)
			{
				this.HeightLabel.Visibility = Visibility.Collapsed;
			}
			else
			{
				this.HeightLabel.Visibility = Visibility.Visible;
				this.HeightLabel.Text = ((int)modelSize.Height).ToString(CultureInfo.InvariantCulture);
			}
		}
	}
}
