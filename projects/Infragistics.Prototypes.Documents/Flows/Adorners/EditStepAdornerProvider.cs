/*
 * Supplies EditStepAdorner instances for reuse on flow steps, and the class is linked to
 * HoverPolicy by its attribute. Each adorner is created with this provider and the designer
 * services that the provider was built with.
 */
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
    [UsesItemPolicy(typeof(HoverPolicy))]
    public class EditStepAdornerProvider : ReusableAdornerProvider<EditStepAdorner>
    {
        /// <summary>
        /// The base class stores these services, and they are read back through this.Services each
        /// time an adorner is created.
        /// </summary>
        public EditStepAdornerProvider(FlowDesignerServices services)
            : base(services)
        {
        }


        /// <summary>
        /// The cast matches the constructor, which only accepts FlowDesignerServices. Every pooled
        /// adorner is drawn at the FlowAdorner z-index.
        /// </summary>
        protected override EditStepAdorner CreatePooledAdorner()
        {
            EditStepAdorner result = new EditStepAdorner(this, (FlowDesignerServices)this.Services);
            result.SetZIndex(AdornerIndex.FlowAdorner);
            return result;   
        }
    }
}
