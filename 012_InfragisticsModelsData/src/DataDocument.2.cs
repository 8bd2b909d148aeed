namespace Infragistics.Models.Data {
    /// <summary>
    /// Represents a generic instance of an <see cref="DataDocument"/> and provides access to
    /// the document's root object in a generic manner.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DataDocument<T> : DataDocument where T : DataObject {

        /// <summary>
        /// Initializes a new instance of the <see cref="DataDocument{T}"/> class.
        /// </summary>
        /// <param name="root">An object to act as the document's root.</param>
        public DataDocument(T root)
            : base(root) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataDocument{T}"/> class.
        /// </summary>
        /// <param name="root">An object to act as the document's root.</param>
        /// <param name="generateUuids">Whether Uuids are to be generated for all objects in this document.</param>
        public DataDocument(T root, bool generateUuids)
            : base(root, generateUuids) {
        }

        /// <summary>
        /// Returns this document's root object cast to be of type <typeparamref name="T"/>.
        /// </summary>
        public T Root {
            // The cast holds because both constructors take a T as the root and RootObject never
            // changes after construction.
            get {
                return (T)this.RootObject;
            }
        }
    }
}
