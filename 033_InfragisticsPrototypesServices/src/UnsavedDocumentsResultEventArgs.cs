/*
 * Carries the user's answer to a prompt about unsaved documents: save, cancel or discard all. The
 * answer is encoded by which of three shared static instances is returned, and IsSave, IsCancel
 * and IsDiscardAll test reference identity. The per-document choices sit in
 * UnsavedDocumentResultAction objects. ItemsToSave and RenameChanges derive from them the open
 * items to write and the files whose name or location changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services {
  public class UnsavedDocumentResultAction {
    private string _fullSavePath;

    public string FullSavePath {
      get { return _fullSavePath; }
      // Appends FileExtensions.Separator unless the value already ends with it (compared
      // case-insensitively), so the stored path always ends with it. A null value throws.
      set { _fullSavePath = value.EndsWith(FileExtensions.Separator, StringComparison.OrdinalIgnoreCase) ? value : value + FileExtensions.Separator; }
    }

    public OpenItem Item { get; set; }
    public bool Discard { get; set; }
    public string Name { get; set; }
    public Infragistics.Prototypes.Model.Files.File File { get; set; }
  }

  public class UnsavedDocumentsResultEventArgs : EventArgs {
    // SAVE, CANCEL, DISCARDALL
    private static readonly UnsavedDocumentsResultEventArgs _Save = new UnsavedDocumentsResultEventArgs();
    private static readonly UnsavedDocumentsResultEventArgs _Cancel = new UnsavedDocumentsResultEventArgs();
    private static readonly UnsavedDocumentsResultEventArgs _DiscardAll = new UnsavedDocumentsResultEventArgs();

    /// <summary>
    /// Private so that only the three static instances exist and identity alone tells the outcome.
    /// </summary>
    private UnsavedDocumentsResultEventArgs() {
    }

    public static UnsavedDocumentsResultEventArgs Cancel {
      get { return _Cancel; }
    }

    /// <summary>
    /// Set only by Save and DiscardAll; the Cancel instance leaves it null.
    /// </summary>
    public Collection<UnsavedDocumentResultAction> DocumentActions { get; private set; }

    public UnsavedProjectResultAction ProjectAction { get; set; }

    public bool IsSave {
      get { return ReferenceEquals(this, _Save); }
    }

    public bool IsCancel {
      get { return ReferenceEquals(this, _Cancel); }
    }

    public bool IsDiscardAll {
      get { return ReferenceEquals(this, _DiscardAll); }
    }

    public IEnumerable<OpenItem> ItemsToSave {
      get {
        // Open items of the documents not marked Discard, in DocumentActions order.
        return DocumentActions.Where(action => !action.Discard).Select(x => x.Item);
      }
    }

    /// <summary>
    /// Adds an old-content to new-content pair for each kept document whose chosen file differs
    /// from the open item's file. A difference in name without extension, root folder or relative
    /// folder counts.
    /// </summary>
    public List<RenamePair> RenameChanges {
      get {
        var result = new List<RenamePair>();
        foreach (var documentAction in DocumentActions) {
          if (!documentAction.Discard) {
            if (documentAction.File.NameWithoutExtension != documentAction.Item.File.NameWithoutExtension || documentAction.File.RootFolder.FullName != documentAction.Item.File.RootFolder.FullName || documentAction.File.RelativeFolder != documentAction.Item.File.RelativeFolder) {
              result.Add(new RenamePair(documentAction.Item.File.Content, documentAction.File.Content));
            }
          }
        }
        return result;
      }
    }

    /// <summary>
    /// Reuses one shared instance, so each call replaces the actions seen through any reference
    /// returned earlier.
    /// </summary>
    public static UnsavedDocumentsResultEventArgs Save(UnsavedProjectResultAction projectAction, Collection<UnsavedDocumentResultAction> documentActions) {
      _Save.DocumentActions = documentActions;
      _Save.ProjectAction = projectAction;
      return _Save;
    }

    public static UnsavedDocumentsResultEventArgs DiscardAll(Collection<UnsavedDocumentResultAction> documentActions) {
      _DiscardAll.DocumentActions = documentActions;
      return _DiscardAll;
    }
  }
}
