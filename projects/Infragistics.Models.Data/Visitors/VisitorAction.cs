namespace Infragistics.Models.Data.Visitors
{
    /// <summary>
    /// Determines what the visitor action should do.
    /// </summary>
    public class VisitorAction
    {
        /// <summary>
        /// Continue on visiting the rest of the object hierarchy.
        /// </summary>
        public static readonly VisitorAction Continue = new VisitorAction(null);

        /// <summary>
        /// Skip visiting the subsequent object hierarchy, and any siblings in this level.
        /// </summary>
        public static readonly VisitorAction Skip = new VisitorAction(null);

        readonly object _result;

        internal VisitorAction(object result)
        {
            _result = result;
        }

        internal object Result
        {
            get { return _result; }
        }

        internal bool IsResult
        {
            get { return !IsSkip && !IsContinue; }
        }

        internal bool IsSkip
        {
            get { return object.ReferenceEquals(this, Skip); }
        }

        internal bool IsContinue
        {
            get { return object.ReferenceEquals(this, Continue); }
        }

        /// <summary>
        /// Return a value from a data visitor class to return from calling the visitor class or method.
        /// </summary>
        public static VisitorAction Return(object result)
        {
            return new VisitorAction(result);
        }
    }
}
