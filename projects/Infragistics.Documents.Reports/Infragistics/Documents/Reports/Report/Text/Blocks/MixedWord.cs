/*
 * A word made of runs, each of which can carry its own style and hyperlink. The word keeps a
 * character buffer together with a base style and hyperlink, and it starts with an empty list of
 * Brick runs. Each Brick pairs a style and hyperlink with its own character buffer. Both the word
 * and a Brick create a new empty buffer when none is passed, and a Brick's fields cannot change
 * after construction. Type reports UnitType.MixedWord.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
	internal class MixedWord : Word
	{
		public class Brick : Block
		{
			public Brick( Style style, Hyperlink hyperlink ) : this( style, hyperlink, new CharBuffer() )
			{
			}
			
			public Brick( Style style, Hyperlink hyperlink, CharBuffer text )
			{
				this._style = style;
				this._hyperlink = hyperlink;
				this._text = text;
			}
			
			public Hyperlink Hyperlink
			{
				get
				{
					return this._hyperlink;
				}
			}

			private Hyperlink _hyperlink;

			public Style Style
			{
				get
				{
					return this._style;
				}
			}

			private Style _style;

			public CharBuffer Text
			{
				get
				{
					return this._text;
				}
			}

			private CharBuffer _text;
		}

		public class BrickCollection : List<MixedWord.Brick>
		{
			public BrickCollection()
			{
			}
		}

		public MixedWord( Style style, Hyperlink hyperlink ) : this( style, hyperlink, new CharBuffer() )
		{
		}
		
		public MixedWord( Style style, Hyperlink hyperlink, CharBuffer text ) : base( style, hyperlink )
		{
			this._text = text;
			this._bricks = new MixedWord.BrickCollection();
		}

		//  Type
		public override UnitType Type
		{
			get
			{
				return UnitType.MixedWord;
			}
		}

		//  Bricks
		public MixedWord.BrickCollection Bricks
		{
			get
			{
				return this._bricks;
			}
		}

		private MixedWord.BrickCollection _bricks;
	}
}
