/*
 * Forwards activation on a content element to the scrollable-container edit policy when the
 * element's parent is a container whose design metadata marks it scrollable.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class EditingContainerPolicy : ExplicitPolicy
    {
        private readonly ScrollableContainerEditPolicy _scrollableContainerEditPolicy;

        public EditingContainerPolicy(ScrollableContainerEditPolicy scrollableContainerEditPolicy)
        {
            _scrollableContainerEditPolicy = scrollableContainerEditPolicy;
        }

        // The editors are displayed for some content elements, if necessary.

        public override void ActivateOnItem(DataObject obj)
        {
            base.ActivateOnItem(obj);

            // The item must be a ViewElement; any other DataObject makes the cast throw after the
            // base has already activated on it.
            var parentElement = ((ViewElement)obj).ParentElement;

            // An element without a parent keeps only the base activation.
            if (parentElement == null)
                return;

            var designMetadata = parentElement.GetDataType().GetMetadata<ContainerDesignMetadata>(true);

            if (designMetadata != null && designMetadata.Scrollable)
                _scrollableContainerEditPolicy.ActivateOnItem(obj);
        }

        public override void DeactivateCurrentItem()
        {
            base.DeactivateCurrentItem();

            // Guarded because the scrollable policy is only activated for children of scrollable
            // containers.
            if (_scrollableContainerEditPolicy.IsActive)
                _scrollableContainerEditPolicy.DeactivateCurrentItem();
        }
    }
}
