/*
 * View model carrying two commands, one adding an animation group and one adding an on-load
 * transition, for a timeline toolbar.
 */
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Extensions;
namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class AddToTimelineViewModel : ViewModelBase
    {
        public DelegateCommand AddAnimationGroup { get; set; }
        public DelegateCommand AddOnLoadTransition { get; set; }
    }
}
