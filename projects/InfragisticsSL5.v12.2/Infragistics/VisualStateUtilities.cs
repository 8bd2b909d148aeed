using System.Windows;
using System.Windows.Controls;

namespace Infragistics
{
	/// <summary>
	/// Moves a control to a named visual state of its template.
	/// </summary>
	internal static class VisualStateUtilities
	{
		internal static bool GoToState(Control control, bool useTransitions, string stateName)
		{
			return VisualStateManager.GoToState(control, stateName, useTransitions);
		}
	}
}
