/*
 * A base view model for designer notices that can announce its own removal, and a notice for the
 * screen parts toolbox with a folder path and commands to open it and dismiss the notice.
 */
using System;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public abstract class DesignerNoticeViewModel : Infragistics.Prototypes.Extensions.ViewModelBase
    {
        public event EventHandler<EventArgs> NoticeRemoved;

        /// <summary>
        /// Raises NoticeRemoved with empty args and does nothing when no handler is attached.
        /// </summary>
        protected void RaiseNoticeRemoved()
        {
            if (NoticeRemoved != null)
                NoticeRemoved(this, EventArgs.Empty);
        }
    }
    public class ScreenPartsToolboxNoticeViewModel : DesignerNoticeViewModel
    {
        public string Folder { get; set; }
        public ICommand OpenFolder { get; set; }
        public ICommand Dismiss { get; set; }
    }

}
