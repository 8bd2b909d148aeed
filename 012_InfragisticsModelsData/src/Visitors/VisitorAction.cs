namespace Infragistics.Models.Data.Visitors
{
    /// <summary>
    /// Describes an action to perform in response to a visit.
    /// </summary>
    public class VisitorAction
    {
        /// <summary>
        /// A result that ends processing with no return value.
        /// </summary>
        public static readonly object NoResult = new object();

        /// <summary>
        /// An action that continues visiting and returns no results.
        /// </summary>
        public static readonly VisitorAction Continue = new VisitorAction(NoResult);

        /// <summary>
        /// An action that continues visiting but skips the children of the current object.
        /// </summary>
        public static readonly VisitorAction Skip = new VisitorAction(NoResult);

        private readonly object _result;

        internal VisitorAction(object result)
        {
            _result = result;
        }

        /// <summary>
        /// Any value counts as a result, null included, except NoResult itself.
        /// </summary>
        public static VisitorAction Return(object result)
        {
            return new VisitorAction(result);
        }

        internal object Result
        {
            get { return _result; }
        }

        internal bool IsResult
        {
            // Continue and Skip both hold NoResult, so neither counts as a result.
            get { return !ReferenceEquals(_result, NoResult); }
        }

        internal bool IsSkip
        {
            get { return !ReferenceEquals(_result, Skip); }
        }

        internal bool IsContinue
        {
            get { return ReferenceEquals(this, Continue); }
        }
    }
}
