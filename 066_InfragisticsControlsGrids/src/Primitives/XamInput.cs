using System.Windows;

using System.Windows.Controls;
using System.Windows.Data;



namespace Infragistics.Controls.Grids.Primitives

{
	/// <summary>

	/// Represents a TextBox for use within a ComboEditor or as a standalone editor which updates any binding on the 

	/// Text property as the user enters text rather than after the control as lost focus.

	/// </summary>

	public class XamInput : TextBox

	{



		#region Constructor



		/// <summary>

		/// Initializes an instance of this control

		/// </summary>

		public XamInput()

		{

			this.TextChanged += this.OnTextChanged;

		}



		#endregion // Constructor



		#region Event Handlers

		/// <summary>
		/// Pushes Text to the binding source on every change, not when focus is lost. With no
		/// binding on Text nothing happens.
		/// </summary>
		private void OnTextChanged(object sender, TextChangedEventArgs e)

		{

			BindingExpression exp = this.GetBindingExpression(TextBox.TextProperty);

			if (exp != null)
			{
				exp.UpdateSource();
			}

		}

		#endregion // Event Handlers



	}

}
