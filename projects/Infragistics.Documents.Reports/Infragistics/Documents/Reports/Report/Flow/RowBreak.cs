/*
 * A content-free flow element marking a row break: visitors get Process and Exit with nothing in
 * between, and Type reports FlowRowBreak.
 */
using System;
using Infragistics.Documents.Reports.Report.Band;

namespace Infragistics.Documents.Reports.Report.Flow
{

    internal class RowBreak : Element
    {
        #region Constructor

        public RowBreak(Infragistics.Documents.Reports.Report.Report report)
            : base(report)
        {
        }

        #endregion

		#region Methods

		public override void Process(Visitor visitor)
		{
			visitor.Process(this);
			visitor.Exit(this);
		}

		#endregion

		#region Properties

		public override ElementType Type
		{
			get
			{
				return ElementType.FlowRowBreak;
			}
		}

		#endregion
    }
}
