/*
 * Builds a share table of contents for a project: a project entry at the root, folder entries
 * nested below it, and one entry per included file. Screen views add one child state entry per
 * scene. Callers supply two delegates, one choosing which files appear and one giving a file's
 * loaded content, so scene entries appear only where that content is a View.
 */
using System;
using Infragistics.UX;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Shares;
using Infragistics.Models.Data;
using View = Infragistics.Prototypes.Model.Views.View;

namespace Infragistics.Prototypes.Services.Share
{
    public class ProjectTocBuilder
    {
        private const string ProjectType = "project";
        private const string FolderType = "folder";
        private const string ScreenType = "screen";
        private const string ScreenPartType = "screenpart";
        private const string FileType = "file";
        private const string StateType = "state";
        private const string DefaultProjectTarget = "project.share";

        private readonly Func<File, bool> _includeFile;
        private readonly Func<File, DataObject> _getContent;

        public ProjectTocBuilder(Func<File, bool> includeFile, Func<File, DataObject> getContent)
        {
            _includeFile = includeFile;
            _getContent = getContent;
        }

        public Toc Build(Project project)
        {
            return new Toc() { Root = GetTocEntry(project) };
        }

        private TocEntry GetTocEntry(Project project)
        {
            var entry = new TocEntry()
            {
                Type = ProjectType,
                Label = project.Name,
                Target = new TocEntryTarget() { Project = DefaultProjectTarget }
            };

            AddEntryChildren(entry, project);

            return entry;
        }

        private TocEntry GetTocEntry(Folder folder)
        {
            var entry = new TocEntry()
            {
                Type = FolderType,
                Label = folder.Name
            };

            AddEntryChildren(entry, folder);

            return entry;
        }

        private void AddEntryChildren(TocEntry entry, IFolder folder)
        {
            foreach (var file in folder.Files)
            {
                // Folders come back among the files; a folder entry is kept only if it ended up
                // with children, so empty folders, or folders whose files were all excluded, drop
                // out recursively.
                var subfolder = file as Folder;
                if (subfolder != null)
                {
                    var childEntry = GetTocEntry(subfolder);

                    if (childEntry.Items.Count > 0)
                        entry.Items.Add(childEntry);
                }

                // The include delegate is also asked about folders, so a folder it accepts gets a
                // file-style entry in addition to its folder entry.
                if (_includeFile(file))
                    entry.Items.Add(GetTocEntry(file));
            }
        }

        private TocEntry GetTocEntry(Model.Files.File file)
        {
            var entry = new TocEntry()
            {
                Type = file.IsScreen ? ScreenType : file.IsScreenPart ? ScreenPartType : FileType,
                Label = file.NameWithoutExtension,
                Target = new TocEntryTarget() { Screen = new DocRef(file.RelativePath) }
            };

            // Null or non-View content leaves the entry without state children.
            var content = _getContent(file);
            var screen = content as View;

            if (screen != null)
            {
                foreach (var scene in screen.Scenes)
                {
                    // Each scene becomes a state entry whose target is the scene's Id.
                    entry.Items.Add(new TocEntry()
                    {
                        Type = StateType,
                        Label = scene.Title,
                        Target = new TocEntryTarget() { State = scene.Id }
                    });
                }
            }

            return entry;
        }
    }
}
