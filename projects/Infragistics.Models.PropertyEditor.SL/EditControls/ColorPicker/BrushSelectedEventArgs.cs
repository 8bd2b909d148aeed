using System;
using System.Windows.Media;

namespace Infragistics.Models.PropertyEditor.EditControls.ColorPicker
{
	/// <summary>
	/// Holds information related to the <see cref="EyeDropper.BrushSelected"/> and <see cref="EyeDropper.CurrentBrushChanged"/> events.
	/// </summary>
	public class BrushSelectedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the selected brush.
		/// </summary>
		public SolidColorBrush SelectedBrush { get; set; }
	}
}
