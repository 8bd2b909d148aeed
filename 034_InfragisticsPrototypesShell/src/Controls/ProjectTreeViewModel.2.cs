/*
 * Builds and owns a sorted, observable tree of folder and file view models for one project.
 * Refresh detaches any previous synchronizer, clears the collection, adds a bound root item, fills
 * it depth-first through LoadFrom and can then attach a ProjectTreeSynchronizer. The query methods
 * gather documents or folders from each top-level item. The all-folders methods toggle folder
 * selection and then raise the change events.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using System.Collections.Generic;
using System;
using Infragistics.Prototypes.Services.SL;
using System.Linq;
using Infragistics.Prototypes.Shell.ProjectHome;

namespace Infragistics.Prototypes.Shell.Controls
{
  public class ProjectTreeViewModel : SortedObservableCollection<ProjectTreeItemViewModel>
  {
    private IShellServices _services;
    private ProjectTreeSynchronizer _projectTreeSynchronizer;

    /// <summary>
    /// Starts with no root item and stays empty until Refresh runs, yet it already counts as bound
    /// and as showing all items.
    /// </summary>
    public ProjectTreeViewModel()
     : base(new ProjectTreeItemComparer())
    {
      this.AreAllItemsShowing = true;
      this.IsBound = true;
    }

    public ProjectTreeViewModel(Project project, IShellServices services = null, bool loadOnlyFolders = false, bool keepInSync = true)
      : base(new ProjectTreeItemComparer())
    {
      this.Refresh(services, project, keepInSync, loadOnlyFolders);
    }

    public Project Project { get; set; }

    internal bool IsChangingAllFoldersSelection { get; set; }

    /// <summary>
    /// SelectAllFolders sets this to true and UnselectAllFolders sets it to false; the homepage
    /// view model reads it in its no-filter check.
    /// </summary>
    internal bool AreAllItemsShowing { get; set; }

    internal bool IsBound { get; set; }

    /// <summary>
    /// Items are unbound before the collection is emptied, and the synchronizer is dropped so that
    /// a later Refresh starts without one.
    /// </summary>
    public void Unbind()
    {
      foreach (var item in this)
      {
        item.Unbind();
      }
      this.IsBound = false;
      this.Project = null;
      this.Clear();
      this.ClearItems();

      if (this._projectTreeSynchronizer != null)
      {
        this._projectTreeSynchronizer.Unbind();
        this._projectTreeSynchronizer = null;
      }
      this._services = null;
    }

    /// <summary>
    /// Joins each top-level item's result in item order; after Refresh, the root item is the only
    /// top-level item.
    /// </summary>
    public IEnumerable<ProjectFileViewModel> GetSelectedDocuments()
    {
      var result = new List<ProjectFileViewModel>();
      foreach (var file in this.Items)
      {
        result.AddRange(file.GetSelectedFiles());
      }

      return result;
    }

    public IEnumerable<ProjectFileViewModel> GetAllDocuments()
    {
      var result = new List<ProjectFileViewModel>();
      foreach (var file in this.Items)
      {
        result.AddRange(file.GetAllFiles());
      }

      return result;
    }

    public IEnumerable<Folder> GetSelectedFolders()
    {
      var result = new List<Folder>();
      foreach (var file in this.Items)
      {
        result.AddRange(file.GetSelectedFolders());
      }

      return result;
    }

    internal void Refresh(IShellServices services, Project project, bool keepInSync = true, bool loadOnlyFolders = false)
    {
      if (this._projectTreeSynchronizer != null)
      {
        // The old synchronizer's Unbind also unbinds this tree, which stays bound.
        var isBound = this.IsBound;
        this._projectTreeSynchronizer.Unbind();
        this._projectTreeSynchronizer = null;
        this.IsBound = isBound;
      }

      this.Project = project;
      // LoadFrom reads _services, so the services must be stored before the tree loads.
      this._services = services;

      this.Clear();

      // The localized root-folder label is kept when only folders are loaded or when there is no
      // project; a full load of a non-null project names the root after the project.
      var rootFolderName = SR.ProjectTree_RootFolder(FileExtensions.Separator);
      if (!loadOnlyFolders && project != null)
      {
        rootFolderName = project.Name;
      }

      var rootFolder = new Folder { Name = rootFolderName };

      var rootTreeItem = new ProjectTreeItemViewModel(null, services, this) { Folder = rootFolder, IsRoot = true };
      rootTreeItem.Bind();
      this.Add(rootTreeItem);
      // The project itself is the top source folder, so its entries become children of the root
      // item.
      this.LoadFrom(rootTreeItem, rootTreeItem.Children, project, loadOnlyFolders);

      if (keepInSync)
      {
        this._projectTreeSynchronizer = new ProjectTreeSynchronizer(services, this, project);
      }
    }

    internal string DumpToString()
    {
      var result = string.Empty;
      foreach (var item in this.Items)
      {
        result += item.DumpToString(string.Empty);
      }
      return result;
    }

    internal void RaiseChange()
    {
      if (this.ProjectTreeChanged != null)
      {
        this.ProjectTreeChanged(this, null);
      }
    }

    /// <summary>
    /// If ProjectTreeChanged is raised, it fires before AreAllItemsShowing changes, so its handlers
    /// still see the old value; AllFoldersSelectionChanged fires afterwards and sees the new value.
    /// </summary>
    internal void SelectAllFolders(bool raiseChange = true)
    {
      this.ToggleAllFoldersSelection(true, raiseChange);

      this.AreAllItemsShowing = true;

      if (this.AllFoldersSelectionChanged != null)
      {
        this.AllFoldersSelectionChanged(this, new EventArgs());
      }
    }

    internal void UnselectAllFolders(bool raiseChange = true)
    {
      this.ToggleAllFoldersSelection(false, raiseChange);
      this.AreAllItemsShowing = false;

      if (this.AllFoldersSelectionChanged != null)
      {
        this.AllFoldersSelectionChanged(this, new EventArgs());
      }
    }

    internal void RenameRoot(string name)
    {
      var root = this.Items[0];
      if (root != null)
      {
        root.Name = name;
      }
    }

    public event EventHandler<EventArgs> ProjectTreeChanged;

    public event EventHandler<EventArgs> AllFoldersSelectionChanged;

    /// <summary>
    /// Only items whose IsFolder is true are toggled, and the change event is raised only after the
    /// flag has been cleared.
    /// </summary>
    private void ToggleAllFoldersSelection(bool selected, bool raiseChange = true)
    {
      this.IsChangingAllFoldersSelection = true;

      foreach (var item in this.Items)
      {
        if (item.IsFolder)
        {
          item.ToggleAllFoldersSelection(selected);
        }
      }

      this.IsChangingAllFoldersSelection = false;
      if (raiseChange)
      {
        this.RaiseChange();
      }
    }

    /// <summary>
    /// Recurses depth-first: each subfolder is added to parentTree under currentItem, and its own
    /// entries are loaded next. A null folder adds nothing.
    /// </summary>
    private void LoadFrom(ProjectTreeItemViewModel currentItem, System.Collections.ObjectModel.ObservableCollection<ProjectTreeItemViewModel> parentTree, IFolder sourceFolder, bool loadOnlyFolders = false)
    {
      if (sourceFolder == null)
      {
        return;
      }

      foreach (var file in sourceFolder.Files)
      {
        var subFolder = file as Model.Files.Folder;
        if (subFolder != null)
        {
          if (subFolder.NameWithoutExtension.ToLowerInvariant() == "assets")
          {
            var directory = new System.IO.DirectoryInfo(subFolder.FullName);
            // A folder is matched as assets on its lowercased name without extension. It is shown
            // only when services exist, the directory exists on disk, and some file anywhere below
            // it has a document-type extension; otherwise the folder and its contents are skipped.
            // The _services check must come first because GetValidExtensions dereferences it.
            if (this._services != null && directory.Exists && directory.EnumerateFilesSafe(System.IO.SearchOption.AllDirectories, GetValidExtensions()).Any())
            {
              var folderVM = parentTree.AddFolder(currentItem, subFolder, this._services, this, false);
              this.LoadFrom(folderVM, folderVM.Children, subFolder, loadOnlyFolders);
            }
          }
          else
          {
            var folderVM = parentTree.AddFolder(currentItem, subFolder, this._services, this, false);
            this.LoadFrom(folderVM, folderVM.Children, subFolder, loadOnlyFolders);
          }
        }
        else
        {
          // Files are added only on a full load, and image files are left out even then; folders
          // are added in both cases.
          if (!loadOnlyFolders && !Model.Files.File.IsImage(file.Name))
          {
            parentTree.AddFile(currentItem, file, this._services, this);
          }
        }
      }
    }

    /// <summary>
    /// Returns one wildcard pattern per registered document type, made of "*" followed by that
    /// type's file extension.
    /// </summary>
    private string[] GetValidExtensions()
    {
      var serv = this._services.DocumentTypeServices;
      var validExtensions = serv.DocumentTypes.Select(x => "*" + serv.GetDocumentServices(x).FileExtension.Extension).ToList();

      return validExtensions.ToArray();
    }
  }
}
