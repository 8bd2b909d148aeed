/*
 * Lays out a tree node as a vertical stack: its caption first, then its child nodes, indented,
 * with connector-line points recorded on the node's composition. Measure is a resumable state
 * machine. Create builds a NodeComposition and, once per pass, a content list of the caption
 * followed by the children. Layout measures from _marker onward and returns BreakBefore or
 * ContentBreak when the page runs out, so the caller calls again and the node continues at
 * _marker. Update records the line points once the caption is placed and narrows the scene for the
 * children. Reset clears the list and the marker recursively.
 */
#region Using
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.Tree;
using Infragistics.Documents.Reports.Report.Tree;
#endregion

namespace Infragistics.Documents.Reports.Report.Tree
{
	internal class Node : Element, INode
	{

		#region Caption
		public ICaption Caption
		{
			get
			{
				return this._caption;
			}
		}
		
		/// <summary>
		/// Created by the constructor with a back-reference to this node, so it is never null; the
		/// property exposes it only as ICaption.
		/// </summary>
		private Caption _caption;
		#endregion
		
		#region Indent
		public float Indent
		{
			get
			{
				return this._indent;
			}

			set
			{
				this._indent = value;
			}
		}

		private float _indent;
		#endregion

		#region Interval
		public float Interval
		{
			get
			{
				return this._interval;
			}

			set
			{
				this._interval = value;
			}
		}

		private float _interval;
		#endregion
		
		#region KeepSolid
		public bool KeepSolid
		{
			get
			{
				return this._keepSolid;
			}

			set
			{
				this._keepSolid = value;
			}
		}

		private bool _keepSolid;
		#endregion

		#region Lines
		public Lines Lines
		{
			get
			{
				return this._lines;
			}
			
			set
			{
				if ( value == null )
					throw new ArgumentNullException();

				this._lines = value;
			}
		}

		private Lines _lines;
		#endregion

		#region Nodes
		public NodeCollection Nodes
		{
			get
			{
				return this._nodes;
			}
		}
		
		private NodeCollection _nodes;
		#endregion
		
		#region Parent
		public object Parent
		{
			get
			{
				return this.parent;
			}
		}
		/// <summary>
		/// Stays null until InitializeParent runs; AddNode sets it to the adding node.
		/// </summary>
		private object parent = null;
		#endregion
	
		#region Tree
		public Tree Tree
		{
			get
			{
				return this._tree;
			}
		}
		private Tree _tree;
		#endregion

		/// <summary>
		/// Built lazily in Create: the caption at index 0, then the children in order. An index of
		/// 1 therefore means the caption has just been placed.
		/// </summary>
		private ElementCollection _content;
		/// <summary>
		/// Index in _content of the first element not yet placed; values above 0 mean the caption
		/// was placed on an earlier page.
		/// </summary>
		private int _marker;
		
		
		#region AddNode
		/// <summary>
		/// The child shares this node's tree. If the tree has a pattern, the child gets the
		/// pattern's caption settings, indent, interval and lines before it is appended.
		/// </summary>
		public INode AddNode()
		{
			Node node = new Node( this._report, this._tree );
			if ( this._tree.Pattern != null ) this._tree.Pattern.Node.Apply( node );
			this._nodes.Add( node );
			node.InitializeParent( this );

			return node;
		}
		#endregion

		#region InitializeParent
		public void InitializeParent( object parent )
		{
            if (parent == null)
                throw new ArgumentNullException("parent");

            this.parent = parent;
		}
		#endregion
		
