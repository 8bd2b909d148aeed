using System.Collections.Generic;
using System.Windows;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services 
{
    public interface IDocumentBrowser 
	{
		// This is meant to be the root UI element that will be displayed for rendering the content.
		UIElement Control { get; }

		File CurrentFile { get; set; }
		IEnumerable<FileEntry> SelectedEntries { get; }
		bool IsMultipleSelection { get; set; }

		/// <summary>
		/// Set some text appropriately for displaying what we're doing.
		/// </summary>
		string OpenDetailText { get; set; }

		PanelId PanelId { get; set; }

		/// <summary>
		/// canRename applies to the files passed in this call.
		/// </summary>
		void BrowseFiles(IEnumerable<File> files, bool canRename);

		/// <summary>
		/// Raised when a file is to be opened from the browser.
		/// </summary>
		event System.EventHandler<FileOpenEventArgs> FileOpen;
	}
}
