namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Class describing metadata reflecting
    /// how the setting of values need to be applied.
    /// </summary>
    public class SetMetadata : Infragistics.Models.Data.DataObject
    {
        /// <summary>
        /// The type information of <see cref="SetMetadata"/>: member metadata of this model are data objects.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType(
            "Infragistics.Prototypes.Model.Views.Interactions", "SetMetadata", Infragistics.Models.Data.DataTypeKind.Class,
            typeof(SetMetadata), typeof(Infragistics.Models.Data.DataObject), null, t => new SetMetadata(), null, null);

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Indicates whether the old value should merge into the new.
        /// </summary>
        public bool MergeOldValue { get; set; }

        /// <summary>
        /// Indicates at what point this set order is to be applied
        /// with respect to any other sets in the same width of operation.
        /// </summary>
        public SetOrder Order { get; set; }

        /// <summary>
        /// Creates the default metadata, which merges the old value and applies last.
        /// </summary>
        public static SetMetadata GetDefault()
        {
            // A new object on every call, so a caller may change its properties without changing
            // the default seen by others. A bare constructor leaves MergeOldValue false instead.
            return new SetMetadata
            {
                MergeOldValue = true,
                Order = SetOrder.Last,
            };
        }
    }
}
