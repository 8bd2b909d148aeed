namespace Infragistics.Prototypes.Controls
{
	#region Using directives

	using System.Windows;
	using System.Windows.Media.Animation;
	using System.Windows.Controls;
	#endregion

	/// <summary>
	/// Provides a ContentControl element that provides the option to animate a transition of a given element.  It animates the bounds of the control so that 
	/// any content control inside of it does not have to be animated directly.  
	/// </summary>
	public class BoundsTransition : ContentControl
	{
		#region Fields

		// Constant, AnimationOffset used to pad for before and after the animations are completed for smoothness
		private const int AnimationOffset = 100;

		// Storyboard that controls animation behavior
		private Storyboard _showAnimation;

		// DoubleAnimations that are used to animate the bounds of the control
		private DoubleAnimation _widthAnimation, _heightAnimation, _leftAnimation, _topAnimation;

		#endregion

		#region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="DurationInMilliseconds"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DurationInMillisecondsProperty = DependencyProperty.Register("DurationInMilliseconds", typeof(int), typeof(BoundsTransition), new PropertyMetadata(0));

		#endregion

		#region Constructor
        /// <summary>
		/// Initializes a new instance of a <see cref="BoundsTransition"/> class.
		/// </summary>
		public BoundsTransition()
		{
			// Selects the default style for this type, which is expected to hold the named
			// storyboard and animations looked up in OnApplyTemplate.
			this.DefaultStyleKey = typeof(BoundsTransition);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a value that indicates the amount of time, in milliseconds, to animate the BoundsTransition element.  Note, there is just one time 
		/// specified because it is assumed that that the developer wants all bounds to be animated at once in the same amount of time.
		/// </summary>
		public int DurationInMilliseconds
		{
			get 
			{
				return (int)this.GetValue(DurationInMillisecondsProperty); 
			}

			set 
			{ 
				this.SetValue(DurationInMillisecondsProperty, value); 
			}
		}
		#endregion


		#region Methods

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="ApplyTemplate"/>.
		/// In simplest terms, this means the method is called just before a UI element displays in an application.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Template parts are fetched again on every template application. A part that is
			// missing or of another type becomes null through the "as" cast.
			base.OnApplyTemplate();

			// grab references to the elements within the style xaml
			this._showAnimation = this.GetTemplateChild("ShowAnimation") as Storyboard;

			this._widthAnimation = this.GetTemplateChild("WidthAnimation") as DoubleAnimation;

			this._heightAnimation = this.GetTemplateChild("HeightAnimation") as DoubleAnimation;

			this._leftAnimation = this.GetTemplateChild("LeftAnimation") as DoubleAnimation;

			this._topAnimation = this.GetTemplateChild("TopAnimation") as DoubleAnimation;
		}

		/// <summary>
		/// Will initiate the animations from one specific set of bounds to another.  The <see cref="DurationInMilliseconds"/> will determine how long the animation takes.
		/// </summary>
		/// <param name="from">From Rect</param>
		/// <param name="to">To Rect</param>
		public void Animate(Rect from, Rect to)
		{
			// All five parts are required. If the template lacks any of them, or the template has
			// not been applied yet, the call does nothing and raises no error.
			if (this._showAnimation != null && this._widthAnimation != null && this._heightAnimation != null && this._leftAnimation != null && this._topAnimation != null)
			{
				// Width and height are padded by AnimationOffset on both sides, while left and top
				// are not offset. For example, animating from 300x200 to 400x250 runs width 500 to
				// 600 and height 400 to 450.
				this._widthAnimation.From = from.Width + 2 * AnimationOffset;
				this._heightAnimation.From = from.Height + 2 * AnimationOffset;
				this._leftAnimation.From = from.Left;
				this._topAnimation.From = from.Top;

				this._widthAnimation.To = to.Width + 2 * AnimationOffset;
				this._heightAnimation.To = to.Height + 2 * AnimationOffset;
				this._leftAnimation.To = to.Left;
				this._topAnimation.To = to.Top;

				// Begin restarts the storyboard, so a call made mid-animation starts over from the
				// new From values.
				this._showAnimation.Begin();
			}
		}

		#endregion
	}
}
