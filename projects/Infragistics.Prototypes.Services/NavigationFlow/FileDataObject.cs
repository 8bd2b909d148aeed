/*
 * Pairs a File with a DataObject of type T; both values are set only in the constructor and have
 * private setters.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services.NavigationFlow
{
    public class FileDataObject<T> where T : DataObject
    {
        public FileDataObject(File file, T dataObject)
        {
            File = file;
            DataObject = dataObject;
        }

        public File File { get; private set; }
        public T DataObject { get; private set; }
    }
}
