/*
 * Shows a callout beside a map marker while the pointer is over the marker or the callout, fading
 * it in and out over a quarter second. The first MouseEnter builds the callout from
 * GetDetalization and adds it to the Canvas two levels above the marker. Leaving either element
 * starts a fade-out, and entering either one cancels it. When the fade-out completes, it removes
 * the callout and clears Detalization, so the next entry builds a new one.
 */
namespace CALTADEX.Maps
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using CALTADEX.GUI;
    
    public class DetalizationManager
    {
        public delegate FrameworkElement GettingDetalization();
        
        GettingDetalization GetDetalization;
        
        /// <summary>
        /// Callout currently on screen, or null when none exists.
        /// </summary>
        Callout Detalization = null;

        /// <summary>
        /// Set once a fade-out starts and left set after it ends until a MouseEnter clears it; both
        /// MouseLeave handlers check it so they do not start a second fade-out.
        /// </summary>
        Storyboard RemovingAnimation = null;
        
        public FrameworkElement Marker;
        
        public DetalizationManager(FrameworkElement _Marker, GettingDetalization GetDetalization)
        {
            this.GetDetalization = GetDetalization;
            this.Marker = _Marker;
            this.Marker.MouseEnter += (Source, MouseParameters) =>
            {
                if (this.RemovingAnimation != null)
                {
                    this.RemovingAnimation.Stop();
                    this.RemovingAnimation = null;
                }
                
                if (this.Detalization == null)
                {
                    this.Detalization = new Callout();
                    // The callout carries the marker's Tag, so either element leads to the same
                    // data item.
                    this.Detalization.Tag = this.Marker.Tag;

                    this.Detalization.MouseEnter += (DetalizationSource, DetalizationMouseParameters) =>
                    {
                        if (this.Detalization == null) return;
                        if (this.RemovingAnimation != null)
                        {
                            this.RemovingAnimation.Stop();
                            this.RemovingAnimation = null;
                            // Restores full opacity in case the cancelled fade had already dimmed
                            // the callout.
                            this.Detalization.Opacity = 1;
                        }
                    };
                    this.Detalization.MouseLeave += (DetalizationSource, DetalizationMouseParameters) =>
                    {
                        if (this.RemovingAnimation == null)
                        {
                            this.RemoveDetalization();
                        }
                    };

                    this.Detalization.Children.Add(GetDetalization());
                    // The casts assume the marker sits in a Panel inside a Canvas and throw
                    // otherwise; the callout is placed in that Canvas so Canvas coordinates
                    // position it.
                    var parent = (Canvas)((Panel)this.Marker.Parent).Parent;
                    parent.Children.Add(this.Detalization);
                    
                    // Puts the callout's left edge at the container's Left plus the marker width
                    // and aligns its arrow with the marker's middle: a container at (100, 50), a
                    // 20x30 marker and ArrowHeight 8 give Left 120 and Top 50 + 15 - 8 = 57.
                    Canvas.SetLeft(this.Detalization, Canvas.GetLeft((UIElement)Marker.Parent) + Marker.ActualWidth);
                    Canvas.SetTop(this.Detalization, Canvas.GetTop((UIElement)Marker.Parent) + (Marker.ActualHeight / 2) - this.Detalization.ArrowHeight);
                    Canvas.SetZIndex(this.Detalization, 10000);
                }
                
                this.Detalization.IsHitTestVisible = true;

                // The fade-in restarts from opacity 0 on every entry, even over a callout that
                // already exists.
                Storyboard storyboard = new Storyboard();
                DoubleAnimation detalization_animation = new DoubleAnimation();
                detalization_animation.From = 0;
                detalization_animation.To = 1;
                detalization_animation.By = 0.1;
                detalization_animation.Duration = TimeSpan.FromSeconds(0.25);
                Storyboard.SetTarget(detalization_animation, this.Detalization);
                Storyboard.SetTargetProperty(detalization_animation, new PropertyPath("Opacity"));
                storyboard.Children.Add(detalization_animation);
                storyboard.Begin();
            };
            this.Marker.MouseLeave += (Source, MouseParameters) =>
            {
                // Skipped while a fade-out is already running, as the callout's MouseLeave does.
                if (this.RemovingAnimation == null)
                {
                    RemoveDetalization();
                }
            };
        }
        
        /// <summary>
        /// No-op without a callout.
        /// </summary>
        void RemoveDetalization()
        {
            if (this.Detalization == null) return;

            // Assigned before Begin so both MouseLeave handlers see a fade in progress.
            RemovingAnimation = new Storyboard();
            DoubleAnimation detalization_animation = new DoubleAnimation();
            detalization_animation.From = 1;
            detalization_animation.To = 0;
            detalization_animation.By = -0.1;
            detalization_animation.Duration = TimeSpan.FromSeconds(0.25);
            Storyboard.SetTarget(detalization_animation, this.Detalization);
            Storyboard.SetTargetProperty(detalization_animation, new PropertyPath("Opacity"));
            RemovingAnimation.Children.Add(detalization_animation);

            RemovingAnimation.Completed += (AnimationSource, Event) =>
            {
                this.Detalization.IsHitTestVisible = false;

                var parent = (Canvas)((Panel)this.Marker.Parent).Parent;
                if (parent != null)
                {
                    parent.Children.Remove(this.Detalization);
                }
                // Clearing it makes the next marker entry build a fresh callout.
                this.Detalization = null;
            };

            RemovingAnimation.Begin();
        }
    }
}
