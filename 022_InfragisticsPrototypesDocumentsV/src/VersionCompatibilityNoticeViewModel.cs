/*
 * A designer notice view model that adds no members to DesignerNoticeViewModel.
 */
using System.Reactive.Subjects;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Platforms;

namespace Infragistics.Prototypes.Documents.Views
{
    public class VersionCompatibilityNoticeViewModel : DesignerNoticeViewModel
    {
    }
}
