/*
 * Policy that ties FocusedTaskPolicy to InteractiveCreationTask by passing that task type and the
 * designer services to the base constructor.
 */
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Tasks;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class InteractiveCreationPolicy :
        FocusedTaskPolicy
    {
        public InteractiveCreationPolicy(DesignerServices services)
            : base(services, typeof(InteractiveCreationTask))
        {
        }
    }
}
