/*
 * A text-block frame that holds an image. It always uses the default text style and reports its
 * frame type as Image through the explicit IFrame member. The hyperlink, indents and alignment go
 * to the Frame base, and the image is kept read-only in Value.
 */
#region Using
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
#endregion

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
	internal class ImageFrame : Frame, IFrame
	{

		#region IFrame Methods

		#region Type
		FrameType IFrame.Type
		{
			get
			{
				return FrameType.Image;
			}
		}
		#endregion
		
		#endregion


		public ImageFrame( Hyperlink hyperlink, Graphics.Image value, Indents indents, FrameAlignment alignment ) : base( Text.DefaultStyle, hyperlink, indents, alignment )
		{
			this._value = value;
		}
		
		#region Value
		public Graphics.Image Value
		{
			get
			{
				return this._value;
			}
		}

		private Graphics.Image _value;
		#endregion
	}
}
