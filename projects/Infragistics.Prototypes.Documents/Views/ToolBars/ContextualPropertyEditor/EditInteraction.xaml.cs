using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Data.Commands;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
	// not publicly exposed
	public partial class EditInteraction
	{
		// WPF makes no fields for named resources: the storyboards are read from Resources.
		private Storyboard PushAnimation { get { return (Storyboard)Resources["PushAnimation"]; } }
		private Storyboard PushAnimationRevert { get { return (Storyboard)Resources["PushAnimationRevert"]; } }
		private Storyboard SlideAnimation { get { return (Storyboard)Resources["SlideAnimation"]; } }
		private Storyboard SlideAnimationRevert { get { return (Storyboard)Resources["SlideAnimationRevert"]; } }
		private Storyboard PopAnimation { get { return (Storyboard)Resources["PopAnimation"]; } }
		private Storyboard PopAnimationRevert { get { return (Storyboard)Resources["PopAnimationRevert"]; } }

		#region Nested Class

		// not publicly exposed
		[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is not going to be publicly exposed.")]
		public class MouseOverViewModel : ViewModelBase
		{
			private bool _isMouseOver;
			/// <summary>
			/// Gets or sets a value indicating whether this <see cref="MouseOverViewModel"/> is MouseOver.
			/// </summary>
			/// <value><c>true</c> if MouseOver; otherwise, <c>false</c>.</value>
			public bool IsMouseOver
			{
				get { return _isMouseOver; }
				set { base.SetValue(ref _isMouseOver, value, "IsMouseOver"); }
			} 
		} 
		#endregion

		public EditInteraction()
		{
			this.InitializeComponent();

			// The flip preview is driven by the IsMouseOver binding, not by a storyboard. Every
			// later cast of FlipGrid.DataContext to MouseOverViewModel depends on this assignment.
			this.FlipGrid.DataContext = new MouseOverViewModel();
		}

		private void OpenHelp(object sender, RoutedEventArgs e)
		{
			HyperlinkLoader.Open(new Uri(SR.UnderstandingHelpDocUrl));
		}

		#region Storyboards

		private void OnPushMouseEnter(object sender, MouseEventArgs e)
		{
			// The flip is cleared first so that only one transition preview shows at a time.
			RevertFlip();
			this.PushAnimation.Begin();
		}

		private void OnPushMouseLeave(object sender, MouseEventArgs e)
		{
			// Leaving only plays the revert. A flip still on screen is cleared by the next enter
			// handler.
			this.PushAnimationRevert.Begin();
		}

		private void OnSlideMouseEnter(object sender, MouseEventArgs e)
		{
			RevertFlip();
			this.SlideAnimation.Begin();
		}

		private void OnSlideMouseLeave(object sender, MouseEventArgs e)
		{
			this.SlideAnimationRevert.Begin();
		}

		private void OnPopMouseEnter(object sender, MouseEventArgs e)
		{
			RevertFlip();
			this.PopAnimation.Begin();
		}

		private void OnPopMouseLeave(object sender, MouseEventArgs e)
		{
			this.PopAnimationRevert.Begin();
		}

		// The flip is special because it's added and reverted when the mouse is over the flip action
		private void OnFlipMouseEnter(object sender, MouseEventArgs e)
		{
			((MouseOverViewModel)((FrameworkElement)this.FlipGrid).DataContext).IsMouseOver = true;
		}

		private void OnFlipMouseLeave(object sender, MouseEventArgs e)
		{
			RevertFlip();
		}
		#endregion

		// If the mouse in enters the combobox while another storyboard is active the other one stops
		// If the mouse enters and the associated storyboard is already playing then we wont start it
		// In any other case, revert the active flip animation, lauch the associated if we need to and revert the rest
		private void OnComboMouseEnter(object sender, MouseEventArgs e)
		{
			// The sender is expected to be the transition ComboBox.
			this.ExecuteCurrentStoryboard(sender);
		}

		private Storyboard GetCurrentStoryboard(bool isRevert)
		{
			var model = (EditInteractionViewModel)this.DataContext;
			switch (model.TransitionType)
			{
				// Flip and unknown types have no storyboard and give null.
				// ExecuteCurrentStoryboard handles Flip separately.
				case NavigateTransitionType.Pop:
					return (isRevert) ? this.PopAnimationRevert : this.PopAnimation;
				case NavigateTransitionType.Push:
					return (isRevert) ? this.PushAnimationRevert : this.PushAnimation;
				case NavigateTransitionType.Slide:
					return (isRevert) ? this.SlideAnimationRevert : this.SlideAnimation;
				default:
					return null;
			}
		}

		private void OnComboMouseLeave(object sender, MouseEventArgs e)
		{
			this.ExecuteCurrentStoryboard(sender, true);
		}

		private void ExecuteCurrentStoryboard(object sender, bool isRevert = false)
		{
			var comboBox = sender as ComboBox;
			// A sender that is not a ComboBox throws here. While the list is open, no preview
			// runs, because OnDropDownOpened has just reverted all of them.
			if (comboBox.IsDropDownOpen)
				return;

			var currentStoryboard = GetCurrentStoryboard(isRevert);
			if (currentStoryboard != null)
			{
				// Any exception from Begin is swallowed, so a failing preview does not stop hover
				// handling.
				try { currentStoryboard.Begin(); }
				catch { }
			}
			else
			{
				var model = (EditInteractionViewModel)this.DataContext;
				if (model.TransitionType == NavigateTransitionType.Flip)
					((MouseOverViewModel)((FrameworkElement)this.FlipGrid).DataContext).IsMouseOver = !isRevert;
			}
		}

		private void OnDropDownOpened(object sender, EventArgs e)
		{
			// All four previews are reverted so that none stays visible behind the open list.
			this.PopAnimationRevert.Begin();
			this.PushAnimationRevert.Begin();
			RevertFlip();
			this.SlideAnimationRevert.Begin();
		}

		#region FLIP REVERTING

		// Revert the flip animation using the flip action
		private void RevertFlip()
		{
			// This acts only while the flip target is visible. Setting true first makes the final
			// false a real change, so the revert runs even when the flag already reads false.
			if (this.FlipTo.Opacity > 0)
			{
				((MouseOverViewModel)((FrameworkElement)this.FlipGrid).DataContext).IsMouseOver = true;
				((MouseOverViewModel)((FrameworkElement)this.FlipGrid).DataContext).IsMouseOver = false;
			}
		} 
		#endregion

		// Thumb behave
		private void OnThumbMouseEnter(object sender, MouseEventArgs e)
		{
			this.ThumbHoverRectangle.Visibility = Visibility.Visible;
		}

		private void OnThumbMouseLeave(object sender, MouseEventArgs e)
		{
			this.ThumbHoverRectangle.Visibility = Visibility.Collapsed;
		}

		private void ThumbGridMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var model = this.DataContext as EditInteractionViewModel;
			// A null or foreign DataContext throws here. The hover rectangle is hidden after the
			// interaction opens.
			model.OpenInteraction.Execute();
			this.ThumbHoverRectangle.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Enter moves focus off the duration box. A Silverlight TextBox binding updates on lost
		/// focus by default, so this commits the typed value.
		/// </summary>
		private void OnDurationKeyUp(object sender, KeyEventArgs e)
		{
			// If the input key is enter, force a focus change
			if (e.Key == Key.Enter)
				this.Focus();
		}
	}
}
