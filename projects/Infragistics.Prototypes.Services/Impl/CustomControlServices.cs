/*
 * Lists a project's custom control files, picking them from the project's files by their
 * extension.
 */
using System.Collections.Generic;
using Infragistics.Prototypes.Model;
using System.Windows;

using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model.Files;


namespace Infragistics.Prototypes.Services.Impl
{
    public class CustomControlServices :  ICustomControlServices
    {

        public IEnumerable<File> GetProjectCustomControls(Project project)
        {
            // String equality is ordinal and case-sensitive, so ".PART" does not match.
            return project.GetFiles(@file => @file.Extension == ".part");
        }
    }
}
