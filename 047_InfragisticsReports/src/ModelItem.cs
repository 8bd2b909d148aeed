namespace Infragistics.Reports
{
    using System.Collections.Specialized;
    using Infragistics.Models.Data;

    /// <summary>
    /// An element of a report definition that knows the element holding it.
    /// </summary>
    public abstract class ModelItem : DataObject
    {
        public static readonly DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "ModelItem", DataTypeKind.Entity, typeof(ModelItem), typeof(DataObject), null, null, null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Gets the element holding this one; null for the report.
        /// </summary>
        public ModelItem Parent { get; internal set; }

        /// <summary>
        /// Creates a collection whose items get this element as their parent.
        /// </summary>
        protected DataCollection<T> CreateChildren<T>() where T : ModelItem
        {
            var collection = new DataCollection<T>();
            collection.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (ModelItem item in e.NewItems)
                    {
                        item.Parent = this;
                    }
                }
            };
            return collection;
        }
    }
}
