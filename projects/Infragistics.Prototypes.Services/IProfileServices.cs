using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Base of IEnvironmentServices. It covers reading and saving the profile, plus per-project
    /// options stored in the user's profile files.
    /// </summary>
    public interface IProfileServices
    {
        /// <summary>
        /// Gets the profile object
        /// </summary>
        Profile GetProfile();

        /// <summary>
        /// Saves the profile object with optionally an especified description
        /// </summary>
        void SaveProfile(string description = null);

        /// <summary>
        /// Returns an object with multiple methods related to a project options. The specific options are persisted in users's profile files
        /// </summary>
        IProjectOptions GetProjectOptions(Project project);
    }
}
