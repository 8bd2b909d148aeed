using System.IO;

namespace Infragistics.Prototypes.Services.FileSystem
{
	/// <summary>
	/// Represents a file
	/// </summary>
	public class ChangeFile
	{
		/// <summary>
		/// Gets or sets the file.
		/// </summary>
		public FileInfo FileInfo { get; set; }
		/// <summary>
		/// Gets or sets the type of the change.
		/// </summary>
		public ChangeType ChangeType { get; set; }
		/// <summary>
		/// Gets or sets the old name of the file.
		/// </summary>
		public string OldName { get; set; }
	}
}
