/*
 * A grid cell holds an ordered list of report elements, created by its Add methods, plus layout
 * settings: spans, height, borders, paddings, alignment and background. GetBounds reports the
 * cell's widths from those of its children, widened by the horizontal paddings and half of each
 * side border's pen width. Measure is a resumable state machine. It works out a target height and
 * may return BreakBefore when a non-auto height does not fit. Otherwise it builds a child
 * Composition that is ActiveWidth wide and lays the children into it, and `_marker` records where
 * to continue after a ContentBreak.
 */
using System;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.Grid
{
	internal class GridCell : Element, IGridCell
	{
		#region Constructors



		/// <summary>
		/// Spans start at 1 and the height at auto. Alignment, borders, paddings and background
		/// stay null until first read or set, so the Resolved getters can tell an unset value from
		/// a set one.
		/// </summary>
		public GridCell( Report report, GridRow row ) : base( report )
		{
			this._row     = row;
			this._colSpan = 1;
			this._rowSpan = 1;
			this._height  = AutoHeight.Instance;
			this._content = new ElementCollection();
		}



		#endregion Constructors

		#region Export



        /// <summary>
        /// Set from outside before measuring: Measure uses it as the width of the cell's area, and
        /// Reset sets it back to 0.
        /// </summary>
        public float ActiveWidth
        {
            get
            {
                return this._activeWidth;
            }

            set
            {
                this._activeWidth = value;
            }
        }

		/// <summary>
		/// Reading this getter creates and stores an instance, so the alignment counts as set
		/// afterwards; AlignmentResolved reads without doing that.
		/// </summary>
		public ContentAlignment Alignment
		{
			get
			{
				if ( this._alignment == null )
					this._alignment = new ContentAlignment();

				return this._alignment;
			}

			set
			{
				this._alignment = value;
			}
		}

		/// <summary>
		/// Returns the static default shared by every cell with no alignment of its own, so
		/// changing the returned object affects all of them.
		/// </summary>
		internal ContentAlignment AlignmentResolved
		{
			get
			{
				if ( this._alignment == null )
					return DefaultAlignment;
				else
					return this._alignment;
			}
		}

		public Background Background
		{
			get
			{
				if ( this._background == null )
					this._background = new Background();

				return this._background;
			}

			set
			{
				this._background = value;
			}
		}

		/// <summary>
		/// Unlike the Alignment, Paddings and Background setters, this setter rejects null.
		/// </summary>
		public Borders Borders
		{
			get
			{
				if ( this._borders == null )
					this._borders = new Borders();

				return this._borders;
			}

			set
			{
				if ( value == null )
					throw new ArgumentNullException();

				this._borders = value;
			}
		}

		/// <summary>
		/// Used by GetBounds and Measure so that a cell with no borders of its own does not
		/// allocate a Borders object.
		/// </summary>
		public Borders BordersResolved
		{
			get
			{
				if ( this._borders == null )
					return DefaultBorders;
				else
					return this._borders;
			}
		}

		/// <summary>
		/// Must be at least 1; zero or a negative value throws.
		/// </summary>
		public int ColSpan
		{
			get
			{
				return this._colSpan;
			}

			set
			{
				if ( value < 1 )
					throw new ArgumentOutOfRangeException( null, "[1, ...]" );

				this._colSpan = value;
			}
		}

		/// <summary>
		/// Measure handles the Fixed, Relative, Max and Auto kinds; null is rejected.
		/// </summary>
		public Height Height
		{
			get
			{
				return this._height;
			}

			set
			{
				if ( value == null )
					throw new ArgumentNullException();

				this._height = value;
			}
		}

		/// <summary>
		/// GetBounds and Measure read the field directly, so an unset value adds no width and
		/// passes null to the measured area.
		/// </summary>
		public Paddings Paddings
		{
			get
			{
				if ( this._paddings == null )
					this._paddings = new Paddings();

				return this._paddings;
			}

			set
			{
				this._paddings = value;
			}
		}

		/// <summary>
		/// Null until InitializeParent is called; independent of Row, which is fixed at
		/// construction.
		/// </summary>
		public IGridRow Parent
		{
			get
			{
				return this.parent;
			}
		}

		public GridRow Row
		{
			get
			{
				return this._row;
			}
		}

		public int RowSpan
		{
			get
			{
				return this._rowSpan;
			}

			set
			{
				if ( value < 1 )
					throw new ArgumentOutOfRangeException( null, "[1, ...]" );

				this._rowSpan = value;
			}
		}



		/// <summary>
		/// Each Add method appends to the end of the content, so children are measured and visited
		/// in call order; most also pass this cell to the new element's InitializeParent.
		/// </summary>
		public Band.IBand AddBand()
		{
			Band.Band band = new Band.Band( this._report );
			this._content.Add( band );
			band.InitializeParent( this );

			return band;
		}

		public ICanvas AddCanvas()
		{
			Canvas canvas = new Canvas( this._report );
			this._content.Add( canvas );
			canvas.InitializeParent( this );

			return canvas;
		}

		public IChain AddChain()
		{
			Chain chain = new Chain( this._report );
			this._content.Add( chain );
			chain.InitializeParent( this );

			return chain;
		}

		/// <summary>
		/// The container is cast to Container, so any other IContainer implementation throws. The
		/// condition is registered on that container as well as in this cell's content.
		/// </summary>
		public ICondition AddCondition( IContainer container, bool fit )
		{
			if ( container == null )
				throw new ArgumentNullException( "container" );

			Container c         = (Container)container;
			Condition condition = new Condition( this._report, c, fit );
			c.Conditions.Add( condition );
			this._content.Add( condition );

			return condition;
		}

		public IContainer AddContainer( string name )
		{
			if ( name == null )
				throw new ArgumentNullException( "name" );

			Container container = new Container( this._report, name );
			this._content.Add( container );
			container.InitializeParent( this );

			return container;
		}

		public void AddDummy()
		{
			this._content.Add( new Dummy( this._report ) );
		}

		public Flow.IFlow AddFlow()
		{
			Flow.Flow flow = new Flow.Flow( this._report );
			this._content.Add( flow );
			flow.InitializeParent( this );

			return flow;
		}

		public IGap AddGap()
		{
			Gap gap = new Gap( this._report );
			this._content.Add( gap );

			return gap;
		}

		public IGrid AddGrid()
		{
			Grid grid = new Grid( this._report );
			this._content.Add( grid );
			grid.InitializeParent( this );

			return grid;
		}

		public IGroup AddGroup()
		{
			Group group = new Group( this._report );
			this._content.Add( group );
			group.InitializeParent( this );

			return group;
		}

		/// <summary>
		/// A report holds at most one index. If it already has one, the new Index is returned but
		/// is neither added here nor stored on the report.
		/// </summary>
		public Index.IIndex AddIndex()
		{
			Index.Index index = new Index.Index( this._report );

			if ( this._report.Index == null )
			{
				this._content.Add( index );
				this._report.Index = index;
			}

			return index;
		}

		public List.IList AddList()
		{
			List.List list = new List.List( this._report );
			this._content.Add( list );
			list.InitializeParent( this );

			return list;
		}

		public void AddPageBreak()
		{
			this._content.Add( new PageBreak( this._report ) );
		}

		public IQuickImage AddQuickImage( Graphics.Image image )
		{
			if ( image == null )
				throw new ArgumentNullException( "image" );

			QuickImage quickImage = new QuickImage( this._report, image );
			this._content.Add( quickImage );
			quickImage.InitializeParent( this );

			return quickImage;
		}

        public QuickList.IQuickList AddQuickList()
        {
            QuickList.QuickList quickList = new QuickList.QuickList( this._report );
            this._content.Add( quickList );
            quickList.InitializeParent( this );

            return quickList;
        }

		public QuickTable.IQuickTable AddQuickTable()
		{
			QuickTable.QuickTable quickTable = new QuickTable.QuickTable( this._report );
			this._content.Add( quickTable );
			quickTable.InitializeParent( this );

			return quickTable;
		}

		public QuickText.IQuickText AddQuickText( string text )
		{
			if ( text == null )
				throw new ArgumentNullException( "text" );

			QuickText.QuickText quickText = new QuickText.QuickText( this._report, text );
			this._content.Add( quickText );
			quickText.InitializeParent( this );

			return quickText;
		}

		public IImage AddImage( Graphics.Image image )
		{
			if ( image == null )
				throw new ArgumentNullException( "image" );

			Image img = new Image( this._report, image );
			this._content.Add( img );
			img.InitializeParent( this );

			return img;
		}

		public IMetafile AddMetafile( Graphics.Metafile metafile )
		{
			if ( metafile == null )
				throw new ArgumentNullException( "metafile" );

			Metafile metaf = new Metafile( this._report, metafile );
			this._content.Add( metaf );

			return metaf;
		}

		public IRotator AddRotator()
		{
			Rotator rotator = new Rotator( this._report );
			this._content.Add( rotator );
			rotator.InitializeParent( this );

			return rotator;
		}

		public IRule AddRule()
		{
			Rule rule = new Rule( this._report );
			this._content.Add( rule );

			return rule;
		}

		public ISite AddSite()
		{
			Site site = new Site( this._report );
			this._content.Add( site );
			site.InitializeParent( this );

			return site;
		}

		public IStretcher AddStretcher()
		{
			Stretcher stretcher = new Stretcher( this._report );
			this._content.Add( stretcher );

			return stretcher;
		}

		public Table.ITable AddTable()
		{
			Table.Table table = new Table.Table( this._report );
			this._content.Add( table );
			table.InitializeParent( this );

			return table;
		}

		public Text.IText AddText()
		{
			Text.Text text = new Text.Text( this._report );
			this._content.Add( text );
			text.InitializeParent( this );

			return text;
		}

		/// <summary>
		/// Same single-instance rule as AddIndex: a second TOC is returned but not added or stored.
		/// </summary>
		public TOC.ITOC AddTOC()
		{
			TOC.TOC toc = new TOC.TOC( this._report );

			if ( this._report.TOC == null )
			{
				this._content.Add( toc );
				this._report.TOC = toc;
			}

			return toc;
		}

		public Tree.ITree AddTree()
		{
			Tree.Tree tree = new Tree.Tree( this._report );
			this._content.Add( tree );
			tree.InitializeParent( this );

			return tree;
		}

		public void InitializeParent( IGridRow parent )
		{
			if ( parent == null )
				throw new ArgumentNullException( "parent" );

			this.parent = parent;
		}

		/// <summary>
		/// The first result is the largest child Min and the second is the largest child Max, and
		/// both get the same extension. Example: children (30,100) and (50,80), paddings 5+5 and
		/// side pens of width 2 give extension 12, so the result is (62,112).
		/// </summary>
		public override Bounds GetBounds( Composition composition, Graphics.IGraphics graphics )
		{
			float width  = 0.0f;
			float height = 0.0f;

			foreach ( Element element in this._content )
			{
				Bounds bounds = element.GetBounds( composition, graphics );

				if ( width < bounds.Min )
					width = bounds.Min;

				if ( height < bounds.Max )
					height = bounds.Max;
			}


			float extension = 0.0f;

			if ( this._paddings != null )
				extension = this._paddings.Left + this._paddings.Right;

			if ( this.BordersResolved.HasLeft && this.BordersResolved.Left.Pen != null )
				extension += this.BordersResolved.Left.Pen.Width / 2;

			if ( this.BordersResolved.HasRight && this.BordersResolved.Right.Pen != null )
				extension += this.BordersResolved.Right.Pen.Width / 2;


			return new Bounds( width + extension, height + extension );
		}

		/// <summary>
		/// Relative height is a percentage of the scene height: a scene of 400 with value 25 gives
		/// 100, which is then passed through any constraint. Max and Auto take the whole scene
		/// height, and negative results are clamped to 0.
		/// </summary>
		public override MeasureResult Measure( Composition composition, Graphics.IGraphics graphics, MeasureMode mode )
		{
			Composition area = null;
			float height = 0.0f;

			switch ( this._height.Type )
			{
				case HeightType.Fixed:
					height = ((FixedHeight)this._height).Value;
					break;

				case HeightType.Relative:
					RelativeHeight relative = (RelativeHeight)this._height;
					height = composition.Scene.Height * relative.Value / 100.0f;

					if ( relative.Constraint != null )
						height = relative.Constraint.Apply( height );
					break;

				case HeightType.Max:
				case HeightType.Auto:
					height = composition.Scene.Height;
					break;
			}

			if ( height < 0.0f )
				height = 0.0f;


			#region Switch1

			// `_state` persists between calls, so a call after a break resumes at FreshBreak
			// instead of Start. The loop moves from state to state until one returns.
			while ( true )
			{
				switch ( this._state )
				{
					case MeasureState.Start:
						{
							// Normal mode first checks for space. Flush modes skip that check and
							// place everything.
							this._freshBreak = false;

							switch ( mode )
							{
								case MeasureMode.Normal:
									this._state = MeasureState.CheckOffset;
									break;

								case MeasureMode.Flush:
								case MeasureMode.MasterFlush:
									this._state = MeasureState.Create;
									break;
							}
						}
						break;

					// Marks that this pass follows a break, so a first child that still reports
					// BreakBefore is forced in rather than breaking forever.
					case MeasureState.FreshBreak:
						{
							this._freshBreak = true;

							switch ( mode )
							{
								case MeasureMode.Normal:
									this._state = MeasureState.CheckOffset;
									break;

								case MeasureMode.Flush:
								case MeasureMode.MasterFlush:
									this._state = MeasureState.Create;
									break;
							}
						}
						break;

					// An auto height needs no room up front. Other heights must fit: a fixed 120
					// in a scene of 100 returns BreakBefore and resumes at FreshBreak.
					case MeasureState.CheckOffset:
						{
							float offset = 0.0f;

							if ( !( this._height.Type == HeightType.Auto ) )
								offset += height;

							if ( composition.Scene.Height < offset )
							{
								this._state = MeasureState.FreshBreak;
								return MeasureResult.BreakBefore;
							}
							else
								this._state = MeasureState.Create;
						}
						break;

					// The area sits at the top-left of the current scene. Only Normal mode with
					// auto height lays out child by child; any other case goes to Flush.
					case MeasureState.Create:
						{
							area = new Composition();
							area.Parent  = composition;
							area.Left    = composition.Scene.Left;
							area.Top     = composition.Scene.Top;
							area.Width   = this._activeWidth;
							area.Height  = height;
							area.Borders = this.BordersResolved;
							area.Paddings = this._paddings;
							area.Background = this._background;
							area.ResetScene();

							if ( mode == MeasureMode.Normal && this._height.Type == HeightType.Auto )
								this._state = MeasureState.Layout;
							else
								this._state = MeasureState.Flush;
						}
						break;

					case MeasureState.Layout:
						{
							bool stop       = false;
							int  i          = this._marker;
							int  count      = this._content.Count;
							bool freshBreak = this._freshBreak;

							// An Ok result advances and clears freshBreak. A child that still
							// breaks right after a break is force-flushed and skipped, then the
							// loop stops if more remain. A BreakBefore on this pass's first child
							// moves the whole cell to the next page. A PageBreak consumes its
							// element, and any other failure leaves the element to be retried.
							while ( !stop && ( i < count ) )
							{
								Element element = this._content[ i ];
								MeasureResult result = element.Measure( area, graphics, MeasureMode.Normal );

								if ( result != MeasureResult.Ok )
								{
									if ( freshBreak && result == MeasureResult.BreakBefore )
									{
										element.Measure( area, graphics, MeasureMode.Flush );
										i++;

										if ( i < count )
											stop = true;
									}
									else
									{
										if ( this._marker == i )
										{
											if ( result == MeasureResult.BreakBefore )
											{
												this._state = MeasureState.FreshBreak;
												return MeasureResult.BreakBefore;
											}
										}

										if ( result == MeasureResult.PageBreak )
											i++;

										stop = true;
									}
								}
								else
								{
									i++;
									freshBreak = false;
								}
							}

							// The area is added even when stopping early, then shrunk by its
							// unused height and flagged empty if nothing landed in it.
							composition.Content.Add( area );

							if ( area.ResidualHeight > 0.0f )
								area.Height -= area.ResidualHeight;

							if ( area.Content.Count == 0 )
								area.Empty = true;

							// The next call continues from this child.
							this._marker = i;

							if ( stop )
							{
								this._state = MeasureState.FreshBreak;
								return MeasureResult.ContentBreak;
							}
							else
								this._state = MeasureState.End;
						}
						break;

					// Every remaining child is measured with MasterFlush and results are ignored.
					// Shrinking applies only to auto height, so fixed and relative cells keep
					// their size.
					case MeasureState.Flush:
						{
							int i     = this._marker;
							int count = this._content.Count;

							while ( i < count )
							{
								Element element = this._content[ i ];
								element.Measure( area, graphics, MeasureMode.MasterFlush );
								i++;
							}

							composition.Content.Add( area );

							if ( this._height.Type == HeightType.Auto && area.ResidualHeight > 0.0f )
								area.Height -= area.ResidualHeight;

							if ( area.Content.Count == 0 )
								area.Empty = true;

							this._marker = i;
							this._state  = MeasureState.End;
						}
						break;

					case MeasureState.End:
						return MeasureResult.Ok;
				}
			}

			#endregion Switch1

		}

		/// <summary>
		/// The visitor sees the cell, then each child in order, then Exit for the cell.
		/// </summary>
		public override void Process( Visitor visitor )
		{
			visitor.Process( this );

			foreach ( Element element in this._content )
			{
				element.Process( visitor );
			}

			visitor.Exit( this );
		}

		/// <summary>
		/// Children are reset before this cell's width and marker are cleared and base.Reset runs.
		/// </summary>
		public override void Reset()
		{
			foreach ( Element element in this._content )
			{
				element.Reset();
			}

			this._activeWidth = 0.0f;
			this._marker      = 0;

			base.Reset();
		}

		public override ElementType Type
		{
			get
			{
				return ElementType.GridCell;
			}
		}



		/// <summary>
		/// Static, so these defaults are shared by all cells.
		/// </summary>
		private static Borders DefaultBorders = new Borders();
		private static ContentAlignment DefaultAlignment = new ContentAlignment();
		
		GridRow _row;
		ContentAlignment _alignment;
		int _colSpan;
		int _rowSpan;
		Height _height;
		Borders _borders;
		Paddings _paddings;
		Background _background;
		ElementCollection _content;
		float _activeWidth;
		/// <summary>
		/// Index of the first content element not yet placed; 0 after Reset.
		/// </summary>
		int _marker;
		IGridRow parent;

		#endregion Export
	}
}
