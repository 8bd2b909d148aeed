namespace Infragistics.Prototypes.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Visitors;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Files;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views;

    /// <summary>
    /// Screen part services marshal types to/from the design time
    /// </summary>
    public class ScreenPartServices
    {
        private readonly IEnvironmentServices _environmentServices;
        private readonly IDocumentTypeServices _documentTypeServices;


        /// <summary>
        /// Initialize instance in screen parts
        /// </summary>
        /// <param name="environmentServices"></param>
        /// <param name="documentTypeServices"></param>
        public ScreenPartServices(IEnvironmentServices environmentServices, IDocumentTypeServices documentTypeServices)
        {
            this._environmentServices = environmentServices;
            this._documentTypeServices = documentTypeServices;
        }


        /// <summary>
        /// Get all available screen parts
        /// </summary>
        /// <param name="project">Project to get screen parts</param>
        /// <returns>
        /// All screen parts files ordered in a way to be consumed in
        /// a UI ToolbarPart
        /// </returns>
        public IEnumerable<File> GetScreenParts(Project project)
        {
            // A file counts as a screen part only if its extension maps to a known document type
            // and that type is UserControl; files with unknown extensions are left out.
            return project.EnumerateFiles(this.FilterFileByDocumentType(DocumentType.UserControl));
        }


        /// <summary>
        /// Create new file on screen parts descriptions
        /// </summary>
        /// <param name="models">Screen part content (screen description)</param>
        /// <param name="dimensions">Screen dimensions </param>
        /// <returns>Persistent doc reference to source</returns>
        public DocRef CreateScreenPart(IEnumerable<DataObject> models, OptionalDimensions dimensions)
        {
            // The new part always goes into the project of the active document, so an active
            // document must exist when this is called.
            var project = this._environmentServices.ActiveDocument.Project;

            var screenPartsFolder = project.ScreenPartsFolder;

            // The screen parts folder is created lazily, the first time a part is made in a
            // project that has none.
            if (screenPartsFolder == null)
            {
                screenPartsFolder = project.CreateScreenPartsFolder();
            }

            var screenPartFile = this._environmentServices.CreateNewDocument(
                                            screenPartsFolder, 
                                            DocumentType.UserControl,
                                            RepositoryOptions.Tracked, 
                                            null, 
                                            new CreateScreenPartDocumentOptions { InitialContent = models, Size = dimensions }, 
                                            !project.IsNew);
            
            // if is new, we open this.
            if (project.IsNew)
            {
                // For a new project the created part is also opened and made the active document.
                this._environmentServices.OpenAndActivate(screenPartFile, x => { }, null, false, true);
            }

            return screenPartFile.Content;
        }


        /// <summary>
        /// Whether the screen part can be created or not.
        /// </summary>
        /// <param name="target">The current data object</param>
        /// <returns>True if a screen part can be created; otherwise, false.</returns>
        public bool CanCreateScreenPart(DataObject target)
        {
            // A null target is rejected, and so is a target that is itself a screen part instance,
            // because parts can't be nested.
            return target != null && !(target is ScreenPartInstance);
        }

        /// <summary>
        /// Determines whether this instance can create screen parts.
        /// </summary>
        /// <param name="selection">The available selected elements.</param>
        /// <returns>True if a screen part can be created; otherwise, false.</returns>
        public bool CanCreateScreenPart(ISet<DataObject> selection)
        {
            // An empty selection gives false; otherwise one screen part instance anywhere in the
            // selection is enough to refuse.
            if (selection.Count > 0)
            {
                // Can't create screen parts inside an existing one
                return !selection.Any(x => x is ScreenPartInstance);
            }

            return false;
        }


        /// <summary>
        /// Refresh visual templates (Like parts) on View
        /// </summary>
        /// <param name="view">The view to iterate and refresh templates</param>
        public void RefreshTemplates(View view)
        {
            // Only calculated objects on the first layer are refreshed, so the view must have at
            // least one layer. The matches are copied into an array first, so the loop never
            // enumerates the layer while templates are being applied.
            foreach (var part in view.Content.Layers[0].GetObjects(p => p.IsCalculated).OfType<ScreenPartInstance>().ToArray())
            {
                part.ApplyTemplate(true);
            }
        }


        /// <summary>
        /// Builds a predicate that matches files whose extension resolves to the expected document
        /// type.
        /// </summary>
        private System.Func<File, bool> FilterFileByDocumentType(DocumentType expectedType)
        {
            return file =>
                {
                    DocumentType documentType;

                    return this._documentTypeServices.GetDocumentType(file.Extension, out documentType) && documentType == expectedType;
                };
        }
    }
}
