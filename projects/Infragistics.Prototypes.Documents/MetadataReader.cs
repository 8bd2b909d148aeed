using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// Reads the design metadata that a data type (or one of its base types) carries: sizes,
    /// resize rules and the like that the designers follow.
    /// </summary>
    public static class MetadataReader
    {
        public static DesignMetadata GetDesignMetadata(DataObject model)
        {
            return model == null ? null : GetDesignMetadata(model.GetDataType());
        }

        public static DesignMetadata GetDesignMetadata(DataType type)
        {
            return type == null ? null : type.GetMetadata<DesignMetadata>();
        }
    }
}
