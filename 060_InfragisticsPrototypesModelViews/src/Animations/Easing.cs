using System;
using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Animations
{
    /// <summary>
    /// Encapsulates a function that defines the rate of change of an animation over time. 
    /// </summary>
    /// <remarks>
    /// Animations typically linearly interpolate between a start and end value. This class is used
    /// to define a non-linear interpolation by using a mathematical function of choice. Generally,
    /// easing functions will create the illusion of acceleration and/or deceleration of objects.
    /// </remarks>
    public class Easing
    {
        private readonly string _name;
        private readonly IEasing _function;

        /// <summary>
        /// Initializes a new instance of the <see cref="Easing" /> class with a given name and easing function.
        /// </summary>
        /// <param name="name">A friendly name used to identify the easing.</param>
        /// <param name="function">An object containing the function used to define the easing.</param>
        public Easing(string name, IEasing function)
        {
            _name = name;
            _function = function;
        }

        /// <summary>
        /// Returns the name used to identify the easing.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the <see cref="EasingMode"/> used by this instance.
        /// </summary>
        /// <value>The mode.</value>
        public EasingMode Mode
        {
            // Comes from the wrapped function, not from the name.
            get { return _function.Mode; }
        }

        /// <summary>
        /// Returns an interpolated value for an animation based on the easing and a given time value.
        /// </summary>
        /// <param name="normalizedTime">The normalized time in the range of 0 to 1.</param>
        /// <returns>The interpolation coefficient.</returns>
        public double Ease(double normalizedTime)
        {
            return _function.Ease(normalizedTime);
        }
    }

    public class EasingDataType : DataPrimitiveType<Easing>
    {
        public static readonly EasingDataType Instance = new EasingDataType();

        #region Overrides of DataPrimitiveType<Easing>

        protected override Easing ValueFromString(string availableEasing)
        {
            // An unknown name throws KeyNotFoundException. Lookup is case-sensitive.
            return EasingFunctions.GetEasing(availableEasing);
        }

        protected override string ValueToString(Easing value)
        {
            // The name is the stored form, so it must match a key registered in EasingFunctions to
            // read back.
            return value.Name;
        }

        #endregion
    }

    /// <summary>
    /// Contains all easing functions available by default.
    /// </summary>
    public static class EasingFunctions
    {
        #region Inner Types

        private abstract class BaseEasing : IEasing
        {
            public EasingMode Mode { get; set; }

            public double Ease(double normalizedTime)
            {
                // Easings created without a Mode use the enum's default value. Any mode other than
                // EaseIn or EaseOut takes the in-out branch.
                switch (Mode)
                {
                    case EasingMode.EaseIn:
                        return PerformEase(normalizedTime);

                    case EasingMode.EaseOut:
                        // Mirrored ease-in. Quadratic at t = 0.25 gives 1 − 0.75² = 0.4375.
                        return (1.0 - PerformEase(1.0 - normalizedTime));

                    default:
                        // The second half mirrors the first, and both halves meet at 0.5.
                        // Quadratic at t = 0.75 gives (1 − 0.5²) × 0.5 + 0.5 = 0.875.
                        if (normalizedTime >= 0.5)
                            return ((1.0 - PerformEase((1.0 - normalizedTime) * 2.0)) * 0.5 + 0.5);
                        // The first half compresses ease-in into 0–0.5. Quadratic at t = 0.25
                        // gives 0.5² × 0.5 = 0.125.
                        return (PerformEase(normalizedTime * 2.0) * 0.5);
                }
            }

            protected abstract double PerformEase(double normalizedTime);
        }

        private class NoneEasing : BaseEasing
        {
            public NoneEasing()
            {
                Mode = EasingMode.EaseInOut;
            }

            /// <summary>
            /// Returns its input. Every mode then maps t to t; for example, in-out at 0.75 gives (1
            /// − 0.5) × 0.5 + 0.5 = 0.75.
            /// </summary>
            protected override double PerformEase(double normalizedTime)
            {
                return normalizedTime;
            }
        }

        private class QuadraticEasing : BaseEasing
        {
            protected override double PerformEase(double normalizedTime)
            {
                return normalizedTime * normalizedTime;
            }
        }

        private class CircleEasing : BaseEasing
        {
            protected override double PerformEase(double normalizedTime)
            {
                // The clamp keeps the square root's argument non-negative. At t = 1.2, 1 − 1.44
                // would give NaN.
                normalizedTime = Math.Max(0, Math.Min(1, normalizedTime));
                // Example: t = 0.6 gives 1 − √0.64 = 0.2.
                return 1 - Math.Sqrt(1 - normalizedTime * normalizedTime);
            }
        }

        private class CubicEasing : BaseEasing
        {
            protected override double PerformEase(double normalizedTime)
            {
                return normalizedTime * normalizedTime * normalizedTime;
            }
        }

        #endregion

        private static readonly Easing _None;
        private static readonly Easing _QuadraticInOut;
        private static readonly Easing _QuadraticIn;
        private static readonly Easing _QuadraticOut;
        private static readonly Easing _EaseInCircle;
        private static readonly Easing _EaseOutCircle;
        private static readonly Easing _EaseInOutCircle;

        private static readonly Dictionary<string, Easing> _AvailableEasings;

        #region Properties

        /// <summary>
        /// An easing where the value is not interpolated.
        /// </summary>
        public static Easing None { get { return _None; } }

        /// <summary>
        /// An easing where the value is increased in a quadratic fashion from the start (ease-in).
        /// </summary>
        public static Easing QuadraticIn { get { return _QuadraticIn; } }
        /// <summary>
        /// An easing where the value is increased in a quadratic fashion at the end (ease-out).
        /// </summary>
        public static Easing QuadraticOut { get { return _QuadraticOut; } }
        /// <summary>
        /// An easing where the value is increased in a quadratic fashion near the start and end (ease-in and ease-out).
        /// </summary>
        public static Easing QuadraticInOut { get { return _QuadraticInOut; } }
        /// <summary>
        /// An easing where the value partially follows a circular function from the start (ease-in).
        /// </summary>
        public static Easing EaseInCircle { get { return _EaseInCircle; } }
        /// <summary>
        /// An easing where the value partially follows a circular function at the end (ease-out).
        /// </summary>
        public static Easing EaseOutCircle { get { return _EaseOutCircle; } }
        /// <summary>
        /// An easing where the value partially follows a circular function near the start and end (ease-in and ease-out).
        /// </summary>
        public static Easing EaseInOutCircle { get { return _EaseInOutCircle; } }

        /// <summary>
        /// Gets a list of all <see cref="Easing">Easings</see> registered by default.
        /// </summary>
        /// <value>The available easings.</value>
        public static IEnumerable<Easing> AvailableEasings { get { return _AvailableEasings.Values; } }
        
        public static Easing GetEasing(string name)
        {
            return _AvailableEasings[name];
        }

        #endregion Properties

        static EasingFunctions()
        {
            _None = new Easing("None", new NoneEasing());
            // Names are the dictionary keys and the persisted string form, so they must stay
            // unique and unchanged.
            _QuadraticInOut = new Easing("QuadraticEase,EaseInOut", new QuadraticEasing() { Mode = EasingMode.EaseInOut });
            _QuadraticIn = new Easing("QuadraticEase,EaseIn", new QuadraticEasing() { Mode = EasingMode.EaseIn });
            _QuadraticOut = new Easing("QuadraticEase,EaseOut", new QuadraticEasing() { Mode = EasingMode.EaseOut });
            _EaseInCircle = new Easing("CircleEase,EaseIn", new CircleEasing() { Mode = EasingMode.EaseIn });
            _EaseOutCircle = new Easing("CircleEase,EaseOut", new CircleEasing() { Mode = EasingMode.EaseOut });
            _EaseInOutCircle = new Easing("CircleEase,EaseInOut", new CircleEasing() { Mode = EasingMode.EaseInOut });


            var easings = new List<Easing> 
            {
                _None,
                new Easing("CircleEase", new CircleEasing()),

                new Easing("CubicEase", new CubicEasing()),
                new Easing("CubicEase,EaseIn", new CubicEasing { Mode = EasingMode.EaseIn }),
                new Easing("CubicEase,EaseOut", new CubicEasing { Mode = EasingMode.EaseOut }),
                new Easing("CubicEase,EaseInOut", new CubicEasing { Mode = EasingMode.EaseInOut }),

                _EaseInCircle,
                _EaseOutCircle,
                _EaseInOutCircle,

                _QuadraticIn,
                _QuadraticOut,
                _QuadraticInOut

            };

            // A duplicate name makes ToDictionary throw ArgumentException inside the static
            // constructor. That would leave the whole class unusable.
            _AvailableEasings = easings.ToDictionary(easing => easing.Name);
        }
    }
}
