/*
 * Holds a float range as a lower and an upper limit and clamps values into it.
 * QuickImage.GetBounds in this document returns one whose two limits are equal, which fixes a
 * width.
 */
namespace Infragistics.Documents.Reports.Report
{
    internal class Bounds
    {
        #region Member Variables

        /// <summary>
        /// Both limits start at 0 when the parameterless constructor is used, so Fit returns 0 for
        /// every input until Min or Max is set.
        /// </summary>
        float _min;
        float _max;

        #endregion Member Variables

        #region Construction

        /// <summary>
        /// Initializes a new instance of the Bounds class.
        /// </summary>
        public Bounds() { }

        /// <summary>
        /// Initializes a new instance of the Bounds class.
        /// </summary>
        /// <param name="min">Minimal value.</param>
        /// <param name="max">Maximal value.</param>
        public Bounds(float min, float max)
        {
            _min = min;
            _max = max;
        }

        #endregion Construction

        #region Properties

        #region Max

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

        #region Fit
        /// <summary>
        /// Clamps against the upper limit first and then the lower one. With Bounds(10, 20),
        /// Fit(25) gives 20 and Fit(5) gives 10. If Min exceeds Max, the lower limit wins: with Min
        /// 30 and Max 20, Fit(25) becomes 20 and then 30.
        /// </summary>
        public float Fit(float value)
        {
            if (value > _max)
                value = _max;
            if (value < _min)
                value = _min;

            return value;
        }
        #endregion Fit
        #endregion Methods
    }
}
