/*
 * PrepareFix checks a whole view or one object reference into a FixReport; Fix then acts on a
 * report.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
	public interface IFixer
	{
		bool PrepareFix( View view, FixReport fixReport );

		VisitorAction PrepareFix( DataObject source, DataProperty property, DataObject value, FixReport fixReport );

		void Fix( FixReport report );
	}
}
