namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views.Primitives;

    public partial class Expander
    {
        public Expander()
        {
            this.Initialize();
        }

        /// <summary>
        /// Members are listed in schema order. Capacity 4 equals the number of Add calls.
        /// </summary>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(Expander.HeaderProperty);
            collection.Add(Expander.ContentProperty);
            collection.Add(Expander.ColorProperty);
            collection.Add(Expander.IsExpandedProperty);
        }

        /// <summary>
        /// Each value matches its property's declared default, except that Content gets a new
        /// Container for every instance.
        /// </summary>
        private void Initialize()
        {
            this.Header = string.Empty;
            this.Content = new Container();
            this.Color = Colors.White;
            // _isExpanded starts false, so assigning true passes the setter's equality check and
            // is stored.
            this.IsExpanded = true;
        }

        /// <summary>
        /// Gets the data type for this Data Model object.
        /// </summary>
        /// <returns>The DataType instance, which describes the schema of the object instance.</returns>
        public override DataType GetDataType()
        {
            return Expander.DataTypeInstance;
        }
    }
}
