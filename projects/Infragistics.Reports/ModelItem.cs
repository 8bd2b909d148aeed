namespace Infragistics.Reports
{
    using System.Collections.Specialized;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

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

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            DataMembers.Write(this, writer);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty property, bool createDefaultInstance)
        {
            object value;
            return DataMembers.TryGet(this, property, out value) ? value : base.GetValue(property, createDefaultInstance);
        }

        protected override void SetValue(DataProperty property, object value)
        {
            if (!DataMembers.TrySet(this, property, value))
            {
                base.SetValue(property, value);
            }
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
