using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
	/// <summary>
	/// UI for browing a file system represented by <see cref="File"/> items.
	/// </summary>
	public interface IDocumentBrowser
    {
		/// <summary>
		/// Gets an owner of the browser.
		/// </summary>
		UIElement Control { get; }

		/// <summary>
		/// Gets the collection of entries that are selected in the browser.
		/// </summary>
		IEnumerable<FileEntry> SelectedEntries { get; }
		
		/// <summary>
		/// Gets or sets whether multiple selections are enabled.
		/// </summary>
		Boolean IsMultipleSelection { get; set; }

		/// <summary>
		/// Shows the given files. canRename decides whether the entries shown can be renamed from
		/// the browser.
		/// </summary>
		void BrowseFiles(IEnumerable<File> files, Boolean canRename);
		
        /// <summary>
        /// Occurs when the user triggers an open button on the file entry,
		/// typically double clicking the file or pressing the button explicitly.
        /// </summary>
		event EventHandler<FileOpenEventArgs> FileOpen;
    }
}
