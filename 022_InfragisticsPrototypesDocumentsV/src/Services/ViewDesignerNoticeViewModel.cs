/*
 * Holds the settings for one designer notice as plain auto-properties: its texts, a check box
 * state, the element it is placed against, a severity, a dismissal flag and the commands for OK
 * and dismissal.
 */
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class ViewDesignerNoticeViewModel : DesignerNoticeViewModel
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string OkLabel { get; set; }

        public string CheckBoxText { get; set; }
        public bool CheckBoxIsChecked { get; set; }

        public UIElement RelativeTo { get; set; }
        public NoticeSeverity Severity { get; set; }
        public bool DismissOnInteraction { get; set; }
        public ICommand OnDismiss { get; set; }
        public ICommand OnOk { get; set; }
    }
}
