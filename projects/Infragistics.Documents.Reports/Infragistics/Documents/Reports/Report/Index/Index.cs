using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Targets;

namespace Infragistics.Documents.Reports.Report.Index
{
	/// <summary>
	/// The report's alphabetical index: the report adds a letter marker before each new first
	/// letter and one item per entry, listing the pages its targets land on.
	/// </summary>
	internal class Index : Element, IIndex
	{
		private Alphabet _alphabet;
		private List<IndexLevel> _levels;
		private List<Element> _elements;
		private int _marker;

		public Index( Report report ) : base( report )
		{
			this._alphabet = new Alphabet();
			this._levels = new List<IndexLevel>();
			this._elements = new List<Element>();
		}

		public Alphabet Alphabet
		{
			get { return this._alphabet; }
		}

		IAlphabet IIndex.Alphabet
		{
			get { return this._alphabet; }
		}

		public List<IndexLevel> Levels
		{
			get { return this._levels; }
		}

		public IIndexLevel AddLevel()
		{
			IndexLevel level = new IndexLevel();
			this._levels.Add( level );
			return level;
		}

		/// <summary>
		/// Adds the marker that starts the entries of a new first letter.
		/// </summary>
		public void AddMarker( char letter )
		{
			this._elements.Add( new Marker( this._report, this, letter ) );
		}

		/// <summary>
		/// Adds an entry with the targets whose page numbers it lists.
		/// </summary>
		public void AddItem( IndexLevel level, string caption, ReportTargetCollection targets )
		{
			this._elements.Add( new Item( this._report, level, caption, targets ) );
		}

		/// <summary>
		/// Keeps one target per page in every entry, so a page number is listed once.
		/// </summary>
		public void RemoveDuplicateTargets()
		{
			foreach ( Element element in this._elements )
			{
				Item item = element as Item;
				if ( item == null ) continue;
				HashSet<int> pages = new HashSet<int>();
				item.Targets.RemoveAll( target => target.Destination != null && target.Destination.Page != null && !pages.Add( target.Destination.Page.AbsoluteIndex ) );
			}
		}

		public override MeasureResult Measure( Composition composition, IGraphics graphics, MeasureMode mode )
		{
			// Each child is measured in turn; one that breaks is measured again on the next page.
			while ( this._marker < this._elements.Count )
			{
				MeasureResult result = this._elements[ this._marker ].Measure( composition, graphics, mode );
				if ( result != MeasureResult.Ok )
					return result;
				this._marker++;
			}
			this._state = MeasureState.End;
			return MeasureResult.Ok;
		}

		public override void Process( Visitor visitor )
		{
			visitor.Process( this );
			visitor.Exit( this );
		}

		/// <summary>
		/// Drops the markers and entries; the report builds them again before the next layout.
		/// </summary>
		public override void Reset()
		{
			this._elements.Clear();
			this._marker = 0;
			base.Reset();
		}

		public override ElementType Type
		{
			get { return ElementType.Index; }
		}
	}
}
