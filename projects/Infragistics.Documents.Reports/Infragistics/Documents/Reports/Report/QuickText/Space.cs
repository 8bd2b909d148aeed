/*
 * A unit that marks a space; it adds nothing to Unit beyond reporting UnitType.Space.
 */
using System;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.QuickText
{
    internal class Space : Unit
    {
        #region Internal Interface

        public override UnitType Type
        {
            get
            {
                return UnitType.Space;
            }
        }

        #endregion
    }
}
