/*
 * Design metadata for screen parts, which report that they do not update the project's default
 * viewport settings.
 */
namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;

    public class ScreenPartMetadata : IViewDesignMetadata
    {
        public bool UpdatesProjectDefaultViewportSettings
        {
            get
            {
                return false;
            }
        }
    }
}
