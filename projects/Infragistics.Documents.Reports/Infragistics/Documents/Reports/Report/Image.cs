/*
 * Lays out one picture as a report block: GetBounds gives its narrow and wide horizontal extents,
 * and Measure turns the width and height settings into point sizes and places an ImageArea on the
 * composition. Measure works as a resumable state machine on the inherited _state field. It can
 * return BreakBefore when the remaining height is too small, and it continues from FreshBreak on
 * the next call. Margins, paddings and half of each resolved border pen width are added around the
 * picture's own size.
 */
using System;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report {
	/// <summary>
	/// Defines an internal report image element.
	/// </summary>
	internal class Image : DecoratedBlock, IImage {
		#region Private members

		private Infragistics.Documents.Reports.Graphics.Image _value = null;
		private Color _transparentColor;
		/// <summary>
		/// Opacity passed to the ImageArea; the setter keeps it within [0, 1].
		/// </summary>
		private float _alpha;
		/// <summary>
		/// Read only by Measure when height is Auto: when true, height follows the picture's aspect
		/// ratio instead of its pixel height.
		/// </summary>
		private bool _keepRatio;
		private object parent = null;

		#endregion Private members

		#region Construction

		/// <summary>
		/// Width starts as Auto, so the picture's pixel width sets its size until another width is
		/// assigned. Alpha starts fully opaque and the aspect ratio is kept.
		/// </summary>
		public Image(Report report, Infragistics.Documents.Reports.Graphics.Image value)
			: base(report) {
			_width = AutoWidth.Instance;
			_value = value;
			_alpha = 1f;
			_keepRatio = true;
		}

		#endregion

		#region IImage members

		public float Alpha {
			get {
				return _alpha;
			}
			set {
				// Values outside [0, 1] throw and leave the old alpha unchanged.
				if (value < 0f || value > 1f)
					throw new ArgumentOutOfRangeException(null, "[0.0, 1.0]");

				_alpha = value;
			}
		}

		public bool KeepRatio {
			get {
				return _keepRatio;
			}
			set {
				_keepRatio = value;
			}
		}

		public object Parent { get { return parent; } }

		public Color TransparentColor {
			get {
				return _transparentColor;
			}
			set {
				_transparentColor = value;
			}
		}

		public Infragistics.Documents.Reports.Graphics.Image Value { get { return _value; } }

		/// <summary>
		/// Null throws; any other object replaces the stored parent.
		/// </summary>
		public void InitializeParent(object parent) {
			if (parent == null)
				throw new ArgumentNullException("parent");

			this.parent = parent;
		}

		public void SetTransparentColor(string value) {
			if (value == null)
				throw new ArgumentNullException("value");

			// The exact string "Auto" uses the picture's top-left pixel (0, 0) as the transparent
			// color. Any other string goes to Color.Parse.
			if (value == "Auto")
				_transparentColor = _value.GetPixel(0, 0);
			else
				_transparentColor = Color.Parse(value);
		}

		#endregion IImage members

		#region Element members

		/// <summary>
		/// Returns Bounds built from two values, each with the same indents added. Fixed and Auto
		/// give the same two values. Relative leaves the first value at 0, and Max leaves the first
		/// value at 0 while the second spans the whole scene width inside the margins.
		/// </summary>
		public override Bounds GetBounds(Projection.Composition composition, IGraphics graphics) {
			float width = 0f;
			float x = 0f;

			// Indents begin as the left and right margins and are included in every width type.
			float indents = (_margins != null) ? (_margins.Left + _margins.Right) : 0f;

			switch (_width.Type) {
				case WidthType.Fixed:
					width = ((FixedWidth)_width).Value;
					x = width;
					break;

				// Example: scene width 500, margins 10 + 10 and Value 50 give x = (500 - 20) * 50
				// / 100 = 240, clamped by the constraint if one is set.
				case WidthType.Relative:
					RelativeWidth relativeWidth = (RelativeWidth)_width;
					x = (composition.Scene.Width - indents);
					x *= relativeWidth.Value / 100f;

					if (relativeWidth.Constraint != null) {
						width = relativeWidth.Constraint.Apply(width);
						x = relativeWidth.Constraint.Apply(x);
					}

					break;

				case WidthType.Max:
					x = (composition.Scene.Width - indents);
					break;

				case WidthType.Auto:
					width = Infragistics.Documents.Reports.Utils.Converter.PixelsToPoints(_value.Width);
					x = width;
					break;
			}

			// Only Fixed and Auto sizes describe the picture alone, so only they get the paddings
			// and half the left and right border pen widths added here.
			if (_width.Type == WidthType.Fixed || _width.Type == WidthType.Auto) {
				if (_paddings != null)
					indents += _paddings.Left + _paddings.Right;

				if (BordersResolved.HasLeft && BordersResolved.Left.Pen != null)
					indents += BordersResolved.Left.Pen.Width / 2f;

				if (BordersResolved.HasRight && BordersResolved.Right.Pen != null)
					indents += BordersResolved.Right.Pen.Width / 2f;
			}

			return new Bounds(width + indents, x + indents);
		}

		/// <summary>
		/// Width is found first and height second, because Auto height with KeepRatio scales from
		/// the final width. The state loop then decides whether to break before the picture or to
		/// create it and add it.
		/// </summary>
		public override MeasureResult Measure(Projection.Composition composition, IGraphics graphics, MeasureMode mode) {
			Infragistics.Documents.Reports.Report.Projection.Image.ImageArea result = null;

			float width = 0f;

			switch (_width.Type) {
				case WidthType.Fixed:
					width = ((FixedWidth)_width).Value;
					break;

				case WidthType.Relative:
					RelativeWidth relativeWidth = (RelativeWidth)_width;
					width = composition.Scene.Width;

					if (_margins != null)
						width -= _margins.Left + _margins.Right;

					width *= relativeWidth.Value / 100f;

					if (relativeWidth.Constraint != null)
						width = relativeWidth.Constraint.Apply(width);

					break;

				case WidthType.Max:
					width = composition.Scene.Width;

					if (_margins != null)
						width -= _margins.Left + _margins.Right;

					break;

				case WidthType.Auto:
					width = Infragistics.Documents.Reports.Utils.Converter.PixelsToPoints(_value.Width);
					break;
			}

			// Fixed and Auto widths grow by the paddings and half the border pens. Relative and
			// Max widths are already taken from the scene, so nothing is added to them.
			if (_width.Type == WidthType.Fixed || _width.Type == WidthType.Auto) {
				if (_paddings != null)
					width += _paddings.Left + _paddings.Right;

				if (BordersResolved.HasLeft && BordersResolved.Left.Pen != null)
					width += BordersResolved.Left.Pen.Width / 2f;

				if (BordersResolved.HasRight && BordersResolved.Right.Pen != null)
					width += BordersResolved.Right.Pen.Width / 2f;
			}

			// Max or Relative width can go negative when the margins exceed the scene width, so
			// the value is clamped to 0.
			if (width < 0f)
				width = 0f;

			float height = 0f;

			switch (_height.Type) {
				case HeightType.Fixed:
					height = ((FixedHeight)_height).Value;
					break;

				case HeightType.Relative:
					RelativeHeight relativeHeight = (RelativeHeight)_height;
					height = composition.ResidualHeight;

					if (_margins != null)
						height -= _margins.Top + _margins.Bottom;

					height *= relativeHeight.Value / 100f;

					if (relativeHeight.Constraint != null)
						height = relativeHeight.Constraint.Apply(height);

					break;

				case HeightType.Max:
					height = composition.ResidualHeight;

					if (_margins != null)
						height -= _margins.Top + _margins.Bottom;

					break;

				case HeightType.Auto:
					// Example: a 200 x 100 pixel picture with width 300 points, paddings 5 + 5 and
					// no borders gives tempWidth 290 and height 100 / 200 * 290 = 145. The
					// vertical paddings are added later. A zero pixel width, or KeepRatio off,
					// falls back to the pixel height in points.
					if (_keepRatio && _value.Width != 0) {
						float tempWidth = width;

						if (_paddings != null)
							tempWidth -= _paddings.Left + _paddings.Right;

						if (BordersResolved.HasLeft && BordersResolved.Left.Pen != null)
							tempWidth -= BordersResolved.Left.Pen.Width / 2f;

						if (BordersResolved.HasRight && BordersResolved.Right.Pen != null)
							tempWidth -= BordersResolved.Right.Pen.Width / 2f;

						height = ((float)_value.Height) / ((float)_value.Width) * (tempWidth);
					}
					else
						height = Infragistics.Documents.Reports.Utils.Converter.PixelsToPoints(_value.Height);

					break;
			}

			if (_height.Type == HeightType.Fixed || _height.Type == HeightType.Auto) {
				if (_paddings != null)
					height += _paddings.Top + _paddings.Bottom;

				if (BordersResolved.HasTop && BordersResolved.Top.Pen != null)
					height += BordersResolved.Top.Pen.Width / 2f;

				if (BordersResolved.HasBottom && BordersResolved.Bottom.Pen != null)
					height += BordersResolved.Bottom.Pen.Width / 2f;
			}

			if (height < 0f)
				height = 0f;

			// Loops until a case returns. Each case sets the next state, so a later call resumes
			// from the stored _state.
			while (true)
				switch (_state) {
					case MeasureState.Start:
						_freshBreak = false;

						switch (mode) {
							case MeasureMode.Normal:
								_state = MeasureState.CheckOffset;
								break;

							// Flush creates the picture only when some residual height remains.
							// MasterFlush creates it even when none remains.
							case MeasureMode.Flush:
								if (composition.ResidualHeight > 0f)
									_state = MeasureState.Create;
								else
									_state = MeasureState.End;

								break;

							case MeasureMode.MasterFlush:
								_state = MeasureState.Create;
								break;
						}

						break;

					// Same routing as Start, but it records that the picture now begins after a
					// break.
					case MeasureState.FreshBreak:
						_freshBreak = true;

						switch (mode) {
							case MeasureMode.Normal:
								_state = MeasureState.CheckOffset;
								break;

							case MeasureMode.Flush:
								if (composition.ResidualHeight > 0f)
									_state = MeasureState.Create;
								else
									_state = MeasureState.End;

								break;

							case MeasureMode.MasterFlush:
								_state = MeasureState.Create;
								break;
						}

						break;

					// The picture plus its top and bottom margins must fit in the residual height.
					// Otherwise the state becomes FreshBreak and BreakBefore is returned, so the
					// caller can retry on new space.
					case MeasureState.CheckOffset:
						float requestedHeight = height;

						if (_margins != null)
							requestedHeight += _margins.Top + _margins.Bottom;

						if (composition.ResidualHeight < requestedHeight) {
							_state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}

						_state = MeasureState.Create;
						break;

					case MeasureState.Create:
						result = new Infragistics.Documents.Reports.Report.Projection.Image.ImageArea(_value, _transparentColor, _alpha, false);
						result.Parent = composition;
						result.Left = composition.Scene.Left;
						result.Top = composition.Scene.Top;
						result.Width = width;
						result.Height = height;
						result.Borders = this.BordersResolved;
						result.Margins = _margins;
						result.Paddings = _paddings;
						result.Background = _background;

						// In normal flow the area sits below the content already placed
						// (ActiveHeight), shifted by the margins. Inside a panel, its attached
						// Left, Top and Angle values (default 0) position and rotate it instead.
						if (_panel == null) {
							if (_margins != null) {
								result.Left += _margins.Left;
								result.Top += composition.ActiveHeight + _margins.Top;
							}
							else
								result.Top += composition.ActiveHeight;
						}
						else {
							var pc = _panel.AttachedProperties[this];
							result.Left += pc.GetValue("Left", 0f);
							result.Top += pc.GetValue("Top", 0f);
							result.RotationAngle = pc.GetValue("Angle", 0f);
						}

						// Called after the size and position are final so that the area's scene
						// matches them.
						result.ResetScene();
						_state = MeasureState.Layout;
						break;

					case MeasureState.Layout:
						composition.Content.Add(result);

						// Only flowed pictures advance ActiveHeight, by their height plus vertical
						// margins. Panel-positioned pictures do not push later content down.
						if (_panel == null) {
							composition.ActiveHeight += height;

							if (_margins != null)
								composition.ActiveHeight += _margins.Top + _margins.Bottom;
						}

						_state = MeasureState.End;
						break;

					case MeasureState.End:
						return MeasureResult.Ok;
				}
		}

		/// <summary>
		/// The image has no child elements, so the visitor gets Process and then Exit in immediate
		/// succession.
		/// </summary>
		public override void Process(Visitor visitor) {
			visitor.Process(this);
			visitor.Exit(this);
		}

		public override ElementType Type {
			get {
				return ElementType.Image;
			}
		}

		#endregion Element members
	}
}
