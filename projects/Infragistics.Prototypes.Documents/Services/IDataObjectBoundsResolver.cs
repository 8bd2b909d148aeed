using System.Windows;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>Gives the bounds of a model in the tree's coordinates.</summary>
    public interface IDataObjectBoundsResolver
    {
        Rect GetBounds(DataObject o);
    }
}
