/*
 * Turns the CommandType set on an advanced filter command source into a new command object each
 * time the command is resolved. Where a command needs context from the source element, it is
 * copied in at that point.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace Infragistics.Controls.Grids.Primitives
{
	public class AdvancedFilterFieldCommandSource : CommandSource
	{
		public AdvancedFilterFieldCommandType CommandType
		{
			get;
			set;
		}
		protected override ICommand ResolveCommand()
		{
			switch (this.CommandType)
			{
			case AdvancedFilterFieldCommandType.AddLabelCondition:
				return new AdvancedFilterFieldAddLabelConditionCommand();
			case AdvancedFilterFieldCommandType.RemoveLabelCondition:
			{
				// The condition to remove is the source element's DataContext. A missing element,
				// or a context that is not an ILabelConditionViewModel, leaves ConditionToRemove
				// null, and executing then removes nothing.
				object obj = (base.SourceElement != null) ? base.SourceElement.DataContext : null;
				return new AdvancedFilterFieldRemoveLabelConditionCommand
				{
					ConditionToRemove = (obj as ILabelConditionViewModel)
				};
			}
			case AdvancedFilterFieldCommandType.ClearLabelConditions:
				return new AdvancedFilterFieldClearLabelConditionsCommand();
			case AdvancedFilterFieldCommandType.SelectHierarchySubTree:
			{
				// The search text is read only when the source element is a TextBox; otherwise it
				// stays null.
				string searchText = null;
				TextBox textBox = base.SourceElement as TextBox;
				if (textBox != null)
				{
					searchText = textBox.Text;
				}
				return new AdvancedFilterFieldSelectHierarchySubTreeCommand
				{
					SearchText = searchText
				};
			}
			default:
				return null;
			}
		}
	}
}
