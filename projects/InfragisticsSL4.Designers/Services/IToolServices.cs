using System;
using Infragistics.Designers.Tools;

namespace Infragistics.Designers.Services
{
	/// <summary>
	/// The service, providing access to the currect tool properties and methods to modify the current tool.
	/// </summary>
	public interface IToolServices
	{
		/// <summary>
		/// Occurs when the active tool has been changed.
		/// </summary>
		event EventHandler<ActiveToolChangedEventArgs> ActiveToolChanged;

		/// <summary>
		/// Gets the active tool.
		/// </summary>
		Tool ActiveTool { get; }

		/// <summary>
		/// Determines whether the given tool is active.
		/// </summary>
		/// <param name="tool">The tool to test.</param>
		/// <returns>True if the tool is active; otherwise, false.</returns>
		bool IsToolActive(Tool tool);

		/// <summary>
		/// Sets a given tool to active mode.
		/// </summary>
		/// <param name="tool">The tool to be activated.</param>
		/// <returns>True if the tool could be activated; otherwise, false.</returns>
		bool ActivateTool(Tool tool);

		/// <summary>
		/// Sets a given tool to active mode.
		/// </summary>
		/// <param name="tool">The tool to be activated.</param>
		/// <param name="forced">True - the tool will be activated, even if there's another tool already activated and that tool says it should not be interrupted.
		/// Also, the <paramref name="forced"/> argument ensures that deactivation of another tool would not be cancelled and tool already active will be deactivated.</param>
		/// <returns>True if the tool could be activated; otherwise, false.</returns>
		bool ActivateTool(Tool tool, bool forced);
	}
}
