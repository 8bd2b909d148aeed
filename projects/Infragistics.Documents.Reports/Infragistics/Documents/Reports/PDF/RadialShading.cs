/*
 * Writes a type 3 shading in DeviceRGB that blends from a zero-radius circle at the focus to a
 * circle of the given radius around the centre. Colours come from a GradientFunction built from
 * the blend. AddNotify adds that function to the document, so the Reference written under Function
 * points at an object of the same document.
 */
using System;
using Infragistics.Documents.Reports.PDF.Atoms;
using Array = Infragistics.Documents.Reports.PDF.Atoms.Array;
using Boolean = Infragistics.Documents.Reports.PDF.Atoms.Boolean;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// A radial shading (type 3): the blend runs from a point circle at the focus out to the
	/// circle of the given radius around the centre.
	/// </summary>
	internal class RadialShading : Shading
	{
		Infragistics.Documents.Reports.Graphics.Point _center;
		Infragistics.Documents.Reports.Graphics.Point _focus;
		float _radius;
		GradientFunction _function;

		public RadialShading( Infragistics.Documents.Reports.Graphics.Point center, float radius,
			Infragistics.Documents.Reports.Graphics.Point focus, Infragistics.Documents.Reports.Graphics.ColorBlend blend )
		{
			// Both points are required, but radius is stored with no range check, so zero or
			// negative values reach Coords unchanged.
			if ( center == null ) throw new ArgumentNullException( "center" );
			if ( focus == null ) throw new ArgumentNullException( "focus" );

			_center = center;
			_radius = radius;
			_focus = focus;
			_function = new GradientFunction( blend );
		}

		public override void AddNotify()
		{
			_document.Add( _function );
		}

		public override void Write( Writer writer )
		{
			writer.Write( _id );
			writer.Write( " 0 obj" );
			writer.Write( (byte)10 );
			Dictionary dict = new Dictionary();
			dict.WrapBound = 1;
			dict.Add( new Name( "ShadingType" ), new Integer( 3 ) );
			dict.Add( new Name( "ColorSpace" ), new Name( "DeviceRGB" ) );
			dict.Add( new Name( "AntiAlias" ), new Boolean( false ) );

			// Coords is x0 y0 r0 x1 y1 r1; for a focus at (10, 20), a centre at (50, 50) and a
			// radius of 40 it becomes [10 20 0 50 50 40].
			Array coords = new Array();
			coords.Add( new Real( _focus.X ) );
			coords.Add( new Real( _focus.Y ) );
			coords.Add( new Real( 0f ) );
			coords.Add( new Real( _center.X ) );
			coords.Add( new Real( _center.Y ) );
			coords.Add( new Real( _radius ) );
			dict.Add( new Name( "Coords" ), coords );
			dict.Add( new Name( "Function" ), new Reference( _function ) );

			// Extend true, true keeps painting the end colours before the focus point and beyond
			// the outer circle.
			Array extend = new Array();
			extend.Add( new Boolean( true ) );
			extend.Add( new Boolean( true ) );
			dict.Add( new Name( "Extend" ), extend );

			dict.Write( writer );
			writer.Write( (byte)10 );
			writer.Write( "endobj" );
			writer.Write( (byte)10 );
		}
	}
}
