using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection.Metafile
{
	/// <summary>
	/// Area for a metafile.
	/// </summary>
	internal class MetafileArea : Area
	{
		private Infragistics.Documents.Reports.Report.Metafile _metafile;

		public MetafileArea(Infragistics.Documents.Reports.Report.Metafile metafile)
		{
			_metafile = metafile;
		}

		public override void Draw(Infragistics.Documents.Reports.Graphics.IGraphics graphics)
		{
			// Nothing is drawn for an area with no width or height.
			if (_width <= 0 || _height <= 0)
				return;

			// save the graphics state
			graphics.SaveState();

			// bounds
			Point point = ClientToView(0, 0);
			float x = point.X;
			float y = point.Y;
			// The clip keeps the picture playback inside the area; the state saved above undoes it
			// afterwards.
			ClipBounds(graphics, x, y, _width, _height, _borders);

			// background and borders
			DrawBackground(graphics, x, y, _width, _height, _background);

			// calculates absolute point
			float ox = x + _scene.Left;
			// The picture starts at the inner scene, inside the borders and paddings, while the
			// background covers the whole area.
			float oy = y + _scene.Top;

			// drawing picture
			_metafile.Value.Playback(graphics, ox, oy, _metafile.ActiveScale, _metafile.Report.FontMapper);

			// borders
			DrawBorders(graphics, x, y, _width, _height, _borders);

			// restore the graphics state
			graphics.RestoreState();
		}
	}
}
