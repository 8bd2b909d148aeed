/*
 * Holds one device's identifier, display name and the unsaved document items that belong to it.
 */
using System.Collections.ObjectModel;

namespace Infragistics.Prototypes.Shell.UnsavedItems
{
    public class UnsavedDevice
    {
        public string Device { get; set; }

        public string DeviceDisplayName { get; set; }

        public ObservableCollection<UnsavedDocumentItemViewModel> UnsavedItems { get; set; }
    }
}
