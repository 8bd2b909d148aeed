/*
 * Resolves a measure filter command source's CommandType to a new add, remove or clear
 * value-condition command, or to null for any other value.
 */
using System.Windows;
using System.Windows.Input;
namespace Infragistics.Controls.Grids.Primitives
{
	public class MeasureFilterFieldCommandSource : CommandSource
	{
		public MeasureFilterFieldCommandType CommandType
		{
			get;
			set;
		}
		protected override ICommand ResolveCommand()
		{
			switch (this.CommandType)
			{
			case MeasureFilterFieldCommandType.AddValueCondition:
				return new MeasureFilterFieldAddValueConditionCommand();
			case MeasureFilterFieldCommandType.RemoveValueCondition:
			{
				// The value condition to remove comes from the source element's DataContext. A
				// missing element, or a context that is not an IValueConditionViewModel, leaves
				// ConditionToRemove null, and executing then removes nothing.
				object obj = (base.SourceElement != null) ? base.SourceElement.DataContext : null;
				return new MeasureFilterFieldRemoveValueConditionCommand
				{
					ConditionToRemove = (obj as IValueConditionViewModel)
				};
			}
			case MeasureFilterFieldCommandType.ClearValueConditions:
				return new MeasureFilterFieldClearValueConditionsCommand();
			default:
				return null;
			}
		}
	}
}
