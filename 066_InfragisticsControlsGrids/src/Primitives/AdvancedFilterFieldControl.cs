/*
 * Templated control that holds an advanced filter view model and is the command target for the
 * label-condition and hierarchy-search commands. SupportsCommand accepts the four advanced-filter
 * command types. GetParameter hands the control itself to those commands, whose Execute methods
 * call back into the public methods here. Those methods forward straight to ViewModel.
 */
using Infragistics.Olap;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace Infragistics.Controls.Grids.Primitives
{
	[TemplateVisualState(Name = "TopCount", GroupName = "ValueFilters")]
	public class AdvancedFilterFieldControl : Control, ICommandTarget
	{
		public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(IAdvancedFilterViewModel), typeof(AdvancedFilterFieldControl), null);
		public IAdvancedFilterViewModel ViewModel
		{
			get
			{
				return (IAdvancedFilterViewModel)base.GetValue(AdvancedFilterFieldControl.ViewModelProperty);
			}
			set
			{
				base.SetValue(AdvancedFilterFieldControl.ViewModelProperty, value);
			}
		}
		public AdvancedFilterFieldControl()
		{
			base.DefaultStyleKey = typeof(AdvancedFilterFieldControl);
		}
		/// <summary>
		/// ViewModel must be set before any of these forwarding methods run, because they call it
		/// without a null check.
		/// </summary>
		public void AddLabelCondition()
		{
			this.ViewModel.AddLabelCondition();
		}
		public void RemoveLabelCondition(ILabelConditionViewModel labelCondition)
		{
			this.ViewModel.RemoveLabelCondition(labelCondition);
		}
		public void ClearLabelConditions()
		{
			this.ViewModel.ClearLabelConditions();
		}
		bool ICommandTarget.SupportsCommand(ICommand command)
		{
			return command is AdvancedFilterFieldAddLabelConditionCommand || command is AdvancedFilterFieldRemoveLabelConditionCommand || command is AdvancedFilterFieldClearLabelConditionsCommand || command is AdvancedFilterFieldSelectHierarchySubTreeCommand;
		}
		/// <summary>
		/// Returns this control for the four supported command types, so their casts of the
		/// parameter succeed; any other command gets the boxed value false.
		/// </summary>
		object ICommandTarget.GetParameter(CommandSource source)
		{
			if (source.Command is AdvancedFilterFieldAddLabelConditionCommand || source.Command is AdvancedFilterFieldRemoveLabelConditionCommand || source.Command is AdvancedFilterFieldClearLabelConditionsCommand || source.Command is AdvancedFilterFieldSelectHierarchySubTreeCommand)
			{
				return this;
			}
			return false;
		}
	}
}
