/*
 * Returns the files of a given project that hold custom controls.
 */
using System.Collections.Generic;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
    public interface ICustomControlServices
    {
        IEnumerable<File> GetProjectCustomControls(Project project);
    }
}
