// Stand-in for the vendor slider's ThumbValueChangedEventArgs<T>.
using System;

namespace Infragistics.Controls.Editors
{
	public class ThumbValueChangedEventArgs<T> : EventArgs
	{
		public T OldValue { get; set; }

		public T NewValue { get; set; }
	}
}
