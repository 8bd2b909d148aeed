using System.Linq;
using System.Threading.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Provides extands of the <see cref="IEnvironmentServices"/> API to 
    /// taskified style method.
    /// </summary>
    public static class EnvironmentServicesExtensions
    {
        #region Create new objects

        /// <summary>
        /// Creates a new document of the given type.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="type">The document type.</param>
        /// <param name="baseName">An optional base name. If not set, a default naming pattern is used based on the document type.</param>
        public static Infragistics.Prototypes.Model.Files.File CreateNewDocument(this IEnvironmentServices environmentServices, DocumentType type, string baseName = null)
        {
            // A fresh project is always created to hold the document. The document is created as
            // tracked, with baseName passed through, so null selects the default naming.
            Project project = environmentServices.CreateNewProject();
            return environmentServices.CreateNewDocument(project, type, RepositoryOptions.Tracked, baseName);
        }
        #endregion Create new objects

        #region IEnvironmentServices API

        /// <summary>
        /// Opens a file from an given <paramref name="file"/>.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="file">The specified file to open.</param>
        /// <param name="options">An optional parameter that describe the how a lazy loaded file should behave when it fails or what to do if it was already loaded. The default behaviour is fail.</param>
        public static Task<DataObject> OpenAsync(this IEnvironmentServices environmentServices, File file, RepositoryOptions options)
        {
            // Turns the callback form of Open into a task, as the class summary describes. File
            // and options are passed through unchanged.
            return AsyncCallbackExtensions.Adapt<DataObject>(
                m => environmentServices.Open(file, options, m));
        }

        /// <summary>
        /// Opens a project from a given <paramref name="file"/> which references a project source file.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="file">The file the project is based on.</param>
        public static Task<Project> OpenProjectAsync(this IEnvironmentServices environmentServices, File file, bool isLoose = false)
        {
            // isLoose is passed to OpenProject as given and defaults to false.
            return AsyncCallbackExtensions.Adapt<Project>(
                m => environmentServices.OpenProject(file, m, isLoose));
        }

        /// <summary>
        /// Creates a new project based on a given <paramref name="folder"/> and <paramref name="projectName"/>.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="folder">The folder for the project source file.</param>
        /// <param name="projectName">The name of the project.</param>
        public static Task<Project> CreateNewProjectAsync(this IEnvironmentServices environmentServices, Folder folder,
            string projectName)
        {
            return AsyncCallbackExtensions.Adapt<Project>(
                m => environmentServices.CreateNewProject(folder, projectName, m));
        }

        /// <summary>
        /// Saves a project, optionally associating it with a <paramref name="updatedProjectFile"/> pointing to a project source file to be 
        /// persisted.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="project">The specified project to save.</param>
        /// <param name="updatedProjectFile">An optional file to associate with the project (required when the project is new).</param>
        public static Task<SaveResult> SaveProjectAsync(this IEnvironmentServices environmentServices, Project project, File updatedProjectFile)
        {
            return AsyncCallbackExtensions.Adapt<SaveResult>(
                m => environmentServices.SaveProject(project, updatedProjectFile, m));
        }

        /// <summary>
        /// Saves a project.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="project">The specified project to save.</param>
        public static Task<SaveResult> SaveProjectAsync(this IEnvironmentServices environmentServices, Project project)
        {
            return AsyncCallbackExtensions.Adapt<SaveResult>(
                m => environmentServices.SaveProject(project, m));
        }

        /// <summary>
        /// Saves an open item.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="openItem">The specified open item to save.</param>
        public static Task<SaveResult> SaveAsync(this IEnvironmentServices environmentServices, Infragistics.Prototypes.Model.Ide.OpenItem openItem)
        {
            return AsyncCallbackExtensions.Adapt<SaveResult>(
                m => environmentServices.Save(openItem, m));
        }

        /// <summary>
        /// Opens and activates an open item based on a <see cref="File"/>.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="file">The specified file to make active.</param>
        public static Task<DataObject> OpenAndActivateAsync(this IEnvironmentServices environmentServices, File file)
        {
            return AsyncCallbackExtensions.Adapt<DataObject>(
                m => environmentServices.OpenAndActivate(file, m));
        }

        /// <summary>
        /// Opens and activates an open item based on a <see cref="File"/>.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="file">The specified file to make active.</param>
        public static Task<DataObject> OpenAndActivateAsync(this IEnvironmentServices environmentServices, File file, object parameter = null, bool setAsActive = true, bool setAsModified = false)
        {
            // The defaults activate the item, leave it unmodified and pass no parameter. A call
            // with only a file binds to the overload above, because C# prefers the candidate that
            // needs no default arguments filled in.
            return AsyncCallbackExtensions.Adapt<DataObject>(
                m => environmentServices.OpenAndActivate(file, m, parameter, setAsActive, setAsModified));
        }

        /// <summary>
        /// Closes a specific open item.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="item">The specified <see cref="OpenItem"/> to close.</param>
        public static Task<SaveResult> CloseAsync(this IEnvironmentServices environmentServices,
            OpenItem item)
        {
            return AsyncCallbackExtensions.Adapt<SaveResult>(
                m => environmentServices.Close(item, m));
        }

        /// <summary>
        /// Saves the current open item.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        public static Task<SaveResult> SaveCurrentAsync(this IEnvironmentServices environmentServices)
        {
            // SaveCurrent takes only the callback, so the method group is passed without a
            // wrapping lambda.
            return AsyncCallbackExtensions.Adapt<SaveResult>(
                environmentServices.SaveCurrent);
        }

        /// <summary>
        /// Closes a specific project.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="project">The specified project to close.</param>
        public static Task<SaveResult> CloseProjectAsync(this IEnvironmentServices environmentServices, Project project)
        {
            return AsyncCallbackExtensions.Adapt<SaveResult>(
                m => environmentServices.CloseProject(project, m));
        }

        /// <summary>
        /// Closes the specific items opened from a specific project.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="project">The project that the <see cref="OpenItem"/>'s are associated to.</param>
        /// <param name="items">An enumerable collection of <see cref="OpenItem"/>'s to close.</param>
        public static Task<SaveResult> CloseItemsAsync(this IEnvironmentServices environmentServices, Project project, 
            System.Collections.Generic.IEnumerable<OpenItem> items)
        {
            // The items sequence is handed over as it is. If it is lazy, CloseItems decides when
            // it is enumerated.
            return AsyncCallbackExtensions.Adapt<SaveResult>(
                m => environmentServices.CloseItems(project, items, m));
        }

        /// <summary>
        /// Saves a specific open item as a new file and/or file type.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="item">The specified open item to save as.</param>
        public static Task<SaveResult> SaveAsAsync(this IEnvironmentServices environmentServices, OpenItem item)
        {
            return AsyncCallbackExtensions.Adapt<SaveResult>(
                m => environmentServices.SaveAs(item, m));
        }

        /// <summary>
        /// Renames a specific open item.
        /// </summary>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="item">The specified open item to rename.</param>
        public static Task<RenameResult> RenameAsync(this IEnvironmentServices environmentServices, OpenItem item, string updatedName)
        {
            // updatedName is forwarded without any checks. Whether the rename is accepted is
            // decided by Rename and reported in RenameResult.
            return AsyncCallbackExtensions.Adapt<RenameResult>(
                m => environmentServices.Rename(item, updatedName, m));
        }

        /// <summary>
        /// Retrieves the referenced objects of the referenced type for a <see cref="DataObject"/>.
        /// </summary>
        /// <typeparam name="T">The type of the referenced objects to get.</typeparam>
        /// <param name="environmentServices">The environment services.</param>
        /// <param name="obj">The specified object to retrieve the referenced objects of.</param>
        public static System.Collections.Generic.IEnumerable<T> GetObjects<T>(this IEnvironmentServices environmentServices, DataObject obj)
            where T : DataObject
        {
            // Only an IDocument can have an owner document. Any other object, or a document
            // without an owner, falls back to visiting the object itself.
            var doc = obj as IDocument;
            var owner = doc != null ? environmentServices.GetOwnerDocument(doc) : null;
            // The result is lazy in both branches, so the lookup runs when the sequence is
            // enumerated. A null obj is passed straight to DataVisitor.GetObjects.
            if (owner == null)
            {
                // Just return all referenced objects of the referenced type
                return Infragistics.Models.Data.Visitors.DataVisitor.GetObjects(obj).OfType<T>();
            }
            else
            {
                // Ensure that all referenced objects of the referenced type are loaded
                return owner.GetObjects<T>();
            }
        }

        #endregion IEnvironmentServices API
    }
}
