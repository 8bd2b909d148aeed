/*
 * Provides a quick-table cell that shows an image scaled to the cell's width, keeping the image's
 * aspect ratio. Measure derives the image height from the available width after paddings and half
 * of each border pen. It then steps through the shared cell state machine (Start or FreshBreak,
 * CheckOffset, Create, Layout, End), keeping _state between calls. When the image plus its margins
 * does not fit the composition's remaining height, Measure returns BreakBefore so the caller can
 * retry in new space. Align later moves the produced ImageArea down through its OffsetY for middle
 * or bottom alignment.
 */
using System;
using System.Windows;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection.Image;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.QuickTable
{
	internal class ImageCell: QuickTableCell, IImageCell
	{
		#region Fields

        Graphics.Image _image;
		Color _transparentColor;
		float _alpha;
		IQuickTableRow parent;

		#endregion

		public ImageCell(Report report, Graphics.Image image) : base(report)
        {
            this._image = image;
			// New cells are fully opaque.
			this._alpha = 1.0f;
        }

		public float Alpha
		{
			get { return _alpha; }
			set
			{
				// Both bounds are allowed; only values outside [0, 1] are rejected.
				if (value < 0f || value > 1f)
					throw new ArgumentOutOfRangeException(null, "[0.0, 1.0]");
				_alpha = value;
			}
		}

		public Graphics.Image Image
        {
            get { return this._image; }
        }

		public IQuickTableRow Parent
		{
			get { return parent; }
		}

        public Color TransparentColor
        {
            get { return _transparentColor; }
            set { _transparentColor = value; }
        }

		public void InitializeParent(IQuickTableRow parent)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");
			this.parent = parent;
		}

		public void SetTransparentColor(string value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			// "Auto" takes the colour of the image's top-left pixel; any other text goes to
			// Color.Parse.
			if (value == "Auto")
				this._transparentColor = _image.GetPixel(0, 0);
			else
				this._transparentColor = Color.Parse(value);
		}

		public override void Align(Projection.Area area)
		{
			if (area is ImageArea)
			{
                // Both dimensions must be positive before the height-to-width ratio below is used.
                if (_image.Width > 0 && _image.Height > 0)
                {
                    switch (this.AlignmentResolved.Vertical)
                    {
                        case Infragistics.Documents.Reports.Report.Alignment.Top:
                            break;
                        case Infragistics.Documents.Reports.Report.Alignment.Middle:
                            ((ImageArea)area).OffsetY = (area.Scene.Height - (float)this._image.Height / (float)this._image.Width * area.Scene.Width) / 2f;
                            break;
                        case Infragistics.Documents.Reports.Report.Alignment.Bottom:
                            ((ImageArea)area).OffsetY = area.Scene.Height - (float)this._image.Height / (float)this._image.Width * area.Scene.Width;
                            break;
                    }
                }
			}
		}

		public override MeasureResult Measure(Projection.Composition composition, Reports.Graphics.IGraphics graphics, MeasureMode mode)
		{
			ImageArea area = null;
			// Margins are taken out of the cell width, and the result is clamped at zero.
			float activeWidth = this._activeWidth - MarginsResolved.Left - MarginsResolved.Right;
			if (activeWidth < 0f)
				activeWidth = 0f;
			float activeHeight = 0f;
            if (_image.Width != 0)
            {
                // The width the image itself can use excludes paddings and half of each side
                // border's pen width.
                float realActiveWidth = activeWidth;
                if (_paddings != null)
                    realActiveWidth -= _paddings.Left + _paddings.Right;
                if (BordersResolved.HasLeft && BordersResolved.Left.Pen != null)
                    realActiveWidth -= BordersResolved.Left.Pen.Width / 2.0f;
                if (BordersResolved.HasRight && BordersResolved.Right.Pen != null)
                    realActiveWidth -= BordersResolved.Right.Pen.Width / 2.0f;

                // Height follows the aspect ratio: a 400x200 image with 100 usable width is 50
                // high. Vertical paddings and half of each top and bottom pen are then added back.
                activeHeight = ((float)this._image.Height / (float)this._image.Width) * realActiveWidth;
                if (_paddings != null)
                    activeHeight += _paddings.Top + _paddings.Bottom;
                if (BordersResolved.HasTop && BordersResolved.Top.Pen != null)
                    activeHeight += BordersResolved.Top.Pen.Width / 2.0f;
                if (BordersResolved.HasBottom && BordersResolved.Bottom.Pen != null)
                    activeHeight += BordersResolved.Bottom.Pen.Width / 2.0f;
            }else
            {
                // A zero-width image has no ratio, so its pixel height is converted to points
                // instead.
                activeHeight = Utils.Converter.PixelsToPoints(_image.Height);
            }
			if (activeHeight < 0f)
				activeHeight = 0f;

			while (true)
			{
				switch (this._state)
				{
				// Start and FreshBreak move to the same next states. FreshBreak also records that
				// a break has just happened, and flush modes skip the fit check.
				case MeasureState.Start:
					this._freshBreak = false;
					switch (mode)
					{
					case MeasureMode.Normal:
						this._state = MeasureState.CheckOffset;
						break;
					case MeasureMode.Flush:
					case MeasureMode.MasterFlush:
						this._state = MeasureState.Create;
						break;
					}
					break;
				case MeasureState.FreshBreak:
					this._freshBreak = true;
					switch (mode)
					{
					case MeasureMode.Normal:
						this._state = MeasureState.CheckOffset;
						break;
					case MeasureMode.Flush:
					case MeasureMode.MasterFlush:
						this._state = MeasureState.Create;
						break;
					}
					break;
				case MeasureState.CheckOffset:
					
					// The fit test uses the full image height plus the vertical margins; if it
					// fails, the next call resumes from FreshBreak.
					float offset = activeHeight + MarginsResolved.Top + MarginsResolved.Bottom;
					
					// check for vertical bound limit
					if (composition.Scene.Height < offset)
					{
						this._state = MeasureState.FreshBreak;
						return MeasureResult.BreakBefore;
					}
					
					this._state = MeasureState.Create;
					break;
				case MeasureState.Create:
					// create area
					area = new ImageArea(this._image, this._transparentColor, this._alpha, true);
					area.Parent = composition;
					area.Left = composition.Scene.Left + MarginsResolved.Left;
					area.Top = composition.Scene.Top + MarginsResolved.Top;
					area.Width = activeWidth;
					area.Height = activeHeight;
					area.Borders = this._borders;
					area.Margins = MarginsResolved;
					area.Paddings = this._paddings;
					area.Background = this._background;
					area.ResetScene();
					this._state = MeasureState.Layout;
					break;
				case MeasureState.Layout:
					composition.Content.Add(area);
					this._state = MeasureState.End;
					break;
				// _state stays at End, so a repeated call returns Ok at once without adding
				// another area.
				case MeasureState.End:
					return MeasureResult.Ok;
				}
			}
		}

		public override void Process(Visitor visitor)
		{
			visitor.Process(this);
			visitor.Exit(this);
		}

		public override ElementType Type
		{
			get
			{
				return ElementType.QuickTableImageCell;
			}
		}

	}
}
