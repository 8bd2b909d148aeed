/*
 * Finds a project's custom controls by filtering the project's files on their extension.
 */
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services.Impl
{
	public class CustomControlServices : ICustomControlServices
	{
		#region ICustomControlServices Members

		public System.Collections.Generic.IEnumerable<File> GetProjectCustomControls(Project project)
		{
			// Only files whose extension equals ".part" are returned.
			return project.GetFiles(f => f.Extension == ".part");
		}

		#endregion
	}
}
