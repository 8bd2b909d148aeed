namespace Infragistics.Olap
{
    internal class SavedLabelConditionExpression : SavedFilterExpressionBase
    {
        internal SavedLabelConditionExpression()
        {
        }

        /// <summary>
        /// Adds a text value to the level, hierarchy and condition fields of the base expression.
        /// </summary>
        internal string Value { get; set; }
    }
}
