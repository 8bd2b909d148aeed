/*
 * Shows a short-lived notification above a container after a drop, animating its text in and
 * fading it out again. Once loaded, it runs the show animation and starts a five-second one-shot
 * timer. The timer, a selection change, the start of an interactive operation or disposal all lead
 * to HideAdorner. HideAdorner plays the hide animation, drops the timer and tells the shared
 * policy to deactivate its current item.
 */
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	public partial class ContainerDropNotificationAdorner : BaseUserControlAdorner
	{
		/// <summary>
		/// Policy passed in by the provider; HideAdorner calls its DeactivateCurrentItem whenever
		/// the notification goes away.
		/// </summary>
		readonly ContainerDropNotificationPolicy _containerDropNotificationPolicy;
		/// <summary>
		/// One-shot hide timer. At most one is kept, since each load and each hide disposes the
		/// previous one before it is replaced or cleared.
		/// </summary>
		Timer _timer;

		public ContainerDropNotificationAdorner(ContainerDropNotificationPolicy containerDropNotificationPolicy)
		{
			InitializeComponent();
			// WPF makes a named resource only when it is first looked up (and then fills the fields of the names in it).
			HideText = (Storyboard)Resources["HideText"];
			ShowText = (Storyboard)Resources["ShowText"];
			// WPF takes the transforms (stand-ins of Silverlight's CompositeTransform) as render transforms only from code,
			// where they convert to the transform they drive.
			QuickAddPopupTransform = (System.Windows.Media.CompositeTransform)Resources["QuickAddPopupTransform"];
			NotificationTextTransform = (System.Windows.Media.CompositeTransform)Resources["NotificationTextTransform"];
			QuickAddPopup.RenderTransform = QuickAddPopupTransform;
			NotificationText.RenderTransform = NotificationTextTransform;
			_containerDropNotificationPolicy = containerDropNotificationPolicy;
			SetZIndex(AdornerIndex.DockingNotifications);
		}

		public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
		{
			var visualBounds = Services.LayerServices.ElementToAdornerTransformation(AdornedVisual)
				.TransformBounds(new Rect(0, 0, AdornedVisual.ActualWidth, AdornedVisual.ActualHeight));
			var adornerBounds = new Rect(
				System.Windows.Controls.Canvas.GetLeft(this),
				System.Windows.Controls.Canvas.GetTop(this), 
				Width, 
				Height);

			if (visualBounds == adornerBounds)
			{
				return;
			}

			// The adorner goes above the visual by default: a visual at Y 40 with an adorner 30
			// high puts the adorner at 10. At Y 20 it would be -10, so it goes below the visual
			// instead and both transforms flip vertically to mirror the popup.
			var adornerY = visualBounds.Y - ActualHeight;
			var scaleY = 1;

			if (adornerY < 0)
			{
				adornerY = visualBounds.Y + visualBounds.Height;
				scaleY = -1;
			}

			QuickAddPopupTransform.ScaleY = scaleY;
			NotificationTextTransform.ScaleY = scaleY;

			System.Windows.Controls.Canvas.SetTop(this, adornerY);

			// Narrow visuals get the minimum width, centred: a visual at X 50 and 100 wide with
			// MinWidth 200 gives left 0 and width 200.
			if (visualBounds.Width < MinWidth)
			{
				System.Windows.Controls.Canvas.SetLeft(this, visualBounds.X - (MinWidth - visualBounds.Width) / 2);
				Width = MinWidth;
			}
			else
			{
				System.Windows.Controls.Canvas.SetLeft(this, visualBounds.X);
				Width = visualBounds.Width;
			}

			NotifyBoundsChanged(adornerBounds, visualBounds);
		}

		protected override void OnAdornerCreated()
		{
			base.OnAdornerCreated();
			Services.InteractiveOperationHelper.OperationBegan += InteractiveOperationBegan;
			Services.SelectionServices.SelectionChanged += SelectionChanged;
		}

		protected override void OnAdornerLoaded()
		{
			base.OnAdornerLoaded();
			Opacity = 1;
			ShowText.Begin();
			if (_timer != null)
			{
				_timer.Dispose();
				_timer = null;
			}

			// Due in 5000 ms with period -1, so it fires once. The callback runs on a pool thread
			// and is sent to the UI thread before hiding.
			_timer = new Timer(o => UIElementExtensions.RunOnUi(HideAdorner, false), null, 5000, -1);
		}

		protected override void OnAdornerDisposed()
		{
			base.OnAdornerDisposed();
			HideAdorner();
			Services.InteractiveOperationHelper.OperationBegan -= InteractiveOperationBegan;
			Services.SelectionServices.SelectionChanged -= SelectionChanged;
		}

		private void SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			HideAdorner();
		}

		void InteractiveOperationBegan(object sender, System.EventArgs e)
		{
			HideAdorner();
		}

		void HideAdorner()
		{
			HideText.Begin();
			HideText.Completed += HideTextCompleted;
			if (_timer != null)
			{
				_timer.Dispose();
				_timer = null;
			}

			_containerDropNotificationPolicy.DeactivateCurrentItem();
		}

		void HideTextCompleted(object sender, System.EventArgs e)
		{
			Opacity = 0;
			HideText.Completed -= HideTextCompleted;
		}
	}
}
