/*
 * Defines internal drop-down placement modes whose explicit values 1, 2 and 4 each use a separate
 * bit.
 */
#region Using Statements
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Infragistics.Primitives;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Editors.Primitives;
using System.Windows.Automation.Peers;
using Infragistics.Controls.Editors;
using Infragistics.Controls;
using System.Windows.Media.Animation;
using Infragistics.AutomationPeers;

#endregion // Using Statements

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// No member has the value zero, so a default-initialized DropDownPlacementMode matches none of
	/// the named modes.
	/// </summary>
	internal enum DropDownPlacementMode
	{
		Relative = 1,

		Bottom = 2,

		Right = 4,
	}
}
