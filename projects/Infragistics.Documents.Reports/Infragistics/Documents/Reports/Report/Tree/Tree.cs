/*
 * Lays out a tree element as a block inside a report composition. It sizes itself from its width
 * and height settings, builds a child composition for its content and has the root node measure
 * into it. Measure is a resumable state machine whose state persists across calls: a return of
 * BreakBefore or ContentBreak leaves it at FreshBreak, so the next call knows a break has just
 * happened. GetBounds reports the width range including margins, and Auto width in Measure depends
 * on it. Process walks the tree and its nodes through a visitor.
 */
using System;
using Infragistics.Documents.Reports.Report.Projection;
namespace Infragistics.Documents.Reports.Report.Tree {
	internal class Tree : DecoratedBlock, ITree {

		/// <summary>
		/// Created in the constructor with this tree as its parent; all content is measured and
		/// visited through it.
		/// </summary>
		Node					_root;
		/// <summary>
		/// When true, Measure moves the whole tree after a break instead of splitting it, unless it
		/// is already being retried after a break.
		/// </summary>
		bool					_keepSolid;
		TreePattern				_pattern;
		/// <summary>
		/// Owner set through InitializeParent; stays null until then.
		/// </summary>
		object					parent;

		public Tree(Report report) : base(report) { 
			_root = new Node(_report, this);
			_root.InitializeParent(this);
		}

		public bool KeepSolid {
			get {
				return _keepSolid;
			}
			set {
				_keepSolid = value;
			}
		}

		public object	Parent {
			get {
				return parent;
			}
		}
			
		public TreePattern Pattern {
			get {
				return _pattern;
			}
		}

		// ITree
		public INode	Root {
			get {
				return _root;
			}
		}

		// ITree
		public void ApplyPattern(TreePattern pattern) {
			_pattern = pattern;
			if ( _pattern != null )
				_pattern.Apply(this);
		}

		public void InitializeParent(object parent) {
			if ( parent == null )
				throw new ArgumentNullException("parent");
			this.parent = parent;
		}

		// Element
		public override Bounds GetBounds(Projection.Composition composition, Graphics.IGraphics graphics) {
			// Returns the width range with horizontal margins added to both ends; for example, a
			// Fixed width of 100 with margins of 10 and 5 gives Bounds(115, 115).
			float min = 0.0F;
			float max = 0.0F;
			float extra = ( _margins != null ) ? _margins.Left + _margins.Right : 0.0F;
			switch ( _width.Type ) {
				case WidthType.Fixed: 
					min = ((FixedWidth)_width).Value;
					max = min;
					break;
				// min starts at 0 here, so any lower bound comes only from the constraint.
				case WidthType.Relative: 
					{
						RelativeWidth width = (RelativeWidth)_width;
						max = composition.Scene.Width - extra;
						max *= width.Value / 100;
						if ( width.Constraint != null ) {
							min = width.Constraint.Apply(min);
							max = width.Constraint.Apply(max);
						}
					}
					break;
				// Min stays 0 and max is the scene width less the margins; the margins are added
				// back on return, so max equals the scene width.
				case WidthType.Max: 
					max = composition.Scene.Width - extra;
					break;
				// Uses the root's own range and adds paddings and half of each present border
				// pen's width on top of the margins.
				case WidthType.Auto: 
					{
						Bounds bounds = _root.GetBounds(composition, graphics);
						min = bounds.Min;
						max = bounds.Max;
						if ( _paddings != null )
							extra += _paddings.Left + _paddings.Right;
						if ( BordersResolved.HasLeft && ( BordersResolved.Left.Pen != null ) )
							extra += BordersResolved.Left.Pen.Width / 2;
						if ( BordersResolved.HasRight && ( BordersResolved.Right.Pen != null ) )
							extra += BordersResolved.Right.Pen.Width / 2;
					}
					break;
			}
			return new Bounds(min + extra, max + extra);
		}

