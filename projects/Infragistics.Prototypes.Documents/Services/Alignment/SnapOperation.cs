namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    using System;
    using Model.Primitives;

    /// <summary>Represents a particular operation to apply to a <see cref="Bounds"/> object.</summary>
    public class SnapOperation : ISnapOperation
    {
        #region Member Variables

        private readonly int _targetValue;
        private readonly double _magnitude;
        private readonly Target _targetType;
        private readonly byte _priority;
        /// <summary>
        /// These functions are indexed by the Target value, so their order must match the enum
        /// order exactly; adding a new Target requires adding its function in the same position.
        /// </summary>
        private static readonly Func<Bounds, int, Bounds>[] _ApplyFunctions =
            new Func<Bounds, int, Bounds>[]
            {
                ApplyX,
                ApplyY,
                ApplyLeft,
                ApplyRight,
                ApplyTop,
                ApplyBottom,
                ApplyNone
            };

        #endregion // Member Variables

        #region Target enum definition

        /// <summary>Identifies the portion of the value that this operation aims to change.</summary>
        public enum Target
        {
            /// <summary>
            /// Indicates that the operation alters <see cref="Bounds.Left"/> <b>and</b> <see cref="Bounds.Right"/>.
            /// </summary>
            X,
            /// <summary>
            /// Indicates that the operation alters <see cref="Bounds.Top"/> <b>and</b> <see cref="Bounds.Bottom"/>.
            /// </summary>
            Y,
            /// <summary>
            /// Indicates that the operation alters <see cref="Bounds.Left"/> and <see cref="Bounds.Width"/>.
            /// </summary>
            Left,
            /// <summary>
            /// Indicates that the operation alters <see cref="Bounds.Width"/>.
            /// </summary>
            Right,
            /// <summary>
            /// Indicates that the operation alters <see cref="Bounds.Top"/> and <see cref="Bounds.Height"/>.
            /// </summary>
            Top,
            /// <summary>
            /// Indicates that the operation alters <see cref="Bounds.Height"/>.
            /// </summary>
            Bottom,
            /// <summary>
            /// Indicates that the value should remain untouched. This operation exists so that it's possible
            /// for an operation to "request" that the value not be altered, i.e. center alignment will request
            /// that the drag not be performed on an element that does not have its center near another's.
            /// </summary>
            None
        }

        /// <summary>Global count for that over the <see cref="Target"/> enum.</summary>
        public static readonly int TargetCount = Enum.GetValues(typeof(Target)).Length;

        #endregion // Target enum definition

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="SnapOperation"/> class.</summary>
        /// <param name="targetType">The target type that is to be operated on.</param>
        /// <param name="targetValue">The actual value to set to that will align as expected.</param>
        /// <param name="magnitude">The magnitude of the operation. The magnitude determines which operation wins
        /// out over another when multiple of the same <see cref="Target"/> type are actaully specified.
        /// The lower the magnitude, the closer to the execution point.</param>
        public SnapOperation(Target targetType, int targetValue, double magnitude)
            : this(targetType, targetValue, magnitude, 0)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="SnapOperation"/> class.</summary>
        /// <param name="targetType">The target type that is to be operated on.</param>
        /// <param name="targetValue">The actual value to set to that will align as expected.</param>
        /// <param name="magnitude">The magnitude of the operation. The magnitude determines which operation wins
        /// out over another when multiple of the same <see cref="Target"/> type are actaully specified.
        /// The lower the magnitude, the closer to the execution point.</param>
        /// <param name="priority">The priority that this operation has for execution. The higher numbers are executed
        /// before lower numbers. The operations with highest priority execute first.</param>
        public SnapOperation(Target targetType, int targetValue, double magnitude, byte priority)
        {
            _targetType = targetType;
            _targetValue = targetValue;
            _magnitude = magnitude;
            _priority = priority;
        }

        #endregion // Constructor

        #region ISnapOperation Members

        #region Priority

        /// <inheritdoc />
        public byte Priority
        {
            get { return _priority; }
        }

        #endregion // Priority

        #region ParentBlock

        /// <inheritdoc />
        public SnapOperationBlock ParentBlock { get; set; }

        #endregion // ParentBlock

        #region TargetType

        /// <inheritdoc />
        public Target TargetType
        {
            get { return _targetType; }
        }

        #endregion // TargetType

        #region TargetValue

        /// <inheritdoc />
        public int TargetValue
        {
            get { return _targetValue; }
        }

        #endregion // TargetValue

        #region Magnitude

        /// <inheritdoc />
        public double Magnitude
        {
            get { return _magnitude; }
        }

        #endregion // Magnitude

        #endregion // ISnapOperation Members

        #region Public Methods

        #region Apply

        /// <inheritdoc/>
        public Bounds Apply(Bounds bounds)
        {
            // An out-of-range Target value would throw IndexOutOfRangeException here.
            return _ApplyFunctions[(int)_targetType].Invoke(bounds, TargetValue);
        }

        #endregion // Apply

        #endregion // Public Methods

        #region Methods

        /// <summary>
        /// Keeps the right edge fixed: with Right 100 and target 40, the width becomes 60 and Left
        /// becomes 40.
        /// </summary>
        private static Bounds ApplyLeft(Bounds bounds, int targetValue)
        {
            return bounds.ResizeTo(bounds.Right - targetValue, bounds.Height)
                    .MoveTo(targetValue, bounds.Top);
        }

        /// <summary>
        /// Keeps the left edge fixed: with Left 10 and target 50, the width becomes 40.
        /// </summary>
        private static Bounds ApplyRight(Bounds bounds, int targetValue)
        {
            return bounds.ResizeTo(targetValue - bounds.Left, bounds.Height);
        }

        /// <summary>
        /// Keeps the bottom edge fixed and moves the top to the target, changing the height.
        /// </summary>
        private static Bounds ApplyTop(Bounds bounds, int targetValue)
        {
            return bounds.ResizeTo(bounds.Width, bounds.Bottom - targetValue)
                    .MoveTo(bounds.Left, targetValue);
        }

        private static Bounds ApplyBottom(Bounds bounds, int targetValue)
        {
            return bounds.ResizeTo(bounds.Width, targetValue - bounds.Top);
        }

        /// <summary>
        /// Moves the element with its size unchanged; Right moves together with Left.
        /// </summary>
        private static Bounds ApplyX(Bounds bounds, int targetValue)
        {
            return bounds.MoveTo(targetValue, bounds.Top);
        }

        private static Bounds ApplyY(Bounds bounds, int targetValue)
        {
            return bounds.MoveTo(bounds.Left, targetValue);
        }

        private static Bounds ApplyNone(Bounds bounds, int targetValue)
        {
            return bounds;
        }

        #endregion // Methods
    }
}