		#region GetBounds
		/// <summary>
		/// Takes the caption's bounds and raises Min and Max to the largest values among the
		/// children shifted by the indent. For example, with a caption of (30,100), a child of
		/// (20,80) and an indent of 10, the child becomes (30,90) and the result stays (30,100).
		/// </summary>
		public override Bounds GetBounds( Composition composition, IGraphics graphics )
		{
			float bottom = 0.0F;
			float top = 0.0F;
			float yMin = 0.0F;

			Bounds bounds = this._caption.GetBounds( composition, graphics );
			bottom = bounds.Min;
			top = bounds.Max;

			foreach ( Node node in this._nodes )
			{
				bounds = node.GetBounds( composition, graphics );
				bounds.Min += this._indent;
				bounds.Max += this._indent;

				if ( bottom < bounds.Min )
					bottom = bounds.Min;

				if ( top < bounds.Max )
					top = bounds.Max;
			}
			
			return new Bounds( bottom + yMin, top + yMin );
		}
		#endregion

		#region Measure
		public override MeasureResult Measure( Projection.Composition composition, IGraphics graphics, MeasureMode mode )
		{
			//  Composition
			NodeComposition body = null;

			while ( true )
			{
				switch ( this._state )
				{
					//  Start
					case MeasureState.Start:
					{
						this._freshBreak = false;

						switch ( mode )
						{
							case MeasureMode.Normal:
							{
								this._state = MeasureState.CheckOffset;
								break;
							}

							case MeasureMode.Flush:
							case MeasureMode.MasterFlush:
							{
								this._state = MeasureState.Create;
								break;
							}
						}
						break;
					}

					//  FreshBreak
					case MeasureState.FreshBreak:
					{
						this._freshBreak = true;

						switch ( mode )
						{
							case MeasureMode.Normal:
							{
								this._state = MeasureState.CheckOffset;
								break;
							}
							
							case MeasureMode.Flush:
							case MeasureMode.MasterFlush:
							{
								this._state = MeasureState.Create;
								break;
							}
						}
						break;
					}

					//  CheckOffset
					case MeasureState.CheckOffset:
					{
						// Only a negative residual height forces a break before the node.
						if ( composition.ResidualHeight < 0.0F )
						{
							this._state = MeasureState.FreshBreak;
							return MeasureResult.BreakBefore;
						}

						this._state = MeasureState.Create;
						break;
					}

					//  Create
					case MeasureState.Create:
					{
						body = new NodeComposition( this );
						body.Parent = composition;
						body.Left = composition.Scene.Left;
						body.Top = composition.Scene.Top + composition.ActiveHeight;
						body.Width = composition.Scene.Width;
						// The composition takes all remaining height; it is trimmed to the used
						// height once layout ends.
						body.Height = composition.ResidualHeight;
						body.ResetScene();
						
						// Built once per layout pass and kept across page breaks until Reset sets
						// it back to null.
						if ( this._content == null )
						{
							this._content = new ElementCollection();
							this._content.Add( this._caption );

							foreach ( Node node in this._nodes )
							{
								INode iface = node;
								this._content.Add( (Element)iface );
							}
						}

						// When resuming on a new page, the caption is already placed, so the line
						// points start at the top of this body and the children stay indented. For
						// example, with a scene left of 50, a caption left margin of 4 and an
						// indent of 10, PointB.X is 54, PointA.X is 59 and the scene left becomes
						// 64.
						if ( this._marker > 0 )
						{
							float x = body.Scene.Left + this._caption.MarginsResolved.Left;
							float y = body.Scene.Top + body.ActiveHeight;
							body.PointB = new Point( x, y );
							x += this._indent / 2.0F;
							body.PointA = new Point( x, y );

							body.SaveScene();
							body.Scene.Left += this._indent + this._caption.MarginsResolved.Left;
							body.Scene.Width -= this._indent + this._caption.MarginsResolved.Left;

							// Line B belongs to the caption, which is not part of this page's
							// body.
							body.DrawLineB = false;
						}
						
						if ( mode == MeasureMode.Normal )
							this._state = MeasureState.Layout;
						else
							this._state = MeasureState.Flush;

						break;
					}

					//  Layout
					case MeasureState.Layout:
					{
						bool addContent = false;

						int idx = this._marker;
						int count = this._content.Count;

						if ( this._keepSolid )
						{
							while ( ! addContent && idx < count )
							{
								Element element = this._content[ idx ];
								MeasureResult result = element.Measure( body, graphics, MeasureMode.Normal );

								// With KeepSolid, any break on a page that was not fresh resets
								// every element from the marker through the current one and sends
								// the whole remaining node to the next page.
								if ( result == MeasureResult.BreakBefore || result == MeasureResult.ContentBreak )
								{
									if ( ! this._freshBreak )
									{
										for ( int n = this._marker; n <= idx; n++ )
										{
											element = this._content[ n ];
											element.Reset();
										}

										this._state = MeasureState.FreshBreak;
										return MeasureResult.BreakBefore;
									}

									// Even on a fresh page, a first element that cannot start at
									// all makes the node break before itself; otherwise the node
									// splits here.
									if ( this._marker == idx )
									{
										if ( result == MeasureResult.BreakBefore )
										{
											this._state = MeasureState.FreshBreak;
											return MeasureResult.BreakBefore;
										}
									}

									addContent = true;
								}
								else if ( result == MeasureResult.Ok )
								{
									idx++;
									// Once the caption is placed, Update anchors the lines to it
									// and indents the scene for the children.
									if ( idx == 1 )
										Update( body, this._lines, this._indent );
									// The interval goes only between elements. For example, a
									// caption of 20, an interval of 5 and a child of 30 give an
									// active height of 55.
									if ( idx < count )
										body.ActiveHeight += this._interval;
								}
							}
						}
						else
						{
							bool freshBreak = this._freshBreak;

							while ( ! addContent && idx < count )
							{
								Element element = this._content[ idx ];
								MeasureResult result = element.Measure( body, graphics, MeasureMode.Normal );

								if ( result != MeasureResult.Ok )
								{
									if ( freshBreak && result == MeasureResult.BreakBefore )
									{
										// On a fresh page an element that will not fit is flushed
										// and counted as placed; a content break follows only if
										// more elements remain.
										element.Measure( body, graphics, MeasureMode.Flush );
										idx++;
										if ( idx == 1 )
											Update( body, this._lines, this._indent );
										if ( idx < count )
										{
											body.ActiveHeight += this._interval;
											addContent = true;
										}
									}
									else
									{
										if ( this._marker == idx )
										{
											if ( result == MeasureResult.BreakBefore )
											{
												this._state = MeasureState.FreshBreak;
												return MeasureResult.BreakBefore;
											}
										}

										addContent = true;
									}
								}
								else
								{
									idx++;
									if ( idx == 1 )
										Update( body, this._lines, this._indent );
									if ( idx < count )
										body.ActiveHeight += this._interval;
									// Once any element fits, later elements on this page no longer
									// get the forced flush.
									freshBreak = false;
								}
							}
						}
						
						bool empty = body.Content.Count == 0;
						if ( ! empty )
						{
							// Only part of the caption fit, so the points come from its partial
							// area and lines A and C are hidden.
							if ( idx == 0 )
							{
								Update( body, this._lines, this._indent );

								body.DrawLineA = false;
								body.DrawLineC = false;
							}
							else
							{
								if ( addContent )
								{
									if ( idx == count - 1 )
									{
										// The caption sits at content index 0, so content index
										// idx maps to _nodes[idx - 1], the child where layout
										// stopped.
										Node node = this._nodes[ idx - 1 ];

										if ( node._caption.Measured )
											body.DrawLineC = false;
									}
								}
								else
								{
									// Every element is placed, so no continuing line C is drawn.
									if ( idx == count )
										body.DrawLineC = false;
								}

								if ( this._nodes.Count == 0 )
								{
									body.DrawLineA = false;
									body.DrawLineC = false;
								}
							}
							
							// Restores the scene that was saved before the indentation, ahead of
							// handing the body to the parent.
							body.RestoreScene();

							composition.Content.Add( body );
							
							if ( body.ResidualHeight > 0.0F )
								body.Height -= body.ResidualHeight;
							
							// The parent's active height grows only when _panel is null.
							if ( this._panel == null )
								composition.ActiveHeight += body.Height;
						}

						this._marker = idx;

						if ( addContent )
						{
							this._state = MeasureState.FreshBreak;
							return MeasureResult.ContentBreak;
						}

						this._state = MeasureState.End;
						break;
					}

					//  Flush
					case MeasureState.Flush:
					{
						// Flush places every remaining element with MasterFlush. It then always
						// hides line C and hides line A when there are no children.
						int idx = this._marker;
						int count = this._content.Count;

						while ( idx < count )
						{
							Element element = this._content[ idx ];
							element.Measure( body, graphics, MeasureMode.MasterFlush );
							idx++;
							if ( idx == 1 )
								Update( body, this._lines, this._indent );
							if ( idx < count )
								body.ActiveHeight += this._interval;
						}

						body.DrawLineC = false;

						if ( this._nodes.Count == 0 )
							body.DrawLineA = false;

						body.RestoreScene();
						
						composition.Content.Add( body );
						if ( body.ResidualHeight > 0.0F )
							body.Height -= body.ResidualHeight;

						if ( this._panel == null )
							composition.ActiveHeight += body.Height;

						this._marker = idx;
						this._state = MeasureState.End;
						break;
					}

					//  End
					case MeasureState.End:
					{
						return MeasureResult.Ok;
					}
				}
			}
		}
		#endregion