		// Element
		public override MeasureResult Measure(Projection.Composition composition, Graphics.IGraphics graphics, MeasureMode mode) {
			// Set in the Create state and used by Layout or Flush later in the same call; it is
			// not kept across calls.
			Projection.Composition portion = null;
			// Вычисление ширины
			float width = 0.0F;
			switch ( _width.Type ) {
				case WidthType.Fixed: 
					width = ((FixedWidth)_width).Value;
					break;
				case WidthType.Relative: 
					RelativeWidth rw = (RelativeWidth)_width;
					width = composition.Scene.Width;
					if ( _margins != null )
						width -= _margins.Left + _margins.Right;
					width *= rw.Value / 100;
					if ( rw.Constraint != null )
						width = rw.Constraint.Apply(width);
					break;
				case WidthType.Max: 
					width = composition.Scene.Width;
					if ( _margins != null )
						width -= _margins.Left + _margins.Right;
					break;
				case WidthType.Auto: 
					// The fitted bounds include the margins, so they are taken off again to leave
					// the content width.
					width = GetBounds(composition, graphics).Fit(composition.Scene.Width); 
					if ( _margins != null )
						width -= _margins.Left + _margins.Right;
					break;

			}
			if ( width < 0.0F )
				width = 0.0F;

			// Вычисление высоты
			float height = 65535.0F;
			switch ( _height.Type ) {
				case HeightType.Fixed: 
					height = ((FixedHeight)_height).Value;
					break;
				case HeightType.Relative: 
					RelativeHeight rh = (RelativeHeight)_height;
					height = composition.ResidualHeight;
					if ( _margins != null )
						height -= _margins.Top + _margins.Bottom;
					height *= rh.Value / 100;
					if ( rh.Constraint != null )
						height = rh.Constraint.Apply(height);
					break;
				case HeightType.Max: 
					height = composition.ResidualHeight;
					if ( _margins != null )
						height -= _margins.Top + _margins.Bottom;
					break;
				case HeightType.Auto: 
					if ( mode != MeasureMode.MasterFlush ) {
						height = composition.ResidualHeight;
						if ( _margins != null )
							height -= _margins.Top + _margins.Bottom;
					}
					break;
			}
			if ( height < 0.0F )
				height = 0.0F;

			// Loops through states until one returns; because _state is a field, a call picks up
			// where the previous one returned.
			while ( true ) {
				switch ( _state ) {
					// Start and FreshBreak pick the same next state and differ only in
					// _freshBreak, which Layout reads to tell a first try from a retry after a
					// break; in Flush mode nothing is created when no height remains.
					case MeasureState.Start: 
						_freshBreak = false;
						switch ( mode ) {
							case MeasureMode.Normal: 
								_state = MeasureState.CheckOffset;
								break;
							case MeasureMode.Flush: 
								if ( composition.ResidualHeight > 0.0F )
									_state = MeasureState.Create;
								else
									_state = MeasureState.End;
								break;
							case MeasureMode.MasterFlush: 
								_state = MeasureState.Create;
								break;
						}
						break;
					case MeasureState.FreshBreak: 
						_freshBreak = true;
						switch ( mode ) {
							case MeasureMode.Normal: 
								_state = MeasureState.CheckOffset;
								break;
							case MeasureMode.Flush: 
								if ( composition.ResidualHeight > 0.0F )
									_state = MeasureState.Create;
								else
									_state = MeasureState.End;
								break;
							case MeasureMode.MasterFlush: 
								_state = MeasureState.Create;
								break;
						}
						break;
					// Needs room for the vertical margins plus any non-Auto height; for example,
					// margins of 5 and 5 with a fixed height of 40 need 50, so a residual of 45
					// returns BreakBefore.
					case MeasureState.CheckOffset: 
						float check = ( _margins != null ) ?
							_margins.Top + _margins.Bottom
							: 0.0F;
						if ( _height.Type != HeightType.Auto )
							check += height;
						if ( composition.ResidualHeight < check ) {
							_state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						} else {
							_state = MeasureState.Create;
						}
						break;
					// Without a panel, the portion sits inside the margins below what the parent
					// has filled so far (ActiveHeight); with a panel, it uses the panel's attached
					// Left, Top and Angle values instead.
					case MeasureState.Create:
						portion = new Projection.Composition();
						portion.Parent = composition;
						portion.Left = composition.Scene.Left;
						portion.Top = composition.Scene.Top;
						portion.Width = width;
						portion.Height = height;
						portion.Borders = BordersResolved;
						portion.Margins = _margins;
						portion.Paddings = _paddings;
						portion.Background = _background;
						if ( _panel == null ) {
							if ( _margins != null ) {
								portion.Left += _margins.Left;
								portion.Top += composition.ActiveHeight + _margins.Top;
							} else {
								portion.Top += composition.ActiveHeight;
							}
						} else {
							PropertyCollection col = _panel.AttachedProperties[this];
							portion.Left += col.GetValue("Left", 0.0F);
							portion.Top += col.GetValue("Top", 0.0F);
							portion.RotationAngle = col.GetValue("Angle", 0.0F);
						}
						portion.ResetScene();
						// Only Normal mode with Auto height lays out content that can break; fixed
						// or relative heights and the flush modes go to Flush.
						if ( ( mode == MeasureMode.Normal ) 
							&& ( _height.Type == HeightType.Auto ) )
							_state = MeasureState.Layout;
						else
							_state = MeasureState.Flush;
						break;
					case MeasureState.Layout: 
						bool block = false;
						MeasureResult measureResult;
						// Keep-solid: on a first try any break resets the root and moves the whole
						// tree; on a retry a further BreakBefore is passed up again, while
						// ContentBreak accepts the split.
						if ( _keepSolid ) {
							measureResult = _root.Measure(portion, graphics, MeasureMode.Normal);
							if ( ( measureResult == MeasureResult.BreakBefore )
								|| ( measureResult == MeasureResult.ContentBreak ) ) {
								if ( !_freshBreak ) {
									_root.Reset();
									_state = MeasureState.FreshBreak;
									return MeasureResult.BreakBefore;
								}
								if ( measureResult == MeasureResult.BreakBefore ) {
									_state = MeasureState.FreshBreak;
									return MeasureResult.BreakBefore;
								}
								block = true;
							}
						} else {
							// On a retry, a BreakBefore is answered by flushing the root into the
							// portion, so content that never fits is still placed instead of
							// breaking again; ContentBreak keeps the part that fits.
							measureResult = _root.Measure(portion, graphics, MeasureMode.Normal);
							if ( measureResult != MeasureResult.Ok ) {
								if ( _freshBreak && ( measureResult == MeasureResult.BreakBefore ) ) {
									_root.Measure(portion, graphics, MeasureMode.Flush);
								} else {
									if ( measureResult == MeasureResult.BreakBefore ) {
										_state = MeasureState.FreshBreak;
										return MeasureResult.BreakBefore;
									}
									block = true;
								}
							}
						}
						// An empty portion is dropped and takes no height; otherwise unused
						// residual height is cut off and, outside a panel, the parent's
						// ActiveHeight grows by the portion plus the vertical margins.
						bool empty = portion.Content.Count == 0;
						if ( !empty ) {
							composition.Content.Add(portion);
							if ( portion.ResidualHeight > 0.0F )
								portion.Height -= portion.ResidualHeight;
							if ( _panel == null ) {
								composition.ActiveHeight += portion.Height;
								if ( _margins != null )
									composition.ActiveHeight += _margins.Top + _margins.Bottom;
							}
						}
						// ContentBreak leaves the state at FreshBreak, so the next call creates a
						// new portion for the rest.
						if ( block ) {
							_state = MeasureState.FreshBreak;
							return MeasureResult.ContentBreak;
						} else {
							_state = MeasureState.End;
						}
						break;
					// Unlike Layout, this adds the portion even when it is empty and trims
					// residual height only for Auto height.
					case MeasureState.Flush: 
						_root.Measure(portion, graphics, MeasureMode.MasterFlush);
						composition.Content.Add(portion);
						if ( ( _height.Type == HeightType.Auto ) 
							&& ( portion.ResidualHeight > 0.0F ) )
							portion.Height -= portion.ResidualHeight;
						if ( _panel == null ) {
							composition.ActiveHeight += portion.Height;
							if ( _margins != null )
								composition.ActiveHeight += _margins.Top + _margins.Bottom;
						}
						_state = MeasureState.End;
						break;
					// Every later call also returns Ok at once until _state is changed.
					case MeasureState.End: 
						return MeasureResult.Ok;
				}
			}
		}

		// Element
		public override void Process(Visitor visitor) {
			// Process and Exit bracket the root's traversal, so a visitor sees the nodes nested
			// inside the tree.
			visitor.Process(this);
			_root.Process(visitor);
			visitor.Exit(this);
		}

		// Block
		public override void Reset() {
			// The root node is cleared before the inherited block state.
			_root.Reset();
			base.Reset();
		}

		// Element
		public override ElementType Type {
			get {
				return ElementType.Tree;
			}
		}

	}
}
