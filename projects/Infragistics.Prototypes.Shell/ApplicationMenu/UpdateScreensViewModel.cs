/*
 * Top-level view model for the update screens dialog, holding one screen part row per reference
 * count detail in the order given.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public class UpdateScreensViewModel : ViewModelBase
    {
        /// <summary>
        /// Each detail's reference becomes the row name and its linked documents become the child
        /// rows; an empty sequence leaves the list empty.
        /// </summary>
        public UpdateScreensViewModel(IEnumerable<ReferenceCountDetail> referenceCountResult)
        {
            this.ScreenParts = new ObservableCollection<UpdateScreensScreenPartViewModel>();
            foreach (var detail in referenceCountResult)
            {
                this.ScreenParts.Add(new UpdateScreensScreenPartViewModel(detail.Reference, detail.LinkedDocuments));
            }
        }

        public ObservableCollection<UpdateScreensScreenPartViewModel> ScreenParts { get; set; }
    }
}
