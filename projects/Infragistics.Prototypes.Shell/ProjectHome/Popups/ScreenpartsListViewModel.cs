/*
 * Top-level view model for the screen part list, holding one row per reference count detail in the
 * input order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ProjectHome.Popups
{
    public class ScreenpartsListViewModel : ViewModelBase
    {
        /// <summary>
        /// Each detail's reference names the row and its linked documents fill the row's children;
        /// an empty sequence leaves the list empty.
        /// </summary>
        public ScreenpartsListViewModel(IEnumerable<ReferenceCountDetail> referenceCountResult)
        {
            this.ScreenParts = new ObservableCollection<ScreenpartsListScreenPartViewModel>();
            foreach (var referenceCountDetail in referenceCountResult)
            {
                this.ScreenParts.Add(new ScreenpartsListScreenPartViewModel(referenceCountDetail.Reference, referenceCountDetail.LinkedDocuments));
                
            }
        }
        public ObservableCollection<ScreenpartsListScreenPartViewModel> ScreenParts { get; set; }
    }
}
