using System.Collections.Generic;
using Infragistics.Prototypes.Model;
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

		public void ShowUnsavedDocumentsWindow( Project project, IEnumerable<OpenItem> unsavedItems, IEnumerable<OpenItem> allProjectOpenItems, System.Action<UnsavedDocumentsResultEventArgs> callback, bool invokedFromCloseAction, System.Func<DocumentType, string> documentPrefixResolver, bool closingEnvironment, bool invokedFromSaveAsAction )
		{
			throw new System.NotSupportedException();
		}

		public void ShowShortcutsHelpDialog()
		{
			throw new System.NotSupportedException();
		}

		public void ShowOpenProjectVersionWarningWindow( System.Action confirm, System.Action cancel )
		{
			throw new System.NotSupportedException();
		}

		public void ShowRecoveredDocumentsWindow( System.Action callback )
		{
			throw new System.NotSupportedException();
		}

		#endregion
	}
}
