using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Represents an action contained in a DropDownButton.
	/// </summary>
	public class DropDownAction : Control
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DropDownAction"/> class.
		/// </summary>
		public DropDownAction()
		{
			// Selects the default style keyed by this type for rendering the action.
			this.DefaultStyleKey = typeof(DropDownAction);
		}

		/// <summary>
		/// Gets or sets the label of the Action.
		/// </summary>
		public string Label
		{
			get { return (string)this.GetValue(LabelProperty); }
			set { this.SetValue(LabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets the Action.
		/// </summary>
		public ICommand Action
		{
			get { return (ICommand)this.GetValue(ActionProperty); }
			set { this.SetValue(ActionProperty, value); }
		}
		/// <summary>
		/// Register the Label dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelProperty =
			DependencyProperty.Register("Label", typeof(string), typeof(DropDownAction), null);

		/// <summary>
		/// Register the Action dependency property.
		/// </summary>
		public static readonly DependencyProperty ActionProperty =
			DependencyProperty.Register("Action", typeof(ICommand), typeof(DropDownAction), null);

        /// <summary>
        /// The button argument is not read. The command receives this action as its parameter, and
        /// nothing runs while the action is disabled or has no command.
        /// </summary>
        internal void Execute( DropDownButton button)
        {
            if (this.IsEnabled && this.Action != null)
            {
                this.Action.Execute(this);
            }
        }
	}
}
