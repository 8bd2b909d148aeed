namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using Infragistics.Models.PropertyEditor.EditControls;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model.Views.Data.Commands;

    /// <summary>
    /// Editor for an interaction.
    /// </summary>
    public partial class EditInteraction : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditInteraction"/> class.
        /// </summary>
        public EditInteraction()
        {
            this.InitializeComponent();
            // The flip trigger binds to this view model, so it must exist before any mouse events
            // reach the flip grid.
            this.FlipGrid.DataContext = new MouseOverViewModel();
        }

        /// <summary>
        /// Opens the help page for the editor.  Ties into the documents
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OpenHelp(object sender, RoutedEventArgs e)
        {
            HyperlinkLoader.Open(new System.Uri(SR.UnderstandingHelpDocUrl));
        }

        /// <summary>
        /// If the mouse enters the push preview element, start the animation.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnPushMouseEnter(object sender, MouseEventArgs e)
        {
            // A flip left showing would overlap the push preview, so it is reset first; slide and
            // pop do the same.
            this.RevertFlip();
            this.PushAnimation.Begin();
        }

        /// <summary>
        /// If the mouse leaves the push preview box revert the animation.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnPushMouseLeave(object sender, MouseEventArgs e)
        {
            // The revert storyboards have zero duration, so leaving snaps the preview back at
            // once.
            this.PushAnimationRevert.Begin();
        }

        /// <summary>
        /// Change preview from flip to slide when mouse enters for slier elements.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnSlideMouseEnter(object sender, MouseEventArgs e)
        {
            this.RevertFlip();
            this.SlideAnimation.Begin();
        }

        /// <summary>
        /// Change preview from slide to flip when mouse leaves for slide elements.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnSlideMouseLeave(object sender, MouseEventArgs e)
        {
            this.SlideAnimationRevert.Begin();
        }

        /// <summary>
        /// If the mouse enters the pop preview element, start the animation.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnPopMouseEnter(object sender, MouseEventArgs e)
        {
            this.RevertFlip();
            this.PopAnimation.Begin();
        }

        /// <summary>
        /// If the mouse leaves the pop preview box revert the animation.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnPopMouseLeave(object sender, MouseEventArgs e)
        {
            this.PopAnimationRevert.Begin();
        }

        /// <summary>
        /// If the mouse enters the flip preview element, start the animation.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnFlipMouseEnter(object sender, MouseEventArgs e)
        {
            ((MouseOverViewModel)this.FlipGrid.DataContext).IsMouseOver = true;
        }

        /// <summary>
        /// If the mouse leave the flip preview box revert the animation.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnFlipMouseLeave(object sender, MouseEventArgs e)
        {
            this.RevertFlip();
        }

        /// <summary>
        /// Change the preview to the item that the mouse is currently over.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnComboMouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering the combo plays the preview of the transition type currently chosen.
            this.ExecuteCurrentStoryboard(sender);
        }

        /// <summary>
        /// Gets the current storyboard to show, using either the forward or revert version of the animation list.
        /// </summary>
        /// <param name="isRevert">Whether the current animation should be reversed or not.</param>
        /// <returns>Defining storyboard that is currently showing.</returns>
        private Storyboard GetCurrentStoryboard(bool isRevert)
        {
            // Assumes the DataContext is an EditInteractionViewModel; any other value throws here.
            EditInteractionViewModel model = (EditInteractionViewModel)this.DataContext;
            switch (model.TransitionType)
            {
                case NavigateTransitionType.Pop:
                    return isRevert ? this.PopAnimationRevert : this.PopAnimation;
                case NavigateTransitionType.Push:
                    return isRevert ? this.PushAnimationRevert : this.PushAnimation;
                case NavigateTransitionType.Slide:
                    return isRevert ? this.SlideAnimationRevert : this.SlideAnimation;
                default:
                    // Flip has no storyboard here, so null tells the caller to drive the flip
                    // through its view model instead.
                    return null;
            }
        }

        /// <summary>
        /// Change the preview to flip when the mouse is no longer over an animation item.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnComboMouseLeave(object sender, MouseEventArgs e)
        {
            this.ExecuteCurrentStoryboard(sender, true);
        }

        /// <summary>
        /// Execute the current storyboard, whether revert or not, and based on the current selection.
        /// </summary>
        /// <param name="sender">Object that sent the storyboard output.</param>
        /// <param name="isRevert">Whether we are executing the storyboard or reverting it.</param>
        private void ExecuteCurrentStoryboard(object sender, bool isRevert = false)
        {
            // Only wired to the combo box, so the sender is assumed to be a ComboBox; anything
            // else throws on the next line.
            ComboBox blendCombo = sender as ComboBox;

            // When a drop down is open, mouse enter/leave events switch the preview the combo drop down shows.
            if (!blendCombo.IsDropDownOpen)
            {
                var storyboard = this.GetCurrentStoryboard(isRevert);
                if (storyboard != null)
                {
                    // Exceptions occur if the datacontext is unset, since the animation looks for binding targets
                    // on the null data context.  We can safely catch and ignore these exceptions.
                    try
                    {
                        storyboard.Begin();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    EditInteractionViewModel model = (EditInteractionViewModel)this.DataContext;
                    // Entering sets the flip mouse-over flag to true to play it; leaving sets it
                    // to false.
                    if (model.TransitionType == NavigateTransitionType.Flip)
                    {
                        ((MouseOverViewModel)this.FlipGrid.DataContext).IsMouseOver = !isRevert;
                    }
                }
            }
        }

        /// <summary>
        /// Stop all animations and return to the flip animation when the drop down opens.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnDropDownOpened(object sender, System.EventArgs e)
        {
            // All four previews are reset so none keeps running behind the open drop down.
            this.PopAnimationRevert.Begin();
            this.PushAnimationRevert.Begin();
            this.RevertFlip();
            this.SlideAnimationRevert.Begin();
        }

        /// <summary>
        /// Revert the flip back to the original state.
        /// </summary>
        private void RevertFlip()
        {
            // A flip is only reset when its target is visible, so an idle flip preview is left
            // alone.
            if (this.FlipTo.Opacity > 0)
            {
                // We have to trigger a full revert, not just to move mouse out, because the mouse will not re-enter over the circle (cant see it!)
                ((MouseOverViewModel)this.FlipGrid.DataContext).IsMouseOver = true;
                ((MouseOverViewModel)this.FlipGrid.DataContext).IsMouseOver = false;
            }
        }

        /// <summary>
        /// Show the thumbnail hover.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnThumbMouseEnter(object sender, MouseEventArgs e)
        {
            this.ThumbHoverRectangle.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Hide the thumbnail hover.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnThumbMouseLeave(object sender, MouseEventArgs e)
        {
            this.ThumbHoverRectangle.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Handles clicks on the thumbnail - opens a state browser with the selected state targeted.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ThumbGridMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var model = this.DataContext as EditInteractionViewModel;
            // Throws if the DataContext is not an EditInteractionViewModel.
            model.OpenInteraction.Execute();
            // The hover is hidden by hand because opening the interaction can move the pointer
            // away without a leave event.
            this.ThumbHoverRectangle.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Remove focus from the duration when the user hits Enter.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnDurationKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Moving focus to the control takes it off the text box, which lets its binding
                // commit the typed duration.
                this.Focus();
            }
        }

        /// <summary>
        /// View model that holds mouse over state for the flip editor.
        /// </summary>
        public class MouseOverViewModel : Extensions.ViewModelBase
        {
            /// <summary>
            /// Back field for the <see cref="IsMouseOver"/> property.
            /// </summary>
            private bool _isMouseOver;

            /// <summary>
            /// Gets or sets a value indicating whether this instance is mouse over.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is mouse over; otherwise, <c>false</c>.
            /// </value>
            public bool IsMouseOver
            {
                get
                {
                    return this._isMouseOver;
                }

                set
                {
                    this.SetValue(ref this._isMouseOver, value, "IsMouseOver");
                }
            }
        }
    }
}
