/*
 * Marks a column break in a flow; it carries no data, and a visitor gets Process followed at once
 * by Exit.
 */
using System;



namespace Infragistics.Documents.Reports.Report.Flow
{
	internal class FlowColumnBreak
	:	Element
	{
		public
		FlowColumnBreak(Report report)
		:	base(	report)
		{
		}



		public override void
		Process(Visitor visitor)
		{
			visitor.Process(this);
			visitor.Exit(this);
		}

		public override ElementType
		Type
		{
			get
			{
				return ElementType.FlowColumnBreak;
			}
		}
	}
}
