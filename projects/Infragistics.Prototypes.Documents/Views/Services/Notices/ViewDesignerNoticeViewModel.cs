/*
 * Data for designer notices: text, an optional check box whose state is read back after dismissal,
 * an Ok command, and an extended form with a button caption and an image.
 */
using System.Windows.Input;


namespace Infragistics.Prototypes.Documents.Views.Services.Notices
{
    public class ViewDesignerNoticeViewModel : DesignerNoticeViewModel
    {
        public string Description { get; set; }
        public string OkLabel { get; set; }
        public string CheckBoxText { get; set; }
        public bool CheckBoxIsChecked { get; set; }
        public ICommand Ok { get; set; }
    }

    public class ViewDesignerNoticeExtendedViewModel : ViewDesignerNoticeViewModel
    {
        public string OkButton { get; set; }
        public System.Windows.Media.ImageSource Image { get; set; }

    }
}
