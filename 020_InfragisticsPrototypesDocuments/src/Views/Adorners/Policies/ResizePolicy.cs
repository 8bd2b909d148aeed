/*
 * Restricts the inherited single-element interactive-operation policy to resize gestures by
 * answering IsValidOperation with the helper's IsResize check.
 */
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class ResizePolicy : InteractiveOperationOnSingleElementPolicy
    {
        public ResizePolicy(DesignerServices services) : base(services) { }

        protected override bool IsValidOperation(InteractiveOperationHelper helper)
        {
            return helper.IsResize();
        }
    }
}
