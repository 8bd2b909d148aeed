/*
 * State node whose behavior is all inherited from StateBoundViewModel. Its constructor only passes
 * the designer, thumbnail and preview services through.
 */
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	public class StateLabelViewModel : StateBoundViewModel
	{
		public StateLabelViewModel(DesignerServices services, IThumbnailServices thumbnailServices, PreviewServices previewServices)
			: base(services, thumbnailServices, previewServices)
		{

		}
	}
}
