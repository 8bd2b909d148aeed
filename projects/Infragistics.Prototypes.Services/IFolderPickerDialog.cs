using System;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Services.Events;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Interface implemented by all folder pickers, across all platforms
    /// </summary>
    public interface IFolderPickerDialog
    {
        /// <summary>
        /// Shows the dialog for the given title (it will not be shown any "SELECT" button) and initialFolder. 
        /// </summary>            
        void Show(string title, string folder, IEventAggregator eventAggregator, Action<FolderPickerResultEventArgs> callback, bool forceCustom = false);
    }
}
