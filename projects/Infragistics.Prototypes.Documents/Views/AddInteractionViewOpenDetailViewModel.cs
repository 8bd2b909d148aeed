/*
 * Open-detail view model for an add-interaction view; it adds nothing of its own and passes the
 * services and document straight to ViewOpenDetailViewModel.
 */
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views
{
  public class AddInteractionViewOpenDetailViewModel : ViewOpenDetailViewModel
  {
    public AddInteractionViewOpenDetailViewModel(IDocumentServices documentServices, IEnvironmentServices environmentServices, IRepositoryServices repositoryServices, IThumbnailServices thumbnailServices, Model.IDocument document)
    :base(documentServices, environmentServices, repositoryServices, thumbnailServices, document)
    {
    }
  }
}
