/*
 * Design metadata for pages, which report that they update the project's default viewport
 * settings.
 */
namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    using Infragistics.Prototypes.Model.Views;

    public class PageMetadata : IViewDesignMetadata
    {
        public PageMetadata(Page page, IDesignManagerHelper helper)
        {
        }

        public bool UpdatesProjectDefaultViewportSettings
        {
            get { return true; }
        }
    }
}
