using System;
using Infragistics.Documents.Reports.PDF.Atoms;
using Array = Infragistics.Documents.Reports.PDF.Atoms.Array;
using Boolean = Infragistics.Documents.Reports.PDF.Atoms.Boolean;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// A type 2 (axial) shading in DeviceRGB whose colours come from a gradient function built from
	/// the blend.
	/// </summary>
	internal class AxialShading : Shading
	{
		Infragistics.Documents.Reports.Graphics.Rectangle _rectangle;
		GradientFunction _function;


		/// <summary>
		///     Create a axial shading.
		/// </summary>
		/// <param name="rectangle"></param>
		/// <param name="blend"></param>
		public AxialShading( Infragistics.Documents.Reports.Graphics.Rectangle rectangle,
			Infragistics.Documents.Reports.Graphics.ColorBlend blend )
		{
			if ( rectangle == null ) throw new ArgumentNullException( "rectangle" );

			_rectangle = rectangle;
			_function  = new GradientFunction( blend );
		}


		/// <summary>
		///     Notification when added to the document.
		/// </summary>
		public override void AddNotify()
		{
			// The function must be added to the document so it gets its own object id before the
			// Reference to it is written.
			_document.Add( _function );
		}


		/// <summary>
		///     Write the shading to the writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public override void Write( Writer writer )
		{
			writer.Write( _id );
			writer.Write( " 0 obj" );
			writer.Write( (byte)10 );
			Dictionary dict = new Dictionary();
			dict.WrapBound = 1;

			// Add shading type.
			dict.Add( new Name( "ShadingType" ), new Integer( 2 ) );

			// Add color space.
			dict.Add( new Name( "ColorSpace" ), new Name( "DeviceRGB" ) );

			// Add anti alias.
			dict.Add( new Name( "AntiAlias" ), new Boolean( false ) );

			// Add coords.
			dict.Add( new Name( "Coords" ), new Rectangle( _rectangle ) );

			// Add function.
			dict.Add( new Name( "Function" ), new Reference( _function ) );

			// Add extend.
			Array extend = new Array();
			// Extend both ends so the end colours fill the area beyond the axis.
			extend.Add( new Boolean( true ) );
			extend.Add( new Boolean( true ) );
			dict.Add( new Name( "Extend" ), extend );


			// Write shading dictionary.
			dict.Write( writer );

			writer.Write( (byte)10 );
			writer.Write( "endobj" );
			writer.Write( (byte)10 );
		}
	}
}
