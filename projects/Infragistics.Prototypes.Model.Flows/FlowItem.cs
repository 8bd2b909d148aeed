namespace Infragistics.Prototypes.Model.Flows
{
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using Infragistics;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model;
    using Infragistics.Models.Data.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract partial class FlowItem
        : DataObject
    {
        /// <summary>
        /// Describes the object type of the <see cref="FlowItem"/> class.
        /// </summary>
        public new static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Flows",
            "FlowItem",
            Infragistics.Models.Data.DataTypeKind.Class,
            typeof(FlowItem),
            typeof(DataObject),
            null,
            DataObjectImpl.ThrowCreateInstanceNotSupported,
            LoadTypeMembers,
            null
            );

        #region Members

        /// <summary>
        /// Describes the <see cref="Flow"/> data property.
        /// </summary>
        public static readonly DataProperty FlowProperty = DataProperty.Create(DataTypeInstance, "Flow", typeof(Flow), null, (DataPropertyFlags)74);

        #endregion

        #region Constructors

        /// <summary>
        /// Called when the instance is initialized.
        /// </summary>
        partial void OnInitialized();

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowItem"/> class.
        /// </summary>
        public FlowItem()
        {
            OnInitialized();
        }

        #endregion

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;

            collection.Add(FlowProperty);
        }
    }
}
