/*
 * Hides viewbox scroll operations. A Set of the horizontal or vertical offset extension property
 * counts as hidden, so the base rule shows only one per key frame and element and mirrors timing
 * edits onto the other. Operations other than Set are never hidden.
 */
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Models.PropertyEditor.PropertyAttributes;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Rules
{
    public class ContainerScrollTimelineRule : HiddenOperationTimelineRule
    {
        public ContainerScrollTimelineRule(ViewDesignerServices services) : base(services)
        {
        }

        protected override bool IsHiddenOperation(Operation operation, ViewElement element)
        {
            Set set = operation as Set;
            if (set == null)
            {
                return false;
            }
            return set.Property == Viewbox.HorizontalOffsetExtensionProperty ||
                set.Property == Viewbox.VerticalOffsetExtensionProperty;
        }
    }
}
