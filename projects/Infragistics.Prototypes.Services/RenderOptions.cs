/*
 * Pairs a render style with a WPF size; both are set only by the constructor.
 */
using System.Windows;

namespace Infragistics.Prototypes.Services
{
	public class RenderOptions
	{
		public RenderOptions(RenderStyle style, Size size)
		{
			this.Size = size;
			this.Style = style;
		}

		public Size Size { get; private set; }

		public RenderStyle Style { get; private set; }
	}
}
