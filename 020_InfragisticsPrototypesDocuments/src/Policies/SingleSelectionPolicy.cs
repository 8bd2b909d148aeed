/*
 * Fixes the type argument of the generic SingleSelectionPolicy to DataObject and passes the
 * designer services unchanged to the base constructor.
 */
using Infragistics.Designers.Services;
using Infragistics.Designers;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Policies
{
    public class SingleSelectionPolicy : SingleSelectionPolicy<DataObject>
    {
        public SingleSelectionPolicy(DesignerServices services)
            : base(services)
        {
        }
    }
}
