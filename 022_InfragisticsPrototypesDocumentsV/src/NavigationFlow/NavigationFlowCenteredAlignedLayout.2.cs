namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
	using Infragistics.Prototypes.Documents.Views.ToolBars.States;
	using System.Linq;
	using System.Collections.Generic;
	using System.Windows;
	using System;
	using Infragistics.Prototypes.Extensions;

	/// <summary>
	/// NavigationFlow don't support automated layout traversing so it can't layout multiple sequences in a row.
	/// </summary>
	public class NavigationFlowCenteredAlignedLayout : IGraphLayout
	{
		public int StateHorizontalSpacing
		{
			get;
			set;
		}

		public int StateVerticalSpacing
		{
			get;
			set;
		}

		// this one need to be static and called from layout group
		public static Rect Layout( IEdge edge, double scale = 1 )
		{
			// Nodes report scaled coordinates. Dividing by scale gives unscaled ones, so the end
			// points set below are unscaled.
			Rect sourceRect = new Rect( edge.Source.X / scale, edge.Source.Y / scale, edge.Source.Width / scale, edge.Source.Height / scale );
			Rect targetRect = new Rect( edge.Target.X / scale, edge.Target.Y / scale, edge.Target.Width / scale, edge.Target.Height / scale );

			if ( edge.ArrowSource == ArrowSource.Bottom )
			{
				// special handling for vertical rule with same Y 
				if ( Math.Abs( sourceRect.Y - targetRect.Y ) < 0.05 )
				{
					// Source and target sit on one row, so the arrow starts at the source's right
					// edge instead of its bottom.
					edge.X = ( int )sourceRect.Right;
					edge.Y = ( int )( sourceRect.Y + ( sourceRect.Height - 22 ) / 2 );
				}
				else
				{
					edge.X = ( int )( sourceRect.Left + sourceRect.Width / 2 );
					edge.Y = ( int )sourceRect.Bottom;
				}

				edge.EndX = ( int )( targetRect.X + targetRect.Width / 2 );
				edge.EndY = ( int )targetRect.Y;

				// special handling when user places target node above source node
				// hack back to center behavior
				if ( edge.EndY <= edge.Y )
				{
					// The branches below are separate ifs, not else-ifs. Switching to Center here
					// lets the Center block recompute both ends in this same call, and the new
					// ArrowSource stays on the edge.
					edge.ArrowSource = ArrowSource.Center;
				}
			}

			if ( edge.ArrowSource == ArrowSource.Center )
			{
				// Each end is where the line between the two centers leaves that rectangle. A
				// point is NaN when no side is crossed.
				var sourceCenter = sourceRect.GetCenterPosition( );
				var targetCenter = targetRect.GetCenterPosition( );

				var segment = new Segment( sourceCenter.X, sourceCenter.Y, targetCenter.X, targetCenter.Y );
				double x1, y1;
				segment.IntersectRect( sourceRect, out x1, out y1, true );

				double x2, y2;
				segment.IntersectRect( targetRect, out x2, out y2, true );

				edge.X = ( int )x1;
				edge.Y = ( int )y1;

				edge.EndX = ( int )x2;
				edge.EndY = ( int )y2;
			}

			if ( edge.ArrowSource == ArrowSource.Right )
			{
				edge.X = ( int )sourceRect.Right;
				edge.Y = ( int )( sourceRect.Y + sourceRect.Height / 2 );


				edge.EndX = ( int )targetRect.Left;
				edge.EndY = ( int )( targetRect.Y + targetRect.Height / 2 );
			}

			return new Rect( edge.X, edge.Y, edge.Width, edge.Height );
		}

		public void Layout( IGraph graph )
		{
			// This starts as a zero rect at the origin rather than Rect.Empty, so the total bounds
			// always include [0,0].
			var bounds = new Rect( 0, 0, 0, 0 );

			// These sets are shared by all roots. A node reachable from several roots is placed
			// only once, under the first root that reaches it.
			HashSet<INode> seenSequences = new HashSet<INode>( );
			HashSet<INode> seenConnectors = new HashSet<INode>( );
			List<INode> targets = new List<INode>( graph.RootItems );
			List<INode> previousSequence = new List<INode>( seenSequences );

			// stores nodes which shouldn't be included for calculating sequences (this issue came for example from a loop)
			// e.g: a -> c -> s s -> a
			// if we traverse the sequence from c first we would include both a, s in the sequence
			List<INode> notIncludeInSequence = new List<INode>( );

			// get the sequence
			INode previousSeen = null;

			while ( targets.Any( ) )
			{
				var target = GetNextTarget( targets, notIncludeInSequence, previousSeen, previousSequence );
				previousSeen = target;

				// NOTE: section for getting the sequence using connectors starting at the specified node
				// sequences that were skipped until we reached the target node should be added to the list of 
				// not include in sequences since the were visited before 
				NavigationFlowHelper.GetSequence( target, ref notIncludeInSequence, previousSequence );

				// comment: systematically calculates the position of the nodes in a tree structure, starting at the origin [0,0]
				var node_bounds = this.Layout( target, ( int )( bounds.Left + bounds.Width == 0 ? 0 : ( bounds.Left + bounds.Width + this.StateHorizontalSpacing ) ), 0, seenSequences );
				// Each root tree is placed right of everything laid out so far. With bounds from 0
				// to 300 and spacing 40, the next root starts at x 340; the first root starts at
				// 0.
				this.LayoutConnectors( target, seenConnectors );
				bounds.Union( node_bounds );

				targets.Remove( target );
			}

			// NOTE: Helper property used for displaying a border showing all the sequences
			graph.Bounds = bounds;
		}

		// comment: sets the position of the edges in relation to the nodes
		private Rect LayoutConnectors( INode target, HashSet<INode> seen )
		{
			// Each node is visited once, so loops in the flow end the recursion.
			if ( !seen.Add( target ) )
				return Rect.Empty;

			Rect rect = Rect.Empty;
				
			foreach ( var edge in target.Connectors )
			{
				rect.Union( Layout( edge, 1 ) );

				var childRect = this.LayoutConnectors( edge.Target, seen );
				rect.Union( childRect );
			}

			return rect;
		}


		// comment: systematically calculates the position of the nodes in a tree structure, starting at the origin [0,0]
		private Rect Layout( INode target, int x, int y, HashSet<INode> seen )
		{
			// The node is marked seen before its children, so a loop back to it returns Rect.Empty
			// instead of recursing.
			if ( !seen.Add( target ) )
				return Rect.Empty;


			// comment: sets the position of the initial node
			target.X = x;
			target.Y = y;

			Rect rect = Rect.Empty;

			// Children are placed in the order GetNextTarget picks, not in connector order.
			var targets = new List<INode>( target.Connectors.Select( c => c.Target ) );

			// NOTE: section for finding the sequence
			List<INode> skipSequence = new List<INode>( );
			var sequence = new List<INode>( seen );

			INode previousSeen = null;

			// NOTE: in order to be able to lay out a node without ensuring the specified sequence
			// from the node we need to pass this custom IEnumerable for sequence
			// here we assume that the node passed here from iteration is always the starting node for which to get sequence
			// assume that starting node always was laid out
			// From level to level: start with node
			// for each sequence of the child nodes invoke layout

			// comment: continues the algorithm, calculates the position of the child nodes
			while ( targets.Any( ) )
			{
				var t = this.GetNextTarget( targets, skipSequence, previousSeen, sequence );
				previousSeen = t;
				// NOTE: section for getting the sequence using connectors starting at the specified node
				NavigationFlowHelper.GetSequence( t, ref skipSequence, sequence );

				// Only unseen children are laid out. This keeps childRect from being Rect.Empty,
				// so its Right stays finite for the next x.
				if ( !seen.Contains( t ) && !seen.Contains( t ) )
				{
					// Children go one row lower. Each starts right of the previous child's subtree
					// plus StateHorizontalSpacing.
					var childRect = this.Layout( t, x, y + target.Height + this.StateVerticalSpacing, seen );
					rect.Union( childRect );
					x = ( int )childRect.Right;
					x += this.StateHorizontalSpacing;
				}

				targets.Remove( t );
			}

			if ( rect != Rect.Empty )
			{
				// Centers the parent over its children. Example: children spanning 0 to 200 and a
				// parent 100 wide give X = 0 + 100 - 50 = 50. A leaf keeps the x it was given.
				target.X = ( int )( rect.Left + rect.Width / 2 - target.Width / 2.0 );
			}

			rect.Union( new Rect( target.X, target.Y, target.Width, target.Height ) );

			return rect;
		}

		/// <summary>
		/// Returns the previously picked node if it is still pending. Otherwise, for each node of
		/// the second argument in order, it returns a pending node with a connector to it, or one
		/// whose sequence (computed with the fourth argument) contains it. Failing that, it returns
		/// the first pending node, or null when targets is empty.
		/// </summary>
		private INode GetNextTarget( List<INode> targets, IEnumerable<INode> sequence, INode previousSeen, List<INode> notIncludeInSequence )
		{
			if ( previousSeen != null )
			{
				var target = targets.FirstOrDefault( t => t == previousSeen );

				if ( target != null )
				{
					return target;
				}
			}

			foreach ( var node in sequence )
			{
				// handles the case of multiple incoming transition where
				// there are multiple outgoing transition from source which have the same target 
				foreach ( var target in targets.Where( target => target.Connectors.Any( connector => node == connector.Target ) ) )
				{
					return target;
				}

				// NOTE: handles the issue with loops where you cannot see the start of the sequence from the loop-er node
				// not include in sequence contains nodes from sequences descendants of the last node in the sequence
				// and there is more than one start of a sequence (from returning null on previous checks)
				// check if we can find the next target in the set in which we should not include sequence 
				foreach ( var target in targets )
				{
					var tmpTargetSequence = NavigationFlowHelper.GetSequence( target, notIncludeInSequence );
					if ( tmpTargetSequence.Contains( node ) )
					{
						return target;
					}
				}
			}

			return targets.FirstOrDefault();
		}

		private void Translate( INode target, int y, HashSet<INode> seen )
		{
			// Moves a subtree down by y, each node once. Secondary connectors are not followed.
			if ( seen.Add( target ) )
			{
				target.Y += y;

				foreach ( var edge in target.Connectors )
				{
					if ( edge.IsSecondary )
						continue;

					this.Translate( edge.Target, y, seen );
				}
			}
		}

		/// <summary>
		/// A segment intersected with rectangle sides using its line y = m x + b.
		/// </summary>
		public struct Segment
		{
			private readonly double _x1;
			private readonly double _y1;
			private readonly double _x2;
			private readonly double _y2;

			private double _m;
			private double _b;

			public Segment( double x1, double y1, double x2, double y2 )
			{
				this._x1 = x1;
				this._x2 = x2;
				this._y1 = y1;
				this._y2 = y2;

				// NaN marks the slope and intercept as not yet computed.
				this._m = double.NaN;
				this._b = double.NaN;
			}

			public void IntersectRect( Rect rect, out double x, out double y, bool connectToCenter )
			{
				this.InitializeTerms( );

				// Sides are tried top, bottom, left, right, and the first hit wins. With
				// connectToCenter false, the point snaps to the middle of that side.
				if ( this.IntersectY( rect.Top, rect.Left, rect.Right, out x ) )
				{
					y = rect.Top;

					if ( !connectToCenter )
					{
						x = rect.Left + rect.Width / 2;
					}
				}
				else if ( this.IntersectY( rect.Bottom, rect.Left, rect.Right, out x ) )
				{
					y = rect.Bottom;

					if ( !connectToCenter )
					{
						x = rect.Left + rect.Width / 2;
					}
				}
				else if ( this.IntersectX( rect.Left, rect.Top, rect.Bottom, out y ) )
				{
					x = rect.Left;

					if ( !connectToCenter )
					{
						y = rect.Top + rect.Height / 2;
					}
				}
				else if ( this.IntersectX( rect.Right, rect.Top, rect.Bottom, out y ) )
				{
					x = rect.Right;

					if ( !connectToCenter )
					{
						y = rect.Top + rect.Height / 2;
					}
				}
				else
				{
					x = double.NaN;
					y = double.NaN;
				}
			}

			private void InitializeTerms( )
			{
				if ( double.IsNaN( this._m ) )
				{
                    // A vertical segment gives an infinite slope, which the intersect methods
                    // check for.
                    this._m = ( this._y2 - this._y1 ) / ( this._x2 - this._x1 );
					this._b = this._y1 - ( this._m * this._x1 );
				}
			}

			private bool IntersectX( double x, double y1, double y2, out double y )
			{
				double min;
				double max;

				if ( this._x1 < this._x2 )
				{
					min = this._x1;
					max = this._x2;
				}
				else
				{
					min = this._x2;
					max = this._x1;
				}

				// Only the part between the segment's end points counts.
				if ( x > max || x < min )
				{
					y = double.NaN;
					return false;
				}

				// A vertical segment yields no point here; its crossings come from IntersectY.
				if ( double.IsInfinity( this._m ) )
				{
					y = double.NaN;
					return false;
				}

				y = ( x * this._m ) + this._b;

				return y >= y1 && y <= y2; 
			}

			private bool IntersectY( double y, double x1, double x2, out double x )
			{
				double min;
				double max;

				if ( this._y1 < this._y2 )
				{
					min = this._y1;
					max = this._y2;
				}
				else
				{
					min = this._y2;
					max = this._y1;
				}

				if ( y > max || y < min )
				{
					x = double.NaN;
					return false;
				}

				if ( double.IsInfinity( this._m ) )
				{
					// On a vertical segment every point has the start's x.
					x = this._x1;
				}
				else if ( Math.Abs( this._m - 0 ) < 0.0001 )
				{
					x = y - this._b;
				}
				else
				{
					x = ( y - this._b ) / this._m;
				}

				return x >= x1 && x <= x2;
			}
		}
	}
}
