/*
 * File container that exposes its Files collection, its owning Project and a FullName string.
 */
using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Files
{
    public interface IFolder : IFileContainer
    {
        DataCollection<File> Files { get; }

        Project Project { get; }

        String FullName { get; }
    }
}
