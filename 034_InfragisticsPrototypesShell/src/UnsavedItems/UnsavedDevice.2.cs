using System.Collections.ObjectModel;

namespace Infragistics.Prototypes.Shell.UnsavedItems
{
    public class UnsavedDevice
    {
        public string Device { get; set; }
        public ObservableCollection<UnsavedDocumentItemViewModel> UnsavedItems { get; set; }
    }
}
