/*
 * Marker notice type for version compatibility, with no extra members.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.Notices
{
    public class VersionCompatibilityNoticeViewModel : DesignerNoticeViewModel
    {
    }
}
