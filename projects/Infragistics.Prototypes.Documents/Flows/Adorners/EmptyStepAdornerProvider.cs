using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Documents.Flows.Adorners.Policies;

namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
    /// <summary>
    /// EmptyStepAdornerProvider derives from ReusableAdornerProvider
    /// and is used to provide EmptyStepAdorner for EmptyStep.
    /// </summary>
    [UsesItemPolicy(typeof(HoverPolicy))]
    public class EmptyStepAdornerProvider : ReusableAdornerProvider<EmptyStepAdorner>
    {
        /// <summary>
        /// Instantiates a new instance.
        /// </summary>
        public EmptyStepAdornerProvider(DesignerServices services)
            : base(services)
        {
        }


        /// <summary>
        /// Create a new instance of EmptyStepAdorner.
        /// </summary>
        protected override EmptyStepAdorner CreatePooledAdorner()
        {
            // Unlike the edit step adorner, this one is built without a provider. It sits at the
            // FlowCanvasAdorner z-index rather than FlowAdorner.
            EmptyStepAdorner result = new EmptyStepAdorner();
            result.SetZIndex(AdornerIndex.FlowCanvasAdorner);

            return result;
        }
    }
}
