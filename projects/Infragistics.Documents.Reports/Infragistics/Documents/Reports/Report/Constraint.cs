namespace Infragistics.Documents.Reports.Report
{
    /// <summary>
    /// Represents an information about element size constaints.
    /// </summary>
    public class Constraint
    {
        #region Member Variables

        /// <summary>
        /// Both limits are 0 by default, so Apply returns 0 until they are set.
        /// </summary>
        float _min;
        float _max;

        #endregion Member Variables

        #region Construction

        /// <summary>
        /// Initializes a new instance of the Constraint class.
        /// </summary>
        public Constraint() { }

        /// <summary>
        /// Initializes a new instance of the Constraint class.
        /// </summary>
        /// <param name="min">The minimum value.</param>
        /// <param name="max">The maximum value.</param>
        public Constraint(float min, float max)
        {
            _min = min;
            _max = max;
        }

        #endregion Construction

        #region Properties

        #region Max

        /// <summary>
        /// Gets or setsthe maximum value.
        /// </summary>
        public float Max
        {
            get
            {
                return _max;
            }
            set
            {
                _max = value;
            }
        }

        #endregion Max

        #region Min

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        public float Min
        {
            get
            {
                return _min;
            }
            set
            {
                _min = value;
            }
        }

        #endregion Min

        #endregion Properties
        #region Methods

        #region Apply
        /// <summary>
        /// Applies the constrait information to the argument value.
        /// </summary>
        /// <param name="value">The value that constrait needs to be applied on.</param>
        public float Apply(float value)
        {

            // The same order as Bounds.Fit, so Min wins when Min is greater than Max. With min 0
            // and max 100, -5 gives 0 and 120 gives 100.
            if (value > _max)
                value = _max;
            if (value < _min)
                value = _min;

            return value;
        }
        #endregion

        #endregion Methods
    }
}
