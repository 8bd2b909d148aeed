/*
 * Applies the shared hidden-operation pairing to viewbox content sizing. A Set of the content
 * width or content height extension property counts as hidden, so only the first one per key frame
 * and element appears on the timeline. Any other operation type passes through untouched.
 */
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Rules
{
    public class ContainerSizeTimelineRule : HiddenOperationTimelineRule
    {
        private readonly ViewDesignerServices _services;

        public ContainerSizeTimelineRule(ViewDesignerServices services) : base(services)
        {
            _services = services;
        }

        protected override bool IsHiddenOperation(Operation operation, ViewElement element)
        {
            Set set = operation as Set;
            if (set == null)
            {
                return false;
            }
            return set.Property == Viewbox.ContentWidthExtensionProperty ||
                set.Property == Viewbox.ContentHeightExtensionProperty;
        }
    }
}
