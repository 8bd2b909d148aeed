/*
 * Builds the outline of a button with a pointed tip as path-markup strings and switches its visual
 * state by direction. Whenever the control's size changes, the two format templates are filled
 * with numbers derived from the new width and height and stored in Shape and TopShadowClip, where
 * a template can bind to them. Direction drives the PointLeft or PointRight state, both when the
 * template is applied and whenever Direction changes later.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    [TemplateVisualState(Name = "PointLeft", GroupName = "DirectionStates")]
    [TemplateVisualState(Name = "PointRight", GroupName = "DirectionStates")]
    public class NavigationButton : Button
    {
        /// <summary>
        /// Placeholders filled by NavigationButtonSizeChanged: {0} width, {1} height, {2} half
        /// height, {3} width minus 5, {4} height minus 5, {5} arrow height, {6} height minus arrow
        /// height.
        /// </summary>
        private const string ShapeFormat = "M 15 0 L {3} 0 Q {0} 0 {0} 5 L {0} {4} Q {0} {1} {3} {1} L 15 {1} Q 12 {1} 8 {6} L 0 {2} L 8 {5} Q12 0 15 0z";
        /// <summary>
        /// Placeholders filled by NavigationButtonSizeChanged: {0} width, {1} half width, {2} half
        /// height.
        /// </summary>
        private const string TopShadowClipFormat = "M0 0 L{0} 0 L{0} 5 L{1} 5 L{1} {2} L0 {2} z";

        public static readonly DependencyProperty ShapeProperty =
            DependencyProperty.Register("Shape", typeof(string), typeof(NavigationButton), new PropertyMetadata(null));

        public static readonly DependencyProperty TopShadowClipProperty =
            DependencyProperty.Register("TopShadowClip", typeof(string), typeof(NavigationButton), new PropertyMetadata(null));

        public static readonly DependencyProperty DirectionProperty =
            DependencyProperty.Register("Direction", typeof(NavigationButtonDirection), typeof(NavigationButton),
                                        new PropertyMetadata(NavigationButtonDirection.Left, DirectionChanged));

        /// <summary>
        /// Registered with no metadata, so it defaults to false and has no change callback; nothing
        /// in this class reads it.
        /// </summary>
        public static readonly DependencyProperty HeightForIphoneLandscapeProperty =
            DependencyProperty.Register("HeightForIphoneLandscape", typeof(bool), typeof(NavigationButton), null);

        public NavigationButtonDirection Direction
        {
            get { return (NavigationButtonDirection)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        public string TopShadowClip
        {
            get { return (string)GetValue(TopShadowClipProperty); }
            set { SetValue(TopShadowClipProperty, value); }
        }

        public string Shape
        {
            get { return (string)GetValue(ShapeProperty); }
            set { SetValue(ShapeProperty, value); }
        }

        public bool HeightForIphoneLandscape
        {
            get { return (bool)GetValue(HeightForIphoneLandscapeProperty); }
            set { SetValue(HeightForIphoneLandscapeProperty, value); }
        }

        /// <summary>
        /// Transitions are enabled for both states; any other enum value falls to default and
        /// leaves the current state as it is.
        /// </summary>
        public void SetDirectionState()
        {
            switch (Direction)
            {
                case NavigationButtonDirection.Left:
                    VisualStateManager.GoToState(this, "PointLeft", true);
                break;

                case NavigationButtonDirection.Right:
                    VisualStateManager.GoToState(this, "PointRight", true);
                break;

                default:
                break;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            // Shape and TopShadowClip are computed only in this handler, so they stay null until
            // layout first reports a size.
            SizeChanged += NavigationButtonSizeChanged;
            
            SetDirectionState();
        }

        private void NavigationButtonSizeChanged(object sender, SizeChangedEventArgs e)
        {
            double w = e.NewSize.Width;
            // One pixel comes off the height before any geometry is derived. Example: a 100 by 42
            // button gives h 41, arrowHeight floor(41 / 5.75) = 7, half height 20.5, and {3}, {4},
            // {6} become 95, 36 and 34.
            double h = e.NewSize.Height - 1;
            double arrowHeight = Math.Floor(h / 5.75);

            // string.Format uses the current culture, which may write 20.5 as 20,5; replacing
            // commas restores the dot that path markup expects, and the templates contain no
            // commas of their own.
            Shape = string.Format(ShapeFormat, w, h, h / 2, w - 5, h - 5, arrowHeight, h - arrowHeight).Replace(",", ".");
            TopShadowClip = string.Format(TopShadowClipFormat, w, w / 2, h / 2).Replace(",", ".");
        }

        /// <summary>
        /// The as-cast and null check ignore any object that is not a NavigationButton.
        /// </summary>
        private static void DirectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = d as NavigationButton;
            if (button != null)
            {
                button.SetDirectionState();
            }
        }
    }
}
