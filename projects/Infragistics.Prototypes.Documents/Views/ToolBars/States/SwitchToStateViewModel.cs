/*
 * Derives from the shared state-bound view model, passing all three services straight to the base
 * constructor, and changes only IsSwitchTo, so callers reading that flag can tell this type apart.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class SwitchToStateViewModel : StateBoundViewModel
    {
        public SwitchToStateViewModel(DesignerServices services, Infragistics.Prototypes.Services.IThumbnailServices thumbnailServices, Services.PreviewServices previewServices)
            : base(services, thumbnailServices, previewServices)
        {
        }

        /// <summary>
        /// Always true for this type, whatever the base returns.
        /// </summary>
        public override bool IsSwitchTo
        {
            get
            {
                return true;
            }
        }
    }
}
