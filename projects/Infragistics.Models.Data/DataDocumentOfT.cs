namespace Infragistics.Models.Data
{
    /// <summary>
    /// Represents a strongly typed data object document.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="Root"/> in the document.</typeparam>
    public class DataDocument<T> : DataDocument
        where T : DataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataDocument{T}"/> class.
        /// </summary>
        /// <param name="root">The root of the data object tree.</param>
        public DataDocument(T root)
            : base(root)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataDocument{T}"/> class.
        /// </summary>
        /// <param name="root">The root of the data object tree.</param>
        /// <param name="generateUuids"><c>true</c> to generate uuids for all objects.</param>
        public DataDocument(T root, bool generateUuids)
            : base(root, generateUuids)
        { }

        #region Public Members

        #region Root

        /// <summary>
        /// Returns the pdm object which is the root of the object tree.
        /// </summary>
        public T Root
        {
            // Both constructors take a T root and RootObject never changes, so this cast always
            // succeeds.
            get { return (T)this.RootObject; }
        }
        #endregion // Root
        #endregion // Public Members
    }
}
