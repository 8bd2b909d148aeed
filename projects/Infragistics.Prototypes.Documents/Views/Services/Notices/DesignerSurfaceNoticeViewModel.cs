/*
 * Settable description of a notice shown on the designer surface, which can wrap another notice as
 * Content. None of these auto-properties raise change notification.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.Notices
{
    using Infragistics.Prototypes.Extensions;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows;

    public class DesignerSurfaceNoticeViewModel : DesignerNoticeViewModel
    {
        public string Title { get; set; }

        public bool IsOpen { get; set; }
        public bool DismissOnInteraction { get; set; }
        public bool ShowCloseButton { get; set; }
        public UIElement RelativeTo { get; set; }
        public DesignerNoticeViewModel Content { get; set; }
        public ICommand OnDismiss { get; set; }
        public NoticeSeverity Severity { get; set; }
    }
}
