/*
 * Carries the result of an unsaved-documents prompt: save, cancel or discard all, together with
 * per-document and project choices. Each result is one of three shared static instances, and the
 * Is* properties tell them apart by reference. Save and DiscardAll overwrite that shared
 * instance's DocumentActions on every call, so any earlier holder sees the new values. ItemsToSave
 * and RenameChanges are computed from DocumentActions each time they are read.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Services
{
	public class UnsavedDocumentsResultEventArgs: System.EventArgs
	{
		/// <summary>
		/// One instance per outcome, reused for every prompt. Cancel never gets DocumentActions
		/// assigned, so its DocumentActions stays null.
		/// </summary>
		static readonly UnsavedDocumentsResultEventArgs _Save = new UnsavedDocumentsResultEventArgs();
		static readonly UnsavedDocumentsResultEventArgs _Cancel = new UnsavedDocumentsResultEventArgs();
		static readonly UnsavedDocumentsResultEventArgs _DiscardAll = new UnsavedDocumentsResultEventArgs();

		/// <summary>
		/// The private constructor keeps the three static instances as the only ones.
		/// </summary>
		private UnsavedDocumentsResultEventArgs() {}

		public static UnsavedDocumentsResultEventArgs Cancel { get { return _Cancel; } }

		public Collection<UnsavedDocumentResultAction> DocumentActions { get; private set; }
		public UnsavedProjectResultAction ProjectAction { get; set; }

		public bool IsSave { get { return ReferenceEquals(this, _Save); } }
		public bool IsCancel { get { return ReferenceEquals(this, _Cancel); } }
		public bool IsDiscardAll { get { return ReferenceEquals(this, _DiscardAll); } }

		public System.Collections.Generic.IEnumerable<OpenItem> ItemsToSave
		{
			get
			{
				// Yields the open items of every action not marked Discard.
				return DocumentActions.Where((action) => action.Discard == false).Select(x => x.Item);
			}
		}

		public System.Collections.Generic.List<RenamePair> RenameChanges
		{
			get
			{
				var renamePairs = new System.Collections.Generic.List<RenamePair>();
				foreach (var action in DocumentActions)
				{
                    // A rename is recorded when the chosen File differs from the item's current
                    // file in name without extension, root folder, or relative folder. For
                    // example, saving item "Home" as "Main" in the same folders adds a pair from
                    // Home's content to Main's content.
                    if ( !action.Discard && ( action.File.NameWithoutExtension != action.Item.File.NameWithoutExtension
                         ||
                         action.File.RootFolder.FullName != action.Item.File.RootFolder.FullName ||
                         action.File.RelativeFolder != action.Item.File.RelativeFolder ) )
					{
						renamePairs.Add(new RenamePair(action.Item.File.Content, action.File.Content));
					}
				}

				return renamePairs;
			}
		}


		public static UnsavedDocumentsResultEventArgs Save(UnsavedProjectResultAction projectAction, System.Collections.Generic.ICollection<UnsavedDocumentResultAction> documentActions)
		{
			_Save.DocumentActions = AsCollection(documentActions);
			_Save.ProjectAction = projectAction;
			return _Save;
		} 
		
		public static UnsavedDocumentsResultEventArgs DiscardAll(System.Collections.Generic.ICollection<UnsavedDocumentResultAction> documentActions)
		{
			_DiscardAll.DocumentActions = AsCollection(documentActions);
			return _DiscardAll;
		}

		/// <summary>
		/// A Collection over the given list itself (not a copy), so removals show in both.
		/// </summary>
		private static Collection<UnsavedDocumentResultAction> AsCollection(System.Collections.Generic.ICollection<UnsavedDocumentResultAction> documentActions)
		{
			// Null gives null. A collection that is not a list is copied by ToList first, so in
			// that case removals do not reach the caller's collection.
			if (documentActions == null) return null;
			return documentActions as Collection<UnsavedDocumentResultAction>
				?? new Collection<UnsavedDocumentResultAction>(documentActions as System.Collections.Generic.IList<UnsavedDocumentResultAction> ?? documentActions.ToList());
		}

		public void RemoveModifiedScreenParts()
		{
			// Iterates over a snapshot, because removing from DocumentActions while enumerating it
			// would throw.
			var clonedActions = DocumentActions.ToList();
			foreach (var action in clonedActions)
			{
				// Drops screen parts that already existed and have modifications, so they are left
				// out of the save.
				if (action.Item.File.IsScreenPart && !action.Item.File.IsNew && action.Item.IsModified)
				{
					DocumentActions.Remove(action);
				}
			}
		}
	}


	public class UnsavedDocumentResultAction
	{
		private string _fullSavePath;

		public string FullSavePath
		{
			get { return _fullSavePath; }
			set
			{
				// Appends the separator unless the path already ends with it, compared
				// case-insensitively. A null value throws.
				_fullSavePath = value.EndsWith(FileExtensions.Separator, System.StringComparison.OrdinalIgnoreCase) ? value : value + FileExtensions.Separator;
			}
		}

		public OpenItem Item { get; set; }

		public bool Discard { get; set; }

		public string Name { get; set; }

		public File File { get; set; }
	}



	public class UnsavedProjectResultAction
	{
		private string _fullSavePath;

		public string FullSavePath
		{
			get { return _fullSavePath; }
			set
			{
				// Same normalization as the document path: adds the separator unless it is already
				// there.
				_fullSavePath = value.EndsWith(FileExtensions.Separator, System.StringComparison.OrdinalIgnoreCase) ? value : value + FileExtensions.Separator;
			}
		}

		public string Name { get; set; }

		public File File { get; set; }
	}
}
