/*
 * Extension methods that walk a folder tree recursively, treating any file that is itself a folder
 * as a subtree. Most lookups and removals descend into child folders and match plain files along
 * the way. Folders are matched by full name, and plain files by content reference. MergeFiles
 * relies on GetFile to find existing targets and on RemoveFile to detach moved files.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Model.Files
{
	public static class FolderExtensions
	{
		/// <summary>
		/// Builds the list depth-first in pre-order, so each child folder is directly followed by
		/// all of its descendants.
		/// </summary>
		public static IEnumerable<Folder> GetAllFolders(this IFolder folder)
		{
			List<Folder> folders = new List<Folder>();
			IEnumerable<Folder> names = 
						from file in folder.Files.Where(x => x.IsFolder)
						select file as Folder;

			foreach (var file in names)
			{
				folders.Add(file);
				folders.AddRange(file.GetAllFolders());
			}

			return folders;
		}

		#region Get File
		/// <summary>
		/// Yields lazily in depth-first order. The filter is tested only on plain files, so folders
		/// are always descended into.
		/// </summary>
		public static IEnumerable<File> GetFiles(this IFolder folder, Func<File, bool> filter = null)
		{
			int i = 0;
			while (i < folder.Files.Count)
			{
				File file = folder.Files[i];
				IFolder subfolder = file as IFolder;
				if (subfolder != null)
				{
					foreach (var subfile in subfolder.GetFiles(filter))
					{
						yield return subfile;
					}
				}
				else if (filter == null || filter(file))
				{
					yield return file;
				}

				i++;
			}
		}

		/// <summary>
		/// Returns true at the first non-Folder entry found at any depth, so a tree of only empty
		/// folders gives false.
		/// </summary>
		public static bool HasFiles(this IFolder folder)
		{
			foreach (var file in folder.Files)
			{
				var fileFolder = file as Folder;
				if (fileFolder == null)
				{
					return true;
				}

				var result = fileFolder.HasFiles();
				if (result)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A folder's own FullName is checked before its contents are searched. A null reference
		/// returns null at once.
		/// </summary>
		public static File GetFile(this IFolder folder, DocRef reference)
		{
			if (reference == null)
			{
				return null;
			}

			for (int i = 0; i < folder.Files.Count; i++)
			{
				File file = folder.Files[i];
				IFolder subfolder = file as IFolder;
				if (subfolder != null)
				{
					var fileName = subfolder as Folder;
					if (fileName != null && fileName.FullName == reference.FullName)
					{
						return fileName;
					}

					var returnFile = subfolder.GetFile(reference);
					if (returnFile != null)
					{
						return returnFile;
					}
				}
				else if (file.Content == reference)
				{
					return file;
				}
			}

			return null;
		}

		/// <summary>
		/// The name is compared case-insensitively, and the result is a bool. When subfolders are
		/// checked, a child folder's contents are searched before that folder's own name.
		/// </summary>
		public static bool GetFile(this IFolder folder, string name, bool checkNameInSubFolders = true)
		{
			foreach (var file in folder.Files)
			{
				if (checkNameInSubFolders)
				{
					var childFolder = file as IFolder;
					if (childFolder != null)
					{
						var result = childFolder.GetFile(name, true);
						if (result)
						{
							return true;
						}
					}
				}

				if (string.Equals(file.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}

			return false;
		}
		#endregion // Get File

		#region Remove Files
		/// <summary>
		/// Removes the file from whichever folder holds it, at any depth; folders themselves are
		/// never removed here.
		/// </summary>
		public static void RemoveFile(this IFolder folder, File fileToRemove)
		{
			for (int i = 0; i < folder.Files.Count; i++)
			{
				File file = folder.Files[i];
				IFolder subfolder = file as IFolder;
				if (subfolder != null)
				{
					subfolder.RemoveFile(fileToRemove);
				}
				else
				{
					if (file == fileToRemove)
					{
						folder.Files.Remove(fileToRemove);
					}
				}
			}
		}
		#endregion // Remove Files

		public static void MergeFiles(this IFolder targetFolder, IFolder sourceFolder)
		{
			for (int i = 0; i < sourceFolder.Files.Count; i++)
			{
				File file = sourceFolder.Files[i];
				Folder folder = file as Folder;
				if (folder != null)
				{
					// GetFile matches a folder by comparing its FullName against the reference.
					Folder newFolder = targetFolder.GetFile(folder.Content) as Folder;
					if (newFolder == null)
					{
						// With no matching target, the whole folder is detached from its parent
						// and added to the target.
						folder.ParentFolder.Files.Remove(folder);
						targetFolder.Files.Add(folder);
					}
					else
					{
						MergeFiles(newFolder, folder);
					}
				}
				else
				{
					if (targetFolder.Files.FirstOrDefault(x => x.Content == file.Content) == null)
					{
						if (file.ParentFolder != null)
						{
							file.ParentFolder.RemoveFile(file);
						}

						targetFolder.Files.Add(file);
					}
				}

				// Moving an item out of the source shifts later items down one slot, so the index
				// steps back to revisit slot i. For example, with [A, B], moving A at i=0 leaves B
				// at 0, and i-- followed by i++ checks 0 again.
				if (!sourceFolder.Files.Contains(file))
				{
					i--;
				}
			}
		}

		#region Helpers
		/// <summary>
		/// Two nulls or the same reference give true, while exactly one null gives false.
		/// </summary>
		public static bool AreEqualFullNames(this File a, File b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}

			if (a == null || b == null)
			{
				return false;
			}

			return string.Equals(a.FullName, b.FullName, StringComparison.OrdinalIgnoreCase);
		}

		public static bool AreEqualFullNames(this Folder a, Folder b)
		{
			return AreEqualFullNames((IFolder)a, (IFolder)b);
		}

		public static bool AreEqualFullNames(this IFolder a, IFolder b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}

			if (a == null || b == null)
			{
				return false;
			}

			return string.Equals(a.FullName, b.FullName, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// After removing the folder, this call stops scanning the folder where it was found.
		/// </summary>
		public static void RemoveFolder(this IFolder folder, Folder folderToRemove)
        {
			for (int i = 0; i < folder.Files.Count; i++)
			{
				File file = folder.Files[i];
				IFolder subfolder = file as IFolder;
				if (subfolder != null)
				{
					if (subfolder == folderToRemove)
					{
						folder.Files.Remove(folderToRemove);
						return;
					}

					subfolder.RemoveFolder(folderToRemove);
				}
			}
        }
		#endregion // Helpers
	}
}
