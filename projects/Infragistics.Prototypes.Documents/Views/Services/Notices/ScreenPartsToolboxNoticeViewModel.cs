/*
 * Notice view model for the Screen Parts toolbox, carrying a folder path plus commands to open
 * that folder and to dismiss.
 */
using System.Windows.Input;
using Infragistics.Prototypes.Documents.Views.Services.Notices;

namespace Infragistics.Prototypes.Documents.Views.Services.Notices
{
    public class ScreenPartsToolboxNoticeViewModel : DesignerNoticeViewModel
    {
        public string Folder { get; set; }
        public ICommand OpenFolder { get; set; }
        public ICommand Dismiss { get; set; }
    }
}
