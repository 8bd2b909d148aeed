/*
 * Plain data holder for one linked document row: display name, full location and shortened path.
 */
namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public class UpdateScreensLinkedDocViewModel
    {
        public string Name { get; set; }
        public string Location { get; set; }
        public string RelativePath { get; set; }
    }
}
