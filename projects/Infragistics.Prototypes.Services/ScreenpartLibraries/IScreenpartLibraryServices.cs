using System.Collections.Generic;
using System.Threading.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.ScreenpartLibraries
{
    /// <summary>
    /// Finds screenpart libraries (in the global lookup folder or by browsing) and imports them into a project.
    /// </summary>
    public interface IScreenpartLibraryServices
    {
        File Browse();

        void ChangeGlobalLookupLocation(Folder location);

        Folder GetGlobalLookupLocation();

        IEnumerable<File> GetAvailableLibraries();

        Task<ImportResult> Import(Project project, File library, Folder targetFolder);

        File InlcudeInGlobalLookupLocation(File library);
    }
}
