/*
 * Treats a Set of Content width or height as hidden only when the element itself is a Content. One
 * such operation per key frame and element stays on the timeline and the second is paired to it.
 * The same properties set on other element types, and operations other than Set, are always shown.
 */
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Models.PropertyEditor.PropertyAttributes;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Rules
{
    public class ContentSizeTimelineRule : HiddenOperationTimelineRule
    {
        public ContentSizeTimelineRule(ViewDesignerServices services) : base(services)
        {
        }

        protected override bool IsHiddenOperation(Operation operation, ViewElement element)
        {
            if (element is Content)
            {
                Set set = operation as Set;
                if (set != null)
                {
                    if (set.Property == Content.WidthProperty ||
                        set.Property == Content.HeightProperty)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
