/*
 * Maps an expandable field item command source's CommandType to a new OK, Cancel, StartPeek or
 * StopPeek command on each resolution; any other value yields null. None of these commands take
 * state from the source element.
 */
using System.Windows;
using System.Windows.Input;
namespace Infragistics.Controls.Grids.Primitives
{
	public class ExpandableFieldItemCommandSource : CommandSource
	{
		public ExpandableFieldItemCommandType CommandType
		{
			get;
			set;
		}
		protected override ICommand ResolveCommand()
		{
			switch (this.CommandType)
			{
			case ExpandableFieldItemCommandType.OK:
				return new ExpandableFieldItemOKCommand();
			case ExpandableFieldItemCommandType.Cancel:
				return new ExpandableFieldItemCancelCommand();
			case ExpandableFieldItemCommandType.StartPeek:
				return new ExpandableFieldItemStartPeekCommand();
			case ExpandableFieldItemCommandType.StopPeek:
				return new ExpandableFieldItemStopPeekCommand();
			default:
				return null;
			}
		}
	}
}
