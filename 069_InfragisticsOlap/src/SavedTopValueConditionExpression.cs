namespace Infragistics.Olap
{
    internal class SavedTopValueConditionExpression : SavedValueConditionExpression
      {
        internal SavedTopValueConditionExpression()
        {}

        /// <summary>
        /// Boolean setting stored with the measure name and value inherited from the saved value
        /// condition.
        /// </summary>
        internal bool IsTop
        {
            get;
            set;
        }
    }
}
