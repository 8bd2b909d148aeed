/*
 * Holds a list of files that cannot be shared and builds a message from its count: exactly one
 * file gives the singular sentence, and any other count, zero included, gives the plural form with
 * the number.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Infragistics.Models.Data.Adapters;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
  public class ProjectHomeShareInvalidFilesVideModel
  {
    public ProjectHomeShareInvalidFilesVideModel(List<File> invalidFiles)
    {
      Files = invalidFiles;
    }

    public List<File> Files { get; private set; }
    public string Message
    {
      get
      {
        if(Files.Count == 1)
        {
          return "There's an invalid file we can't share.";
        }
        return string.Format("There are {0} invalid files we can't share.", Files.Count);
      }
    }
  }
}
