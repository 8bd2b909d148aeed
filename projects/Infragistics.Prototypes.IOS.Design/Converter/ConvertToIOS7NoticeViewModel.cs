/*
 * View model for a designer notice that holds an expand flag and two commands, which whoever
 * creates it assigns; IsExpanded passes its backing field, new value and name to the base SetValue
 * helper.
 */
using System.Windows.Input;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.Notices;

namespace Infragistics.Prototypes.IOS.Design.Converter
{
    public class ConvertToIOS7NoticeViewModel : DesignerNoticeViewModel
    {
        private bool _isExpanded;

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                this.SetValue(ref _isExpanded, value, "IsExpanded");
            }
        }

        public ICommand Convert { get; set; }

        public ICommand Dismiss { get; set; }
    }
}
