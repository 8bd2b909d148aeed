/*
 * Command that stops a peek on the ExpandableFieldItemControl passed as parameter, if there is
 * one, then marks the command source handled and runs the base execution.
 */
namespace Infragistics.Controls.Grids.Primitives
{
	public class ExpandableFieldItemStopPeekCommand : CommandBase
	{
		public override bool CanExecute(object parameter)
		{
			return true;
		}
		public override void Execute(object parameter)
		{
			ExpandableFieldItemControl expandableFieldItemControl = parameter as ExpandableFieldItemControl;
			if (expandableFieldItemControl != null)
			{
				expandableFieldItemControl.StopPeek();
			}
			base.CommandSource.Handled = true;
			base.Execute(parameter);
		}
	}
}
