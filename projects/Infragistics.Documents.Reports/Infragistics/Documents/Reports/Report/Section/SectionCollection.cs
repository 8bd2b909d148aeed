/*
 * A plain list type for sections, adding no members.
 */
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Section
    {
    class SectionCollection : List<Section>
        {
        }
    }
