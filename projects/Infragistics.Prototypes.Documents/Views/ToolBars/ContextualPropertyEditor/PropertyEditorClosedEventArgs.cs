using System;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
	/// <summary>
	/// Event argument that contains the information on property editor closing.
	/// Currently contains a bool value which indicates whether the PropertyEditor has been minimized and should be restored later on.
	/// </summary>
	public class PropertyEditorClosedEventArgs : EventArgs
	{
		/// <summary>
		/// Get a value indicating whether the property editor has been minimized and should be restored later on.
		/// </summary>
		public bool Minimized { get; set; }
	}
}
