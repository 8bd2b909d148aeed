/*
 * Wraps one DesignerNotificationControlViewModel for a toolbox panel. The constructor creates it,
 * and AddNotice and RemoveNotice pass straight through to it, with RemoveNotice returning the
 * inner result unchanged. Notifications has a public setter, so a replacement instance receives
 * all later calls.
 */
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class NoticesToolboxViewModel : ViewModelBase
    {
        public NoticesToolboxViewModel()
        {
            this.Notifications = new DesignerNotificationControlViewModel();
        }

        public DesignerNotificationControlViewModel Notifications { get; set; }

        public void AddNotice( DesignerNoticeViewModel notice )
        {
            Notifications.AddNotice( notice );
        }

      

        public bool RemoveNotice( DesignerNoticeViewModel notice )
        {           
            return Notifications.RemoveNotice( notice );
        }
    }
}
