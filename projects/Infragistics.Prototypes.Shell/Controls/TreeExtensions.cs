/*
 * Declares event argument types for project tree folder add, move and rejected operations. It also
 * adds a depth-first search that maps a Folder to its XamDataTree node. The search walks the
 * tree's root nodes in pre-order and returns the first node whose ProjectTreeItemViewModel folder
 * has an equal full name, or null.
 */
#region Using directives

using System.Collections.Generic;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Model.Views;

#endregion

namespace Infragistics.Prototypes.Shell.Controls
{
  public class ProjectTreeFolderAddedEventArgs : System.EventArgs
  {
    public ProjectTreeItemViewModel AddedFolder { get; set; }
  }

  public class ProjectTreeMoveEndedEventArgs : System.EventArgs
  {
    public ProjectTreeItemViewModel MovedItem { get; set; }
    public bool FolderNameAlreadyExists { get; set; }
  }

  /// <summary>
  /// Carries everything needed to show a rejection prompt, and the callback that receives the
  /// user's choice.
  /// </summary>
  public class ProjectTreeOperationRejectedEventArgs : System.EventArgs
  {
    public string MessageText { get; set; }
    public string OkText { get; set; }
    public string CancelText { get; set; }
    public string FolderName { get; set; }
    public System.Collections.Generic.List<string> Files { get; set; }
    public string SecondaryMessage { get; set; }
    public System.Action<PopupMessageResultEventArgs> Callback { get; set; }
  }

  public static class XamDataTreeExtensions
  {
    public static XamDataTreeNode FindCorrespondingTreeItem(this XamDataTree currentTree, Folder folder)
    {
      return currentTree.Nodes.FindCorrespondingTreeItem(folder);
    }

    /// <summary>
    /// Each node is checked before its children, so a match nearer the top of a branch wins over
    /// deeper ones. Exceptions thrown while comparing are swallowed, and the search still descends
    /// into that node's children. Nodes whose Data is not a ProjectTreeItemViewModel are skipped
    /// but still searched below.
    /// </summary>
    private static XamDataTreeNode FindCorrespondingTreeItem(this System.Collections.Generic.IEnumerable<XamDataTreeNode> nodes, Folder folder)
    {
      foreach (XamDataTreeNode child in nodes)
      {
        try
        {
          var data = child.Data as ProjectTreeItemViewModel;

          if (data != null && data.Folder.AreEqualFullNames(folder))
            return child;
        }
        catch (System.Exception)
        {
        }

        var found = FindCorrespondingTreeItem(child.Nodes, folder);

        if (found != null)
          return found;
      }

      return null;
    }
  }
}