		#region Process
		/// <summary>
		/// Visiting is depth-first: this node, its caption, then each child subtree in order.
		/// </summary>
		public override void Process( Visitor visitor )
		{
			visitor.Process( this );
			
			this._caption.Process( visitor );

			foreach ( Node node in this._nodes )
			{
				node.Process( visitor );
			}

			visitor.Exit( this );
		}
		#endregion
		
		#region Reset
		/// <summary>
		/// Clears state through the whole subtree so the next Measure rebuilds _content and starts
		/// at the caption.
		/// </summary>
		public override void Reset()
		{
			this._caption.Reset();

			foreach ( Node node in this._nodes )
			{
				node.Reset();
			}

			this._content = null;
			this._marker = 0;

			base.Reset();
		}
		#endregion

		#region Type
		public override ElementType Type
		{
			get
			{
				return ElementType.TreeNode;
			}
		}

		#region Update
		/// <summary>
		/// Uses the last area in the body, which is the caption's area. PointB is placed at the
		/// area's left edge, halfway down; PointA is half an indent further right, at the area's
		/// bottom. The scene is then saved and narrowed. For example, with an area left of 40, top
		/// of 100, height of 20, indent of 10 and left margin of 2, PointB is (40,110), PointA is
		/// (45,120), and the scene shifts right by 12. Nothing happens on an empty body.
		/// </summary>
		private static void Update( NodeComposition body, Lines lines, float indent )
		{
			if ( body.Content.Count > 0 )
			{
				Area area = body.Content[ body.Content.Count - 1 ];

				float x = area.Left;
				float y = area.Top + area.Height / 2.0F;
				body.PointB = new Graphics.Point( x, y );

				x = area.Left + indent / 2.0F;
				y = area.Top + area.Height;
				body.PointA = new Graphics.Point( x, y );
				body.SaveScene();
				body.Scene.Left += indent + area.MarginsResolved.Left;
				body.Scene.Width -= indent + area.MarginsResolved.Left;
			}
		}
		#endregion
		#endregion


		/// <summary>
		/// The defaults are an indent of 10, an interval of 5, a Lines object with no pen and no
		/// children; the tree is kept for AddNode's pattern lookup.
		/// </summary>
		public Node( Report report, Tree tree ) : base( report )
		{
			this._tree = tree;
            this._caption = new Caption(this._report, this);
			this._indent = 10;
			this._interval = 5;
			this._lines = new Lines();
			this._nodes = new NodeCollection();
		}
    }
}
