/*
 * Sizes and positions an adorner over the thumbnail panel of a flow step and gives it one task,
 * InsertStepInBranchAdornerTask. UpdateRelativeProperties takes the position from the adorned
 * visual's bounds mapped into adorner space. It takes the size from the step's thumbnail panel,
 * scaled by the viewport zoom.
 */
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Flows.Tasks;
using Infragistics.Prototypes.Model.Flows;
namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
	using DataObject = Infragistics.Models.Data.DataObject;
	using System.Windows;
	using System.Windows.Controls;
	using Infragistics.Prototypes.Documents.Adorners;
	using Infragistics.Models.Data;

	#region Documentation Tags
	// <summary index="0" Group = "Flows">
	// An adorner covering the thumbnail panel of a flow step, used to insert a step into a branch. </summary>
	#endregion Documentation Tags
	public partial class AssociateUIAdorner : MultiActionUserControlAdorner
	{
		public AssociateUIAdorner() : this(null, null)
		{

		}

		public AssociateUIAdorner(IReusableAdornerProvider provider, FlowDesignerServices services) :
			base(provider, false)
		{


			this.InitializeComponent();


			// The task receives the services given to the constructor, so the parameterless
			// constructor hands it null services.
			this.Tasks.Add(new InsertStepInBranchAdornerTask(services, null));

		}
		public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
		{
			Rect currentBounds = this.GetAdornerBounds();
			Rect newBounds = this.Services.LayerServices.ElementToAdornerTransformation(this.AdornedVisual).
									TransformBounds(new Rect(0, 0, this.AdornedVisual.ActualWidth, this.AdornedVisual.ActualHeight));

			// The visual parameter is cast straight to FlowStep, so any other element type throws
			// InvalidCastException. The bounds above are computed from AdornedVisual instead.
			FlowStep adornedFlowStep = (FlowStep)visual;

			// When the transformed bounds are unchanged, nothing is updated: no resize, no
			// visibility change and no NotifyBoundsChanged call.
			if (newBounds != currentBounds)
			{

				Canvas.SetLeft(this, newBounds.X);
				Canvas.SetTop(this, newBounds.Y);

				// Zoom is divided by 100, so a zoom of 200 gives a scale of 2 and an 80×60
				// thumbnail panel yields a 160×120 adorner.
				double scale = this.Services.ViewportServices.Zoom / 100;
				double newWidth = adornedFlowStep.ThumbnailPanel.ActualWidth * scale;
				double newHeight = adornedFlowStep.ThumbnailPanel.ActualHeight * scale;

				this.Width = newWidth;
				this.Height = newHeight;

				LayoutRoot.Visibility = Visibility.Visible;

				this.NotifyBoundsChanged(currentBounds, newBounds);
			}
		}

	}

}
