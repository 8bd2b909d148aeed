using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services {
	/// <summary>
	/// Result of a load. DataObject carries the loaded content, and IsNew marks a reference to a
	/// document that does not exist yet.
	/// </summary>
	public class LoadResult
	{
		/// <summary>
		/// Loaded data object (file, style sheet, library, etc.).
		/// </summary>
		public DataObject DataObject { get; set; }

		/// <summary>
		/// Determines if the supplied reference is to be a new document (for Save As scenarios) -
		/// that is, the document does not exist yet. Both the <see cref="Project"/> and the file exist
		/// but the actual document file referenced does not yet exist.
		/// </summary>
		public bool IsNew { get; set; }
	}
}
