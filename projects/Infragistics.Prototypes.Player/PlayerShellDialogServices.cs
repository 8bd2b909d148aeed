/*
 * Gives the player an IShellDialogServices implementation made of stubs, so the shared services
 * that need a dialog provider can still be wired up. A call to any member fails at the call site
 * with the exception. None of the callbacks or actions handed in are ever run, so a caller that
 * waits on a callback before it continues never gets one.
 */
using System.Collections.Generic;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Player
{
	/// <summary>
	/// The player has no editing shell, so every dialog request throws NotSupportedException.
	/// </summary>
	public class PlayerShellDialogServices : IShellDialogServices
	{
		#region IShellDialogServices Members

		/// <summary>
		/// The callback that would carry the save outcome back to the caller is never run; the
		/// exception reaches the caller before any choice about unsaved documents is made.
		/// </summary>
		public void ShowUnsavedDocumentsWindow( Project project, IEnumerable<OpenItem> unsavedItems, IEnumerable<OpenItem> allProjectOpenItems, System.Action<UnsavedDocumentsResultEventArgs, System.Action<SaveResult>> callback, bool invokedFromCloseAction, System.Func<DocumentType, string> documentPrefixResolver, bool closingEnvironment, bool invokedFromSaveAsAction )
		{
			throw new System.NotSupportedException();
		}

		public void ShowShortcutsHelpDialog()
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Neither confirm nor cancel is invoked, so a project-version check that reaches here ends
		/// in the exception rather than in either branch.
		/// </summary>
		public void ShowOpenProjectVersionWarningWindow( System.Action confirm, System.Action cancel )
		{
			throw new System.NotSupportedException();
		}

		public void ShowRecoveredDocumentsWindow( System.Action callback )
		{
			throw new System.NotSupportedException();
		}

		public void ShowUpdateScreensDialog( ReferenceCountResult result, System.Action<UpdateScreensResult> callback )
		{
			throw new System.NotSupportedException();
		}

		public void ShowDeleteScreenpartsDialog( ReferenceCountResult result, System.Action<DeleteScreenpartsResult> callback )
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// The refresh result is not examined and the conflicts callback never fires.
		/// </summary>
		public void ShowRefreshConflicts( RefreshResult result, System.Action<RefreshConflictsResult> callback )
		{
			throw new System.NotSupportedException();
		}

		public void ShowUndoDeleteErrorDialog( List<string> notRestoredFiles )
		{
			throw new System.NotSupportedException();
		}

		public void ShowMoveErrorFilesAlreadyExistsInTargetFolderDialog( List<File> files )
		{
			throw new System.NotSupportedException();
		}

		public void ShowMoveErrorMustSaveNewDialog( File targetFile )
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// No overwrite decision is produced; the callback is never called with any
		/// ConfirmCancelDialogResult.
		/// </summary>
		public void ShowMoveErrorOverwriteConfirmationDialog( File file, bool isTargetFileOpen, System.Action<ConfirmCancelDialogResult> callback )
		{
			throw new System.NotSupportedException();
		}

		public void ShowMoveErrorOverwriteScreenPartConfirmationDialog( File targetScreenpart, bool isTargetFileOpen, ReferenceCountResult screenPartReferenceCountResult, System.Action<ConfirmCancelDialogResult> callback )
		{
			throw new System.NotSupportedException();
		}

		public void ShowMoveErrorFilesAreNotAvailable( IEnumerable<File> files )
		{
			throw new System.NotSupportedException();
		}

		public void ShowFolderRenameSucceessDialog( RenameResult result, int renamedCount )
		{
			throw new System.NotSupportedException();
		}

		#endregion
	}
}
