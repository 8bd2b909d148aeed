/*
 * Builds an IProjectSubFolderPicker for the given Project.
 */
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services
{
    public interface IProjectSubFolderPickerCreator
    {
        IProjectSubFolderPicker CreateFor(Project project);
    }
}
