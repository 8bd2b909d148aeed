/*
 * Shows the integer X and Y model-view coordinates of an element next to it, for the items
 * selected by MovePolicy. UpdateRelativeProperties maps the model's bounds into the adorner layer
 * and moves the adorner there. Only when the position has changed does it rewrite the two labels
 * and report the change. The provider creates pooled adorners and passes 1 to its base.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Rendering;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	public partial class PositionAdorner : BaseUserControlAdorner
	{
		public PositionAdorner()
		{
			InitializeComponent();
		}

		public override void UpdateRelativeProperties( DataObject model, FrameworkElement visual )
		{
			var modelViewBounds = Services.Tree.GetBounds(AdornedModel);
            // When the tree has no bounds for the model, the adorner keeps its previous place and
            // labels.
            if (modelViewBounds.IsEmpty)
                return;

            var lastBounds = GetAdornerBounds();
            
			var viewBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(modelViewBounds);
            // Moving, relabelling and notifying happen only when the transformed bounds differ
            // from the last recorded adorner bounds, so repeated calls with the same layout do
            // nothing.
            if (viewBounds != lastBounds)
            {
                Canvas.SetLeft(this, viewBounds.X);
                Canvas.SetTop(this, viewBounds.Y);

                // The labels show model-view coordinates, not adorner-layer ones, and the int cast
                // truncates toward zero: 12.7 becomes 12 and -3.4 becomes -3.
                UpdateParts( (int)modelViewBounds.Left, (int)modelViewBounds.Top );

                NotifyBoundsChanged(lastBounds, viewBounds);
            }
		}

        private void UpdateParts( int x, int y )
        {
            // Invariant culture keeps the sign and digits of the label independent of the user's
            // culture settings.
            this.XLabel.Text = x.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.YLabel.Text = y.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
	}

	[UsesItemPolicy( typeof( MovePolicy ) ) ]
	public class PositionAdornerProvider : ReusableAdornerProvider<PositionAdorner> 
	{
		public PositionAdornerProvider( DesignerServices designerServices )
            : base(designerServices, 1)
		{
		}
		
		protected override PositionAdorner CreatePooledAdorner()
		{
			return new PositionAdorner();
		}
	}
}
