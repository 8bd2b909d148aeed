/*
 * Holds tree formatting in three nested pattern classes and pushes it onto a built tree through
 * Apply. TreePattern assigns borders, margins, paddings and background to the tree and then hands
 * the root to its TreeNodePattern. TreeNodePattern sets the caption through its
 * TreeCaptionPattern, then the node's indent, interval and lines, and then recurses into every
 * child. Node.AddNode also applies the tree's node pattern to each node as it is added, so nodes
 * added later still pick up these settings.
 */
#region Using
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Tree;
#endregion

namespace Infragistics.Documents.Reports.Report.Tree
{

	public class TreeCaptionPattern
	{

		#region Alignment
		public ContentAlignment Alignment
		{
			get
			{
				return this._alignment;
			}

			set
			{
				if ( value == null )
					throw new ArgumentNullException();

				this._alignment = value;
			}
		}

		private ContentAlignment _alignment;
		#endregion
		
		#region Background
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

		private Background _background;
		#endregion

		#region Borders
		public Borders Borders
		{
			get
			{
				return this._borders;
			}
		
			set
			{
				if ( value == null )
					throw new ArgumentNullException();

				this._borders = value;
			}
		}

		private Borders _borders;
		#endregion
		
		#region Layout
		public Layout Layout
		{
			get
			{
				return this._layout;
			}
			
			set
			{
				this._layout = value;
			}
		}
		
		private Layout _layout;
		#endregion

		#region Paddings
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

		private Paddings _paddings;
		#endregion

		#region Margins
		public Margins Margins
		{
			get
			{
				if ( this._margins == null )
					this._margins = new Margins();

				return this._margins;
			}

			set
			{
				this._margins = value;
			}
		}

		private Margins _margins;
		#endregion

		#region ctor
		/// <summary>
		/// Margins, Paddings and Background start as null and are created only when their getters
		/// are first read.
		/// </summary>
		public TreeCaptionPattern()
		{
		    this._layout			= Infragistics.Documents.Reports.Report.Layout.Vertical;
			this._alignment			= new ContentAlignment();
			this._borders			= new Borders();
		}
		#endregion

		#region Apply
		/// <summary>
		/// Apply reads the backing fields, so Margins, Paddings or Background that were never read
		/// or set reach the caption as null.
		/// </summary>
		public void Apply( ICaption caption )
		{
			if ( caption == null )
				throw new ArgumentNullException( "caption" );

			caption.Layout			= this._layout;
			caption.Alignment		= this._alignment;
			caption.Borders			= this._borders;
			caption.Margins			= this._margins;
			caption.Paddings		= this._paddings;
			caption.Background		= this._background;
		}
		#endregion
	}

	public class TreeNodePattern
	{

		#region Caption
		public TreeCaptionPattern Caption
		{
			get
			{
				return this._caption;
			}
		}

		private TreeCaptionPattern _caption;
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

		#region ctor
		/// <summary>
		/// The indent of 10 and the interval of 5 match the defaults in Node's constructor.
		/// </summary>
		public TreeNodePattern()
		{
			this._caption = new TreeCaptionPattern();
			this._indent = 10;
			this._interval = 5;
			this._lines = new Lines();
		}
		#endregion

		#region Apply
		/// <summary>
		/// Apply sets the caption first, then this node's own values, then walks down to every
		/// descendant.
		/// </summary>
		public void Apply( INode node )
		{
			if ( node == null )
				throw new ArgumentNullException( "node" );

			this._caption.Apply( node.Caption );
            node.Indent = this._indent;
            node.Interval = this._interval;
            node.Lines = this._lines;

			// The cast requires that the INode passed in is a Node; any other implementation
			// throws InvalidCastException here.
			foreach ( Node child in ((Node)node).Nodes )
			{
				// Each descendant gets the same settings, and the recursion is as deep as the
				// tree.
				Apply( child );
			}
		}
		#endregion
	}

	public class TreePattern
	{
		#region Background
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

		private Background _background;
		#endregion

		#region Borders
		public Borders Borders
		{
			get
			{
				return this._borders;
			}
		
			set
			{
				if ( value == null )
					throw new ArgumentNullException();

				this._borders = value;
			}
		}

		private Borders _borders;
		#endregion
		
		#region Node
		public TreeNodePattern Node
		{
			get
			{
				return this._node;
			}
		}

		private TreeNodePattern _node;
		#endregion

		#region Paddings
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

		private Paddings _paddings;
		#endregion
		
		#region Margins
		public Margins Margins
		{
			get
			{
				if ( this._margins == null )
					this._margins = new Margins();

				return this._margins;
			}

			set
			{
				this._margins = value;
			}
		}

		private Margins _margins;
		#endregion
		
		#region ctor
		public TreePattern()
		{
			this._borders = new Borders();
			this._node = new TreeNodePattern();
		}
		#endregion

		#region Apply
		/// <summary>
		/// Apply assigns the tree-level settings straight from the fields, so unread Margins,
		/// Paddings or Background go out as null.
		/// </summary>
		public void Apply( ITree tree )
		{
			if ( tree == null )
				throw new ArgumentNullException( "tree" );

			tree.Borders = this._borders;
			tree.Margins = this._margins;
			tree.Paddings = this._paddings;
			tree.Background = this._background;
			// Starting at the root, the node pattern reaches every node in the tree through its
			// recursion.
			this._node.Apply( tree.Root );
		}
		#endregion
	}
}
