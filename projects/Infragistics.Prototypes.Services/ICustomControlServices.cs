/*
 * Contract for listing the files a project holds as custom controls.
 */
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services 
{
    public interface ICustomControlServices 
	{
		IEnumerable<File> GetProjectCustomControls( Model.Project project );
	}
}
