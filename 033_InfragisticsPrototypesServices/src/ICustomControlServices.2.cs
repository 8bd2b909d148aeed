/*
 * Service contract that returns the files of a given project that count as custom controls.
 */
using System.Collections.Generic;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services {
	public interface ICustomControlServices : IService
	{
		IEnumerable<File> GetProjectCustomControls(Project project);
	}
}
