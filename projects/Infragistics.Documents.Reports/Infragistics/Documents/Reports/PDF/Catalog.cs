using System;
using Infragistics.Documents.Reports.PDF.Atoms;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	///     Represents the document catalog.
	/// </summary>
	internal class Catalog : Object
	{
		/// <summary>
		/// The root object that references pages, outlines, viewer preferences and, when set,
		/// attachments and forms.
		/// </summary>
		PdfPageCollection _pages;
		Bookmark          _bookmarks;
		EmbeddedFiles     _ef;
		ViewerPreferences _vp;
		AcroForm          _af;


		/// <summary>
		///     Create the catalog.
		/// </summary>
		/// <param name="pages">The document pages.</param>
		/// <param name="bookmarks">The bookmarks.</param>
		/// <param name="vp">The viewer preferences.</param>
		public Catalog( PdfPageCollection pages, Bookmark bookmarks, ViewerPreferences vp )
		{
			// Pages, outlines and viewer preferences are always referenced, so they are required.
			// Attachments and forms are set later and may stay null.
			if ( pages == null ) throw new ArgumentNullException( "pages" );
			if ( bookmarks == null ) throw new ArgumentNullException( "bookmarks" );
			if ( vp == null ) throw new ArgumentNullException( "vp" );

			_pages     = pages;
			_bookmarks = bookmarks;
			_vp        = vp;
		}


		/// <summary>
		///     Gets/sets the AcroForm.
		/// </summary>
		public AcroForm AcroForm
		{
			get
			{
				return _af;
			}
			set
			{
				_af = value;
			}
		}


		/// <summary>
		///     Gets/sets the embedded files.
		/// </summary>
		public EmbeddedFiles EmbeddedFiles
		{
			get
			{
				return _ef;
			}
			set
			{
				_ef = value;
			}
		}


		/// <summary>
		///     Write the object to the writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public override void Write( Writer writer )
		{
			writer.Write( _id );
			writer.Write( " 0 obj" );
			writer.Write( (byte)10 );
			Dictionary dict = new Dictionary();
			dict.WrapBound = 1;

			// Add type.
			dict.Add( new Name( "Type" ) , new Name( "Catalog" ) );

			// Add page mode.
			switch ( _document.DisplayMode )
			{
				case DisplayMode.Default :
					dict.Add( new Name( "PageMode" ) , new Name( "UseNone" ) );
					break;

				case DisplayMode.Bookmarks :
					dict.Add( new Name( "PageMode" ) , new Name( "UseOutlines" ) );
					break;

				case DisplayMode.Thumbnails :
					dict.Add( new Name( "PageMode" ) , new Name( "UseThumbs" ) );
					break;

				case DisplayMode.Attachments :
					dict.Add( new Name( "PageMode" ) , new Name( "UseAttachments" ) );
					break;

				case DisplayMode.FullScreen :
					dict.Add( new Name( "PageMode" ) , new Name( "FullScreen" ) );
					break;
			}

			// Add pages.
			dict.Add( new Name( "Pages" ), new Reference( _pages ) );

			// Add outlines.
			dict.Add( new Name( "Outlines" ), new Reference( _bookmarks ) );

			// Add embedded files.
			if ( _ef != null )
			{
				Dictionary names = new Dictionary();
				names.Add( new Name( "EmbeddedFiles" ), new Reference( _ef ) );
				dict.Add( new Name( "Names" ), names );
			}

			// Add viewer preferences.
			dict.Add( new Name( "ViewerPreferences" ), new Reference( _vp ) );

			// Add AcroForm.
			if ( _af != null )
				dict.Add( new Name( "AcroForm" ), new Reference( _af ) );


			// Write catalog dictionary.
			dict.Write( writer );

			writer.Write( (byte)10 );
			writer.Write( "endobj" );
			writer.Write( (byte)10 );
		}
	}
}
