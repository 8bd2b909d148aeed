using System;
using System.Windows.Controls;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services 
{
    /// <summary>
    /// Editors are IDisposable, so whoever creates one through CreateEditor must dispose it.
    /// </summary>
    public interface IDocumentEditor : IDisposable
	{
		#region Events
		/// <summary>
		/// The event may already have fired by the time a handler subscribes. Check IsInitalized
		/// first.
		/// </summary>
		event EventHandler Initialized;
		#endregion

		#region Properties
		OpenItem Document { get; }
		Control EditorControl { get; }

		/// <summary>
		/// Indicates if the editor is done loading.
		/// </summary>
		bool IsInitalized { get; }

		/// <summary>
		/// Each Can flag pairs with the method of the same name below. Check the flag before
		/// calling Undo, Redo, Cut, Copy, Paste or Duplicate.
		/// </summary>
		bool CanUndo { get; }
		bool CanRedo { get; }
		bool CanCut { get; }
		bool CanCopy { get; }
		bool CanPaste { get; }
		bool CanDuplicate { get; }

		bool InteractiveOperationInProgress { get; }

		/// <summary>
		/// Indicates wheter the tab has focus. Can be used to hide non essential info, e.g. a second timer.
		/// </summary>
		bool IsVisible { get; set; }

		bool IsSelectionEmpty { get; }

		bool CanZoomToActualSize { get; }

		bool CanZoomOut { get; }

		bool CanZoomIn { get; }
		#endregion

		#region Methods

		void Undo();
		void Redo();
		void Cut();
		void Copy();
		void Paste();

		/// <summary>
		/// Paste the specified text.
		/// </summary>
		void Paste( string text );
		void SelectAll();
		void SelectNone();
		void Duplicate();
		void ProcessOpen(object parameter);
		void BringToFront();
		void BringForward();
		void SendToBack();
		void SendBackward();
		void Delete();
		void ToggleGuidesVisibility();
		void Run(bool fromStart);
		/// <summary>
		/// Returns a DocRef for the added image, placed at the given coordinates.
		/// </summary>
		DocRef AddImage( double locationX, double locationY, string imagePath, bool multiples );
		void AddImageBackground( string imagePath );

		/// <summary>
		/// Try to reset the zoom to the actual size (100% zoom).
		/// </summary>
		void ZoomToActualSize();
		void ZoomIn();
		void ZoomOut();

		/// <summary>
		/// The result arrives through the callback as a string and a byte array, not as a return
		/// value.
		/// </summary>
		void TakeSnapshot(string defaultFolder, Action<string, byte[]> callback);
		#endregion
	}
}
