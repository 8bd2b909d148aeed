namespace Infragistics.Prototypes.Model.Views.Animations {
    using Infragistics.Models.Data;

    /// <summary>
    /// Represents an easing function.
    /// </summary>
    public class Easing {
        private readonly string _name;
        private readonly IEasing _function;

        /// <summary>
        /// Initialize a new instance of the <see cref="Easing"/> class.
        /// </summary>
        /// <param name="name">The name to use for this function.</param>
        /// <param name="function">The function to use in the easing.</param>
        public Easing(string name, IEasing function) {
            // The name is the key used by EasingFunctions and by EasingDataType when it serializes
            // the value.
            _name = name;
            _function = function;
        }

        /// <summary>
        /// Get the name of this easing function.
        /// </summary>
        public string Name {
            get { return _name; }
        }

        /// <summary>
        /// Gets the <see cref="EasingMode">mode</see> of this function.
        /// </summary>
        public EasingMode Mode {
            // Reads the mode through the function, so a null function throws here and in Ease.
            get { return _function.Mode; }
        }

        /// <summary>
        /// Returns the normalized value for the easing function for the specified normalized time.
        /// </summary>
        /// <param name="normalizedTime">The normalized time, should be between 0.0 and 1.0.</param>
        /// <returns>A double that is the normalized value for the easing function at the specified normalized time.</returns>
        public double Ease(double normalizedTime) {
            return _function.Ease(normalizedTime);
        }
    }

    public class EasingDataType : DataPrimitiveType<Easing> {
        public static readonly EasingDataType Instance = new EasingDataType();

        /// <summary>
        /// Parses specified string representation of the value.
        /// </summary>
        /// <param name="availableEasing">The string representation of the easing.</param>
        /// <returns>Easing instance.</returns>
        protected override Easing ValueFromString(string availableEasing) {
            // An unknown name throws KeyNotFoundException from the dictionary lookup.
            return EasingFunctions.GetEasing(availableEasing);
        }

        /// <summary>
        /// Converts to specified value to its string representation.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The string representation of the specified value.</returns>
        protected override string ValueToString(Easing value) {
            // Round-trips only for instances registered in EasingFunctions; the "Reverse" easings
            // made during rollback do not parse back.
            return value.Name;
        }
    }
}
