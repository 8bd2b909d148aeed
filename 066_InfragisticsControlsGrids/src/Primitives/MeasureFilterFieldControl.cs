/*
 * Templated control that holds a filterable measure view model and is the command target for the
 * value-condition commands. SupportsCommand accepts the add, remove and clear commands.
 * GetParameter passes the control itself to them, and their Execute methods call back into the
 * methods here. Those methods forward straight to ViewModel.
 */
using Infragistics.Olap;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
namespace Infragistics.Controls.Grids.Primitives
{
	public class MeasureFilterFieldControl : Control, ICommandTarget
	{
		public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(IFilterableMeasureViewModel), typeof(MeasureFilterFieldControl), null);
		public IFilterableMeasureViewModel ViewModel
		{
			get
			{
				return (IFilterableMeasureViewModel)base.GetValue(MeasureFilterFieldControl.ViewModelProperty);
			}
			set
			{
				base.SetValue(MeasureFilterFieldControl.ViewModelProperty, value);
			}
		}
		public MeasureFilterFieldControl()
		{
			base.DefaultStyleKey = typeof(MeasureFilterFieldControl);
		}
		/// <summary>
		/// ViewModel must be set before these forwarding methods run; none of them checks it for
		/// null.
		/// </summary>
		public void AddValueCondition()
		{
			this.ViewModel.AddValueCondition();
		}
		public void RemoveValueCondition(IValueConditionViewModel valueCondition)
		{
			this.ViewModel.RemoveValueCondition(valueCondition);
		}
		public void ClearValueConditions()
		{
			this.ViewModel.ClearValueConditions();
		}
		bool ICommandTarget.SupportsCommand(ICommand command)
		{
			return command is MeasureFilterFieldAddValueConditionCommand || command is MeasureFilterFieldRemoveValueConditionCommand || command is MeasureFilterFieldClearValueConditionsCommand;
		}
		/// <summary>
		/// Returns this control for the three value-condition commands; any other command gets the
		/// boxed value false.
		/// </summary>
		object ICommandTarget.GetParameter(CommandSource source)
		{
			if (source.Command is MeasureFilterFieldAddValueConditionCommand || source.Command is MeasureFilterFieldRemoveValueConditionCommand || source.Command is MeasureFilterFieldClearValueConditionsCommand)
			{
				return this;
			}
			return false;
		}
	}
}
