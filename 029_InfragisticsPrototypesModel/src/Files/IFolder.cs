/*
 * A file container that also holds a data collection of File objects.
 */
using System.Dynamic;
using Infragistics.Models.Data;
#pragma warning disable 1591

namespace Infragistics.Prototypes.Model.Files
{
    public interface IFolder : IFileContainer
    {
        DataCollection<File> Files { get; }
    }
}
