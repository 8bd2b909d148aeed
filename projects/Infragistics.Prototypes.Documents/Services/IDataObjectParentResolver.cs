using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>Gives a model's parent in the designer tree and its position among the parent's children.</summary>
    public interface IDataObjectParentResolver
    {
        DataObject GetParent(DataObject o);

        /// <summary>The index among the parent's children, or -1.</summary>
        int GetPositionInParent(DataObject o);
    }
}
