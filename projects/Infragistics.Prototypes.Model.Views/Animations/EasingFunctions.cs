namespace Infragistics.Prototypes.Model.Views.Animations {
    using System.Collections.Generic;
    using System.Linq;

    public static class EasingFunctions {
        #region Private members

        private static readonly Easing _None;
        private static readonly Easing _QuadraticInOut;
        private static readonly Easing _QuadraticIn;
        private static readonly Easing _QuadraticOut;
        private static readonly Easing _EaseInCircle;
        private static readonly Easing _EaseOutCircle;
        private static readonly Easing _EaseInOutCircle;
        private static readonly Dictionary<string, Easing> _AvailableEasings;

        #endregion

        static EasingFunctions() {
            _None = new Easing("None", new NoneEasing());
            // Instances named by the static properties are stored in fields so that the dictionary
            // and the properties return the same object.
            _QuadraticInOut = new Easing("QuadraticEase,EaseInOut", new QuadraticEasing { Mode = EasingMode.EaseInOut });
            _QuadraticIn = new Easing("QuadraticEase,EaseIn", new QuadraticEasing { Mode = EasingMode.EaseIn });
            _QuadraticOut = new Easing("QuadraticEase,EaseOut", new QuadraticEasing { Mode = EasingMode.EaseOut });
            _EaseInCircle = new Easing("CircleEase,EaseIn", new CircleEasing { Mode = EasingMode.EaseIn });
            _EaseOutCircle = new Easing("CircleEase,EaseOut", new CircleEasing { Mode = EasingMode.EaseOut });
            _EaseInOutCircle = new Easing("CircleEase,EaseInOut", new CircleEasing { Mode = EasingMode.EaseInOut });

            // Names must be unique, or ToDictionary throws and the type initializer fails.
            var easings = new[] {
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
                                    _QuadraticInOut, 
                                };
            _AvailableEasings = easings.ToDictionary(easing => easing.Name);
        }

        /// <summary>
        /// Gets an enumerable collection of all the easings.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Easing> AvailableEasings {
            get { return _AvailableEasings.Values; } 
        }

        #region Inner helper classes
        
        private abstract class BaseEasing : IEasing {
            #region IEasing

            /// <summary>
            /// EaseOut mirrors the curve: 1 - f(1 - t). EaseInOut joins two half-size copies; for
            /// quadratic at t = 0.25 this gives (0.5²)/2 = 0.125, and at t = 0.75 it gives 1 -
            /// 0.125 = 0.875.
            /// </summary>
            public double Ease(double normalizedTime) {
                switch (Mode) {
                    case EasingMode.EaseIn: return this.PerformEase(normalizedTime);
                    case EasingMode.EaseOut: return 1.0 - this.PerformEase(1.0 - normalizedTime);
                    default:
                        // Both halves give 0.5 at t = 0.5, so the curve is continuous there.
                        if (normalizedTime >= 0.5) {
                            return (1.0 - this.PerformEase((1.0 - normalizedTime) * 2.0)) / 2.0 + 0.5;
                        }
                        return this.PerformEase(normalizedTime * 2.0) / 2.0;
                }
            }

            /// <summary>
            /// Gets the <see cref="EasingMode">mode</see> of this function.
            /// </summary>
            public EasingMode Mode { get; set; }

            #endregion

            protected abstract double PerformEase(double normalizedTime);
        }

        private class NoneEasing : BaseEasing {
            /// <summary>
            /// Linear in every mode because f(t) = t, so the mode chosen here does not change the
            /// result.
            /// </summary>
            public NoneEasing() {
                Mode = EasingMode.EaseInOut;
            }
            protected override double PerformEase(double normalizedTime) {
                return normalizedTime;
            }
        }

        private class QuadraticEasing : BaseEasing {
            #region BaseEasingFunction
            protected override double PerformEase(double normalizedTime) {
                return normalizedTime * normalizedTime;
            }
            #endregion
        }

        private class CircleEasing : BaseEasing {
            #region BaseEasingFunction

            protected override double PerformEase(double normalizedTime) {
                // Clamped so that Sqrt never gets a negative argument, which would give NaN.
                normalizedTime = System.Math.Max(0.0, System.Math.Min(1.0, normalizedTime));
                return 1.0 - System.Math.Sqrt(1.0 - (normalizedTime * normalizedTime));
            }

            #endregion
        }

        private class CubicEasing : BaseEasing {
            #region BaseEasingFunction

            protected override double PerformEase(double normalizedTime) {
                return normalizedTime * normalizedTime * normalizedTime;
            }

            #endregion
        }
        #endregion


        /// <summary>
        /// Gets the <see cref="Easing"/> instance that was created for the specified function name.
        /// </summary>
        /// <param name="name">The name of the easing function.</param>
        /// <returns>The easing function for the specified func name.</returns>
        public static Easing GetEasing(string name) {
            // Case-sensitive exact match; unknown names throw KeyNotFoundException.
            return _AvailableEasings[name];
        }

      
        /// <summary>
        /// Returns an <see cref="Easing"/> instance that provides linear easing functionality.
        /// </summary>
        /// <value>The linear easing function.</value>
        public static Easing None {
            get { return _None; }
        }

        /// <summary>
        /// Returns an <see cref="Easing"/> instance for an ease-in easing that uses squared math in the easing function.
        /// </summary>
        /// <value>The quadratic ease-in function.</value>
        public static Easing QuadraticIn {
            get { return _QuadraticIn; }
        }

        /// <summary>
        /// Returns an <see cref="Easing"/> instance for an ease-out easing that uses squared math in the easing function.
        /// </summary>
        public static Easing QuadraticOut {
            get { return _QuadraticOut; }
        }

        /// <summary>
        /// Returns an <see cref="Easing"/> instance for an ease-in-out easing that uses squared math in the easing function.
        /// </summary>
        public static Easing QuadraticInOut {
            get { return _QuadraticInOut; }
        }

        /// <summary>
        /// Returns an <see cref="Easing"/> instance for an easing that uses circular math to accomplish the easing.
        /// </summary>
        /// <value>The circle easing function.</value>
        public static Easing EaseInCircle {
            get { return _EaseInCircle; }
        }

        public static Easing EaseOutCircle {
            get { return _EaseOutCircle; }
        }

        public static Easing EaseInOutCircle {
            get { return _EaseInOutCircle; }
        }
    }
}
