/*
 * Base for designer notices: subclasses call RaiseNoticeRemoved to announce they are finished, and
 * nothing happens when there are no subscribers.
 */
using Infragistics.Prototypes.Extensions;
using System;

namespace Infragistics.Prototypes.Documents.Views.Services.Notices
{
    public abstract class DesignerNoticeViewModel : ViewModelBase, IRemoveAwareNotice
    {
        protected internal void RaiseNoticeRemoved()
        {
            if (NoticeRemoved != null)
                NoticeRemoved(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> NoticeRemoved;
    }
}
