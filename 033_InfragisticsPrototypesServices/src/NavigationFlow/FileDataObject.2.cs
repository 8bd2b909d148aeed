/*
 * Pairs a project file with one data object of a type derived from DataObject. Both are set only
 * in the constructor and cannot be replaced afterwards.
 */
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Services.NavigationFlow
{
    public class FileDataObject<T> where T : DataObject
    {
        public FileDataObject(File file, T dataObject)
        {
            File = file;
            DataObject = dataObject;
        }

        public File File { get; private set;}

        public T DataObject { get; private set; }
    }
}
