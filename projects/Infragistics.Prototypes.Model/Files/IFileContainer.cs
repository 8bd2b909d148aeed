using System;

namespace Infragistics.Prototypes.Model.Files
{
    /// <summary>
    /// A data object that holds files: a project or a folder; the parent of every file.
    /// </summary>
    public interface IFileContainer
    {
    }
}
