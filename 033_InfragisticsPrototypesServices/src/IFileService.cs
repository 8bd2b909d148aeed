/*
 * Defines event data for opening a FileEntry and for selection changes that list removed and added
 * entries. It also defines FileEntry, which pairs a File with an argument string and compares by
 * both.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
	public class FileOpenEventArgs : EventArgs
	{
		private readonly FileEntry _file;

		public FileOpenEventArgs( FileEntry entry )
		{
			_file = entry;
		}

		public FileEntry File
		{
			get { return _file; }
		}
	}

	public class FileSelectionChangedEventArgs : EventArgs
	{
		public FileSelectionChangedEventArgs( IList<FileEntry> removed, IList<FileEntry> added )
		{
			Removed = removed;
			Added = added;
		}

		public IList<FileEntry> Removed { get; private set; }

		public IList<FileEntry> Added { get; private set; }
	}

	public class FileEntry
	{
		public FileEntry( File file, string argument )
		{
			File = file;
			Argument = argument;
		}

		public File File { get; private set; }
		public string Argument { get; private set; }

		public override bool Equals( object obj )
		{
			var other = obj as FileEntry;
			return other != null && other.File == File && other.Argument == Argument;
		}

		public override int GetHashCode()
		{
			// Equal entries share File and Argument, so they get equal hashes; a null Argument
			// contributes 0.
			return File.GetHashCode() * 31 | ( Argument != null ? Argument.GetHashCode() : 0 );
		}
	}
}
