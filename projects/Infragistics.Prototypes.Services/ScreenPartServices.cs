/*
 * Lists a project's screen-part files and creates new screen-part documents from given content.
 * Listing keeps a file only when its extension maps to the screen-part document type. Creation
 * puts the new document in the screen-parts folder of the active document's project, making a
 * project or that folder first when needed. It then opens and activates the document and returns
 * its document reference.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Services
{
    public class ScreenPartServices
    {
        private readonly IEnvironmentServices _environmentServices;
        private readonly IDocumentTypeServices _documentTypeServices;

        public ScreenPartServices(IEnvironmentServices environmentServices, IDocumentTypeServices documentTypeServices)
        {
            _environmentServices = environmentServices;
            _documentTypeServices = documentTypeServices;
        }

        public IEnumerable<Model.Files.File> GetScreenParts(Project project)
        {
            return project.EnumerateFiles(FilterFileByDocumentType(DocumentType.ScreenPart));
        }

        public DocRef CreateScreenPart(ScreenPart content, bool trySave = true)
        {
            var project = _environmentServices.ActiveDocument.Project;
            // With no project, or one that only holds loose files, a fresh project is made so the
            // part has a folder to live in.
            if (project == null || project.IsForLooseFiles)
                project = _environmentServices.CreateNewProject();

            // A project that is still new is not saved even when trySave is true; the negated flag
            // is passed to OpenAndActivate as its last argument.
            var saveUsingProjectSettings = trySave && !project.IsNew;
            var screenPartsFolder = project.ScreenPartsFolder ?? project.CreateScreenPartsFolder();
            var file = _environmentServices.CreateNewDocument(screenPartsFolder, DocumentType.ScreenPart, options: RepositoryOptions.Tracked, save: saveUsingProjectSettings, documentOptions: new CreateScreenPartDocumentOptions { Content = content });
            _environmentServices.OpenAndActivate(file, result => { }, null, false, !saveUsingProjectSettings);
            return file.Content;
        }

        private Func<Model.Files.File, bool> FilterFileByDocumentType(DocumentType expectedType)
        {
            return file =>
            {
                DocumentType type;
                // When the extension maps to no document type, GetDocumentType returns false and
                // the comparison is skipped, so the file is excluded.
                return _documentTypeServices.GetDocumentType(file.Extension, out type) && type == expectedType;
            };
        }
    }
}
