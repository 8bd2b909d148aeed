/*
 * Lays out a table of contents as a run of entries that may span several pages. Levels and entries
 * are added up front through AddLevel and AddItem. Measure then wraps the entries in a fake
 * composition that spans the remaining height, measures them from _marker onward and trims the
 * wrapper to the height actually used. When entries remain it returns ContentBreak, and the caller
 * breaks and calls again, resuming at _marker from the FreshBreak state. Reset rewinds every entry
 * and the marker so layout can start over.
 */
#region Using
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.TOC;
using Infragistics.Documents.Reports.Report.TOC;
#endregion

namespace Infragistics.Documents.Reports.Report.TOC
{
	internal class TOC : Element, ITOC
	{

		#region Levels
		public LevelCollection Levels
		{
			get
			{
				return this._levels;
			}
		}
		
		private LevelCollection _levels;
		#endregion
		
		#region Items
		private ItemCollection _items;
		#endregion


		#region AddItem
		/// <summary>
		/// Entries are laid out and visited in the order they are added here.
		/// </summary>
		public Item AddItem( Level level, Infragistics.Documents.Reports.Report.Text.Text text )
		{
			Item item = new Item( this._report, level, text );
			this._items.Add( item );
			return item;
		}
		#endregion
		
		#region AddLevel
		/// <summary>
		/// The new level starts with the defaults from the Level constructor and is handed back as
		/// ILevel for configuration.
		/// </summary>
		public ILevel AddLevel()
		{
			Level level = new Level();
			this._levels.Add( level );

			return level;
		}
		#endregion

		#region Measure
		public override MeasureResult Measure( Composition composition, IGraphics graphics, MeasureMode mode )
		{
			Composition body = null;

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
							{
								if ( composition.ResidualHeight > 0.0F )
									this._state = MeasureState.Create;
								else
									this._state = MeasureState.End;

								break;
							}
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
							{
								if ( composition.ResidualHeight > 0.0F )
									this._state = MeasureState.Create;
								else
									this._state = MeasureState.End;

								break;
							}
							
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
						// Only a negative residual height forces a break; with exactly zero left,
						// layout still proceeds to Create.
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
						body = new Composition() { Fake = true };
						body.Parent = composition;
						body.Left = composition.Scene.Left;
						body.Top = composition.Scene.Top + composition.ActiveHeight;
						body.Width = composition.Scene.Width;
						// The wrapper takes all remaining height; Layout or Flush later shrinks it
						// to what its entries used.
						body.Height = composition.ResidualHeight;
						body.ResetScene();
						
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

						int n = this._marker;
						int c = this._items.Count;

						bool freshBreak = this._freshBreak;

						while ( !addContent && n < c )
						{
							Item item = this._items[n];
							MeasureResult result = item.Measure( body, graphics, MeasureMode.Normal );

							if ( result != MeasureResult.Ok )
							{
								// On a fresh page an entry that still does not fit is flushed
								// rather than broken again, and it is counted as done; a content
								// break follows only if more entries remain.
								if ( freshBreak && result == MeasureResult.BreakBefore )
								{
									item.Measure( body, graphics, MeasureMode.Flush );
									n++;
									if ( n < c )
										addContent = true;
								}
								else
								{
									// If the first entry of this call cannot start, nothing was
									// placed, so the whole table asks for a break before itself.
									if ( this._marker == n )
									{
										if ( result == MeasureResult.BreakBefore )
										{
											this._state = MeasureState.FreshBreak;
											return MeasureResult.BreakBefore;
										}
									}

									// A PageBreak result counts the entry as placed, so the next
									// call starts after it.
									if ( result == MeasureResult.PageBreak )
										n++;

									addContent = true;
								}
							}
							else
							{
								n++;
								// Once any entry fits, the forced flush no longer applies to later
								// entries on this page.
								freshBreak = false;
							}
						}
						
						// The wrapper is kept only if it received areas. With a height of 500 and
						// 120 left unused, it shrinks to 380 and the active height grows by 380.
						bool empty = body.Content.Count == 0;
						if ( ! empty )
						{
							composition.Content.Add( body );

							if ( body.ResidualHeight > 0.0F )
								body.Height -= body.ResidualHeight;
							
							composition.ActiveHeight += body.Height;
						}
						
						this._marker = n;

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
						// Flush places every remaining entry with MasterFlush and adds the wrapper
						// even if it stays empty.
						int n = this._marker;
						int c = this._items.Count;

						while ( n < c )
						{
							Item level = this._items[n];
							level.Measure( body, graphics, MeasureMode.MasterFlush );
							n++;
						}
						
						composition.Content.Add( body );

						if ( body.ResidualHeight > 0.0F )
							body.Height -= body.ResidualHeight;
							
						composition.ActiveHeight += body.Height;
						this._marker = n;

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

		public override void Process( Visitor visitor )
		{
			visitor.Process( this );

			foreach ( Element element in this._items )
			{
				element.Process( visitor );
			}

			visitor.Exit( this );
		}

		public override void Reset()
		{
			foreach ( Element element in this._items )
			{
				element.Reset();
			}

			this._marker = 0;

			base.Reset();
		}
		
		public override ElementType Type
		{
			get
			{
				return ElementType.TOC;
			}
		}

		/// <summary>
		/// Index of the first entry not yet placed; it survives between Measure calls and is set
		/// back to 0 by Reset.
		/// </summary>
		private int _marker;


        #region ctor
        public TOC( Report report ) : base( report )
        {
            this._levels = new LevelCollection();
            this._items = new ItemCollection();
        }
        #endregion
    }
}
