namespace Infragistics.Controls.Layouts
{
    using Infragistics.Controls.Layouts.Primitives;
    using System.Windows.Input;

	/// <summary>
	/// Command Source for the <see cref="XamDockPaneCommand"/> enumeration and its associated commands.
	/// </summary>
	public class XamDockPaneCommandSource : CommandSource
	{
		#region Properties

		#region Public Properties

		/// <summary>
		/// Returns or sets the command that is resolved by this command source.
		/// </summary>
		public XamDockPaneCommand CommandType
		{
			get;
			set;
		}

		/// <summary>
		/// Returns or sets the command that is resolved instead of <see cref="CommandType"/> while the Control key is pressed.
		/// </summary>
		public XamDockPaneCommand? AlternateCommandType
		{
			get;
			set;
		}

		#endregion //Public Properties

		#endregion //Properties

		#region Base Class Overrides

		/// <summary>
		/// (overridden) Resolves and returns the specified command.
		/// </summary>
		/// <returns></returns>
		protected override ICommand ResolveCommand()
		{
			// The command is resolved fresh on each call, so the Control key state is read at the
			// moment of resolution rather than when the source was created.
			XamDockPaneCommand paneCommand = this.CommandType;
			bool isControlPressed = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;

			// Holding Control only switches commands when an alternate is set; otherwise the
			// primary command is used even with Control down.
			if (isControlPressed && this.AlternateCommandType.HasValue)
				paneCommand = this.AlternateCommandType.Value;

			// Each call returns a new command instance, so no state is shared between resolutions.
			switch (paneCommand)
			{
				case XamDockPaneCommand.Dock:
					return new DockCommand();
				case XamDockPaneCommand.Float:
					return new FloatCommand();
				case XamDockPaneCommand.AlwaysFloat:
					return new AlwaysFloatCommand();
				case XamDockPaneCommand.Unpin:
					return new UnpinCommand();
				case XamDockPaneCommand.Maximize:
					return new MaximizePaneCommand();
				case XamDockPaneCommand.ToggleMaximize:
					return new ToggleMaximizePaneCommand();
				case XamDockPaneCommand.Restore:
					return new RestorePaneCommand();
				case XamDockPaneCommand.OpenUnpinnedPane:
					return new OpenUnpinnedPaneCommand();
				case XamDockPaneCommand.DockAsTabbedDocument:
					return new DockAsTabbedDocumentCommand();
				case XamDockPaneCommand.Activate:
					return new ActivateCommand();
				case XamDockPaneCommand.Hide:
					return new HideCommand();
				case XamDockPaneCommand.Unhide:
					return new UnhideCommand();
				case XamDockPaneCommand.MoveToNextTabGroup:
					return new MoveToNextTabGroupCommand();
				case XamDockPaneCommand.MoveToPreviousTabGroup:
					return new MoveToPreviousTabGroupCommand();
				case XamDockPaneCommand.NewHorizontalTabGroup:
					return new NewHorizontalTabGroupCommand();
				case XamDockPaneCommand.NewVerticalTabGroup:
					return new NewVerticalTabGroupCommand();
				case XamDockPaneCommand.Select:
					return new SelectCommand();
				case XamDockPaneCommand.CloseAllButThis:
					return new CloseAllButThisCommand();
				case XamDockPaneCommand.DockTab:
					return new DockTabCommand();
				// Values without a mapped command resolve to null, leaving the source with no
				// command.
				default:
					return null;
			}
		}

		#endregion //Base Class Overrides
	}
}
