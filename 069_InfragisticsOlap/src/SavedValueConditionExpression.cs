namespace Infragistics.Olap
{
    internal class SavedValueConditionExpression : SavedFilterExpressionBase
    {
        internal SavedValueConditionExpression()
        {
        }

        /// <summary>
        /// Adds a measure name and a double value to the level, hierarchy and condition fields of
        /// the base expression.
        /// </summary>
        internal string MeasureName { get; set; }

        internal double Value { get; set; }
    }
}
