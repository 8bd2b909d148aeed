namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	using DataObject = Infragistics.Models.Data.DataObject;
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media.Animation;
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
	using Infragistics.Prototypes.Documents.Adorners;


	/// <summary>
	/// Represents an adorner that gives notification about successful container drop
	/// </summary>
	public partial class ContainerAfterDropNotificationAdorner : BaseUserControlAdorner
	{
		/// <summary>
		/// Notified when the flash finishes so the policy can deactivate the current item.
		/// </summary>
		private readonly ContainerAfterDropNotificationPolicy _containerAfterDropNotificationPolicy;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerAfterDropNotificationAdorner"/> class.
		/// </summary>
		/// <param name="containerAfterDropNotificationPolicy">The notification policy.</param>
		public ContainerAfterDropNotificationAdorner(ContainerAfterDropNotificationPolicy containerAfterDropNotificationPolicy)
		{
			InitializeComponent();
			// WPF makes a named resource only when it is first looked up (and then fills the fields of the names in it).
			ShowAdorner = (Storyboard)Resources["ShowAdorner"];
			_containerAfterDropNotificationPolicy = containerAfterDropNotificationPolicy;
		}


		/// <summary>
		/// Updates the transformation of the <see cref="DataObject" /> being adorned to reflect the layout and rendering color mode
		/// of the adorned <see cref="DataObject" />.
		/// </summary>
		/// <param name="model">The <see cref="DataObject"/> being adorned.</param>
		/// <param name="visual">The visual of the <see cref="DataObject"/> being adorned.</param>
		public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
		{
			// Aligns the adorner to the adorned visual
			var rc = Services.LayerServices.ElementToAdornerTransformation(AdornedVisual)
				.TransformBounds(new Rect(0, 0, AdornedVisual.ActualWidth, AdornedVisual.ActualHeight));
			// Compared with the adorned visual's bounds so an unchanged layout neither repositions
			// nor replays the flash.
			var currentRc = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), Width, Height);
			// The animation plays only after a real layout change, and only if it is not already
			// running.
			if (rc == currentRc)
				return;
			Canvas.SetLeft(this, rc.Left);
			Canvas.SetTop(this, rc.Top);
			Width = rc.Width;
			Height = rc.Height;

			// After the position has been set, we go on to play the show animation
			if (ShowAdorner.GetCurrentState() == ClockState.Stopped)
				ShowAdorner.Begin();
		}

		/// <summary>
		/// The storyboard fades 0 to 1 over 0.3 s and auto-reverses, so this fires after about 0.6
		/// s with the border back at opacity 0.
		/// </summary>
		private void ShowAdornerCompleted(object sender, EventArgs e)
		{
			_containerAfterDropNotificationPolicy.DeactivateCurrentItem();
		}
	}
}
