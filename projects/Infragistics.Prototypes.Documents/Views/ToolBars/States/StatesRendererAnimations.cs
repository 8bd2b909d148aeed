/*
 * Fades and recolours targets and connectors in the states view by handing small timed animations,
 * together with the renderer, to an AnimationManager. Each animation overrides Update, which
 * receives a normalized time and writes Opacity, BorderColor, BorderThickness or StrokeColor
 * straight onto the shared visuals that StatesRenderer reads when it draws. AnimateChangeSelection
 * chains an unselect and a select so the old selection fades out before the new one fades in.
 */
using System.Windows.Media;
using Infragistics.Prototypes.Rendering;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public static class StatesRendererAnimations
    {
        #region AddTarget

        private class AddTargetAnimation : AnimationBase
        {
            /// <summary>
            /// Fade-in length passed to the base as the duration, with no delay.
            /// </summary>
            private const int Duration = 3500;

            private readonly ConnectorVisual _connector;
            private readonly TargetVisual _target;

            public AddTargetAnimation(ConnectorVisual connector, TargetVisual target)
                : base(0, Duration)
            {
                _connector = connector;
                _target = target;
            }

            protected override void Update(long elapsed, double normalizedTime)
            {
                // Connector and target get the same value, so both fade in together.
                _connector.Opacity = normalizedTime;
                _target.Opacity = normalizedTime;
            }
        }

        public static void AnimateAddTarget(StatesRenderer renderer, AnimationManager manager, ConnectorVisual connector, TargetVisual target)
        {
            manager.BeginAnimation(renderer, new AddTargetAnimation(connector, target));
        }

        #endregion // AddTarget

        #region AddConnector

        private class AddConnectorAnimation : AnimationBase
        {
            private const int Duration = 3500;

            private readonly ConnectorVisual _connector;

            public AddConnectorAnimation(ConnectorVisual connector)
                : base(0, Duration)
            {
                _connector = connector;
            }

            protected override void Update(long elapsed, double normalizedTime)
            {
                _connector.Opacity = normalizedTime;
            }
        }

        public static void AnimateAddConnector(StatesRenderer renderer, AnimationManager manager, ConnectorVisual connector)
        {
            manager.BeginAnimation(renderer, new AddConnectorAnimation(connector));
        }

        #endregion // AddConnector

        #region RemoveTarget

        private class RemoveTargetAnimation : AnimationBase
        {
            private const int Duration = 2000;

            private readonly ConnectorVisual _connector;
            private readonly TargetVisual _target;

            public RemoveTargetAnimation(ConnectorVisual connector, TargetVisual target)
                : base(0, Duration)
            {
                _connector = connector;
                _target = target;
            }

            protected override void Update(long elapsed, double normalizedTime)
            {
                // The connector may be null so that a target without one can still be removed; the
                // target itself must not be null.
                if (_connector != null)
                {
                    _connector.Opacity = 1 - normalizedTime;
                }
                _target.Opacity = 1 - normalizedTime;
            }
        }

        public static void AnimateRemoveTarget(StatesRenderer renderer, AnimationManager manager, ConnectorVisual connector, TargetVisual target)
        {
            manager.BeginAnimation(renderer, new RemoveTargetAnimation(connector, target));
        }

        #endregion // RemoveTarget

        #region RemoveConnector

        private class RemoveConnectorAnimation : AnimationBase
        {
            private const int Duration = 2000;

            private readonly ConnectorVisual _connector;

            public RemoveConnectorAnimation(ConnectorVisual connector)
                : base(0, Duration)
            {
                _connector = connector;
            }

            protected override void Update(long elapsed, double normalizedTime)
            {
                _connector.Opacity = 1 - normalizedTime;
                // Once the fade completes, opacity is set back to 1; this runs only if the last
                // tick reports exactly 1.
                if (normalizedTime == 1)
                {
                    _connector.Opacity = 1;
                }
            }
        }

        public static void AnimateRemoveConnector(StatesRenderer renderer, AnimationManager manager, ConnectorVisual connector)
        {
            manager.BeginAnimation(renderer, new RemoveConnectorAnimation(connector));
        }

        #endregion // RemoveConnector

        #region Select

        private class UnselectAnimation : AnimationBase
        {
            private readonly ConnectorVisual _connector;
            private readonly TargetVisual _target;

            public UnselectAnimation(ConnectorVisual connector, TargetVisual target, long delay, long duration)
                : base(delay, duration)
            {
                _connector = connector;
                _target = target;
            }

            protected override void Update(long elapsed, double normalizedTime)
            {
                // Interpolates from the current BorderColor each tick rather than from a fixed
                // start, so it closes in faster than linear: a channel at 200 heading to 0 is 100
                // at time 0.5 and then 40 at time 0.6.
                _target.BorderColor = InterpolateColor(_target.BorderColor, _target.DefaultBorderColor, normalizedTime);
                if (_connector != null)
                {
                    // The connector starts from the flow's selected colour rather than from its
                    // current stroke.
                    _connector.StrokeColor = InterpolateColor(_target.Flow.SelectedColor, _connector.DefaultStrokeColor, normalizedTime);
                }
                // Thickness returns to its default only at the final tick, so the thick border
                // stays while the colour fades.
                if (normalizedTime == 1)
                {
                    _target.BorderThickness = _target.DefaultBorderThickness;
                }
            }
        }

        private class SelectAnimation : AnimationBase
        {
            private readonly ConnectorVisual _connector;
            private readonly TargetVisual _target;

            public SelectAnimation(ConnectorVisual connector, TargetVisual target, long delay, long duration)
                : base(delay, duration)
            {
                _connector = connector;
                _target = target;
            }

            protected override void Update(long elapsed, double normalizedTime)
            {
                _target.BorderColor = InterpolateColor( _target.DefaultBorderColor, _target.Flow.SelectedColor, normalizedTime);
                // Thickness jumps to the selected value on the first tick while only the colour is
                // interpolated.
                _target.BorderThickness = _target.Flow.SelectedThickness;
                if (_connector != null)
                {
                    _connector.StrokeColor = InterpolateColor(_connector.DefaultStrokeColor, _target.Flow.SelectedColor, normalizedTime);
                }
            }
        }

        /// <summary>
        /// Returns the handles from BeginAnimation: two when there was an old target, one
        /// otherwise.
        /// </summary>
        public static IAnimation[] AnimateChangeSelection(StatesRenderer renderer, AnimationManager manager, ConnectorVisual oldSelectedConnector, TargetVisual oldSelectedTarget, ConnectorVisual newSelectedConnector, TargetVisual newSelectedTarget, long delay, double speed)
        {
            // Both phases last 1200 times speed, so speed 0.5 gives 600 each; select starts at
            // delay + unselectDuration, right after unselect ends.
            int unselectDuration = (int)(1200 * speed);
            int selectDuration = (int)(1200 * speed);

            if (oldSelectedTarget != null)
            {
                return new IAnimation[] 
                { 
                    manager.BeginAnimation(renderer, new UnselectAnimation(oldSelectedConnector, oldSelectedTarget, delay, unselectDuration)),
                    manager.BeginAnimation(renderer, new SelectAnimation(newSelectedConnector, newSelectedTarget, delay + unselectDuration, selectDuration))
                };
            }
            else
            { 
                // With no previous target the select still starts at delay + unselectDuration,
                // keeping the same timing as a change; newSelectedTarget must not be null because
                // SelectAnimation uses it on every tick.
                return new IAnimation[] 
                { 
                    manager.BeginAnimation(renderer, new SelectAnimation(newSelectedConnector, newSelectedTarget, delay + unselectDuration, selectDuration))
                };
            }
        }

        #endregion // Select

        #region Utilities

        /// <summary>
        /// Linear blend per channel, truncated by the byte cast: alpha going from 255 towards 0 at
        /// x = 0.5 gives 127.5, stored as 127.
        /// </summary>
        private static Color InterpolateColor(Color from, Color to, double x)
        {
            var a = (byte)(from.A + (to.A - from.A) * x);
            var r = (byte)(from.R + (to.R - from.R) * x);
            var g = (byte)(from.G + (to.G - from.G) * x);
            var b = (byte)(from.B + (to.B - from.B) * x);
            return Color.FromArgb(a, r, g, b);
        }
        #endregion // Utiltities
    }
}
