/*
 * Contract for an editor bound to one open document. It exposes the editor control, Can* queries
 * for the editing, ordering and zoom commands, and the commands themselves. It also raises an
 * Initialized event and is disposable, so callers must dispose it when done.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services
{
    public interface IDocumentEditor : IDisposable
    {
        OpenItem Document { get; }

        Control EditorControl { get; }

        Boolean IsInitalized { get; }
        
        Boolean CanUndo { get; }
        
        Boolean CanRedo { get; }
        
        Boolean CanCut { get; }
        
        Boolean CanCopy { get; }
        
        Boolean CanPaste { get; }

        Boolean CanDuplicate { get; }

		/// <summary>
		/// Reports whether an interactive operation is under way in the editor.
		/// </summary>
		Boolean InteractiveOperationInProgress { get; }
            
        Boolean IsVisible { get; set; }
        
        Boolean IsSelectionEmpty { get; }

        Boolean CanZoomToActualSize { get; }


        Boolean CanZoomOut{ get;}

        Boolean CanZoomIn{ get;}


        void Undo();
        
        void Redo();

        void Cut();

        void Copy();

        void Paste();

        void Paste(String text);

        void SelectAll();

        void SelectNone();

        void Duplicate();

        void ProcessOpen(Object parameter);

        void BringToFront();
            
        void BringForward();
            
        void SendToBack();
            
        void SendBackward();

		void Delete();

		void Run(Boolean fromStart);

		/// <summary>
		/// The two Double values give the placement; multiples is passed through as a flag for the
		/// implementation.
		/// </summary>
		void AddImage(Double locationX, Double locationY, String imagePath, Boolean multiples);

		void AddImageBackground(String imagePath);

		void ZoomToActualSize();

		void ZoomIn();

		void ZoomOut();

		/// <summary>
		/// The callback receives a String and a Byte array; defaultFolder is handed to the
		/// implementation.
		/// </summary>
		void TakeSnapshot(String defaultFolder, Action<String, Byte[]> callback);

		/// <summary>
		/// Pairs with the IsInitalized flag.
		/// </summary>
		event EventHandler Initialized;
    }
}
