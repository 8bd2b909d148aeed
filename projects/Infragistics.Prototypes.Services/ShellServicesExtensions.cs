/*
 * Wraps the callback-based Open and OpenAndActivate of IShellServices as tasks.
 * AsyncCallbackExtensions.Adapt supplies the callback and completes the returned task with the
 * opened DataObject.
 */
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// <see cref="IShellServices"/> extensions.
    /// </summary>
    public static class ShellServicesExtensions
    {
        public static Task<DataObject> OpenAsync(this IShellServices services,
            File file,
            RepositoryOptions options)
        {
            // Adapt hands in the callback, which is passed as the last argument of Open.
            return AsyncCallbackExtensions.Adapt<DataObject>(m => services.Open(file, options, m));
        }

        public static Task<DataObject> OpenAndActivateAsync(this IShellServices services,
            File file,
            string parameter)
        {
            return AsyncCallbackExtensions.Adapt<DataObject, File>(m => services.OpenAndActivate(file, parameter, m));
        }
    }
}
