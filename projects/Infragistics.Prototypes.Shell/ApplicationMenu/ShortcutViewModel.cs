/*
 * Holds one shortcut entry: action, shortcut text and Handy flag.
 */
using System;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
	public class ShortcutViewModel
	{
		public string Action { get; set; }
		public bool Handy { get; set; }
		public string Shortcut { get; set; }
	}
}
