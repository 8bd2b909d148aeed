/*
 * Thumbnail view model for a state that adds nothing to StateBoundViewModel and only passes the
 * three services through.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class StateThumbViewModel : StateBoundViewModel
    {
        public StateThumbViewModel(DesignerServices services, Infragistics.Prototypes.Services.IThumbnailServices thumbnailServices, Services.PreviewServices previewServices)
            : base(services, thumbnailServices, previewServices)
        {
        }


    }
}
