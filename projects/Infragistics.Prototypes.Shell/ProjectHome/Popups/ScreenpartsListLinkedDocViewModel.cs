/*
 * Plain data row for one document that links to a screen part: display name, full location and
 * shortened path.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Shell.ProjectHome.Popups
{
    public class ScreenpartsListLinkedDocViewModel
    {
        public string Name { get; set; }
        public string Location { get; set; }
        public string RelativePath { get; set; }
    }
}
