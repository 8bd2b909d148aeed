namespace Infragistics.Controls.Layouts.Primitives
{
    using System.Windows;
    using Infragistics.Controls.Layouts;
    using System.Windows.Input;

	/// <summary>
	/// Command Source for the <see cref="PaneNavigatorCommand"/> enumeration and its associated commands.
	/// </summary>
	public class PaneNavigatorCommandSource : CommandSource
	{
		#region Base Class Overrides

		/// <summary>
		/// (overridden) Resolves and returns the specified command.
		/// </summary>
		/// <returns></returns>
		protected override ICommand ResolveCommand()
		{
			// A new command instance is created on each resolution.
			PaneNavigatorCommand paneCommand = this.CommandType;
			switch (paneCommand)
			{
				case PaneNavigatorCommand.Open:
					return new OpenPaneNavigatorCommand();
				case PaneNavigatorCommand.Close:
					return new ClosePaneNavigatorCommand();				
				// Values other than Open and Close resolve to null.
				default:
					return null;
			}
		}
		#endregion //Base Class Overrides

		#region Properties

		#region Public
		/// <summary>
		/// Returns or sets the command that is resolved by this command source.
		/// </summary>
		public PaneNavigatorCommand CommandType
		{
			get;
			set;
		}

		#endregion //Public
		#endregion //Properties		
	}

	/// <summary>
	/// Command that is executed on a <see cref="PaneNavigator"/>.
	/// </summary>
	public abstract class PaneNavigatorCommandBase : CommandBase
	{
		/// <summary>
		/// Called when the <see cref="PaneNavigatorCommandBase.Execute"/> method is called with the specified <see cref="PaneNavigator"/>. The derived class should override 
		/// this method to execute specific functionality.
		/// </summary>
		/// <param name="pane">The <see cref="PaneNavigator"/> where the command was triggered.</param>
		protected abstract void ExecuteCommand(PaneNavigator pane);

		/// <summary>
		/// Called when the <see cref="PaneNavigatorCommandBase.CanExecute"/> method is called with the specified <see cref="PaneNavigator"/>. The derived class should override 
		/// this method to provide its own logic for determining if the command can be executed on the specified <see cref="PaneNavigator"/>
		/// </summary>
		/// <param name="pane">The <see cref="PaneNavigator"/> where the command was triggered.</param>
		protected abstract bool CanExecuteCommand(PaneNavigator pane);

		/// <summary>
		/// See <see cref="CommandBase.CanExecute"/>.
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override bool CanExecute(object parameter)
		{
			// Anything that is not a navigator, including null, is handled by the base CanExecute.
			PaneNavigator navigator = parameter as PaneNavigator;

			if (null != navigator)
			{
				return this.CanExecuteCommand(navigator);
			}

			return base.CanExecute(parameter);
		}

		/// <summary>
		/// See <see cref="CommandBase.Execute"/>.
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override void Execute(object parameter)
		{
			PaneNavigator navigator = parameter as PaneNavigator;

			// Handled is set on the command source only when a navigator was supplied and the
			// command ran.
			if (null != navigator)
			{
				this.ExecuteCommand(navigator);

				if (this.CommandSource != null)
					this.CommandSource.Handled = true;
			}


			// The base Execute always runs after any navigator-specific handling.
			base.Execute(parameter);
		}
	}

	/// <summary>
	/// Opens a <see cref="PaneNavigator"/>.
	/// </summary>
	public class OpenPaneNavigatorCommand : PaneNavigatorCommandBase
	{
		/// <summary>
		/// (overridden) Executes the command on the specified <see cref="PaneNavigator"/>.
		/// </summary>
		/// <param name="navigator">The <see cref="PaneNavigator"/> where the command was triggered.</param>
		protected override void ExecuteCommand(PaneNavigator navigator)
		{
			if (navigator != null)
				navigator.Show();
		}

		/// <summary>
		/// (overridden) Returns a boolean indicating if the command can be executed on the specified <see cref="PaneNavigator"/>.
		/// </summary>
		/// <param name="navigator">The <see cref="PaneNavigator"/> where the command was triggered.</param>
		protected override bool CanExecuteCommand(PaneNavigator navigator)
		{
			// Opening is allowed only while the navigator is closed, so repeated triggers do not
			// call Show again.
			return navigator != null && navigator.IsOpen == false;
		}
	}

	/// <summary>
	/// Close a <see cref="PaneNavigator"/>.
	/// </summary>
	public class ClosePaneNavigatorCommand : PaneNavigatorCommandBase
	{
		/// <summary>
		/// (overridden) Executes the command on the specified <see cref="PaneNavigator"/>.
		/// </summary>
		/// <param name="navigator">The <see cref="PaneNavigator"/> where the command was triggered.</param>
		protected override void ExecuteCommand(PaneNavigator navigator)
		{
			// The navigator is hidden with a false argument.
			if (navigator != null)
				navigator.Hide(false);
		}

		/// <summary>
		/// (overridden) Returns a boolean indicating if the command can be executed on the specified <see cref="PaneNavigator"/>.
		/// </summary>
		/// <param name="navigator">The <see cref="PaneNavigator"/> where the command was triggered.</param>
		protected override bool CanExecuteCommand(PaneNavigator navigator)
		{
			// Closing is allowed only while the navigator is open.
			return navigator != null && navigator.IsOpen;
		}
	}
}
