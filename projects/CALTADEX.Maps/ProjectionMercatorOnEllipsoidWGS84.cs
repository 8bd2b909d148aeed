/*
 * Maps geographic points to pixel positions on one zoom level's world image with an ellipsoidal
 * Mercator formula, and maps pixel positions back. The constructor projects the level's top-left
 * corner once and stores it as an offset. All later conversions then give positions relative to
 * that corner.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CALTADEX.Data;

namespace CALTADEX.Maps {
	public class ProjectionMercatorOnEllipsoidWGS84 : MapProjection {
		const double ToRadians = Math.PI / 180;
		const double ToDegrees = 180 / Math.PI;
		/// <summary> Размер всей картинки мира </summary>
		double PixelWidth;
		/// <summary> Размер всей картинки мира </summary>
		double PixelHeight;
		/// <summary> Стартовая координата </summary>
		double XTopLeft;
		/// <summary> Стартовая координата </summary>
		double YTopLeft;
		/// <summary>
		/// The offsets must be zero before GeoToScreen runs, so that the corner is projected in
		/// absolute pixels. Only then is the result stored as the offset subtracted by every later
		/// call.
		/// </summary>
		public ProjectionMercatorOnEllipsoidWGS84(ZoomLevel Level) {
			PixelWidth = Level.TotalWidth;
			PixelHeight = Level.TotalHeight;
			XTopLeft = 0;
			YTopLeft = 0;
			Point p = GeoToScreen(Level.TopLeft);
			XTopLeft = p.X;
			YTopLeft = p.Y;
		}
		/// <summary>
		/// Returns ln(1+x) − ln(1−x). At x = 0 it gives 0, which makes the equator land on the
		/// vertical middle of the level.
		/// </summary>
		double arctanh(double x) {
			return Math.Log(1 + x) - Math.Log(1 - x);
		}
		void GTS(double Lat, double Lon, ref double dblX, ref double dblY) {
			double dblLatRad = Lat * ToRadians;
			double dblLonRad = Lon * ToRadians;
			// Longitude maps linearly to width, so Lon 0 gives PixelWidth/2. The cast drops the
			// fraction before the offset is subtracted.
			dblX = (int)((Lon + 180f) / 360f * PixelWidth);
			double f = arctanh(Math.Sin(dblLatRad)) - 0.08181979099211441 * arctanh(0.08181979099211441 * Math.Sin(dblLatRad));
			// At Lat 0, f is 0 and dblY is PixelHeight/2. Positive latitudes give smaller Y, so
			// north is up.
			dblY = (int)((1 - f / 2 / Math.PI) / 2 * PixelHeight);
			dblX -= XTopLeft;
			dblY -= YTopLeft;
		}
		/// <summary>
		/// Inverts GTS. Inputs are whole pixels relative to the level corner, so the stored offsets
		/// are added back first.
		/// </summary>
		void STG(int XX, int YY, out double Lat, out double Lon) {
			int x = XX + (int)XTopLeft;
			int y = YY + (int)YTopLeft;
			double dblK = PixelHeight / (4 * Math.PI);
			// Rebuilds the value f that GTS computed. For example, y = PixelHeight/2 gives tchi =
			// 0.
			double tchi = (PixelHeight / 2 - y) / dblK;
			double chi = 2 * Math.Atan(Math.Exp(tchi)) - Math.PI / 2;
			int Iterations = 0;
			// Always runs exactly 20 refinement steps, with no convergence test.
			while (Iterations < 20) {
				double l = Math.Sin(chi);
				double a = (1 + l) * Math.Pow(1 - 0.08181979099211441 * l, 0.08181979099211441);
				double b = Math.Exp(tchi) * Math.Pow(1 + 0.08181979099211441 * l, 0.08181979099211441);
				chi = Math.Asin(1 - a / b);
				Iterations++;
			}
			// Linear inverse of the X mapping: x = PixelWidth/2 gives Lon 0.
			Lon = x / PixelWidth * 360 - 180;
			Lat = ToDegrees * chi;
		}
		/// <summary> Преобразует географическую координату в экранную. </summary>
		/// <param name="Coordinates"> Координата. </param>
		/// <returns> Экранная координата относительно начала Level. </returns>
		public override Point GeoToScreen(GeoPoint Coordinates) {
			double x = 0;
			double y = 0;
			GTS(Coordinates.Lat, Coordinates.Lon, ref x, ref y);
			return new Point(x, y);
		}
		/// <summary>
		/// Writes the results into each point's X and Y in place, truncated to int. Nothing is
		/// returned.
		/// </summary>
		public override void GeoToScreen(List<GeoPoint> Positions) {
			foreach(GeoPoint Coordinates in Positions) {
				double x = 0;
				double y = 0;
				GTS(Coordinates.Lat, Coordinates.Lon, ref x, ref y);
				Coordinates.X = (int)x;
				Coordinates.Y = (int)y;
			}
		}
		/// <summary>
		/// The result array has one entry per track point, in list order. An empty list gives an
		/// empty array.
		/// </summary>
		public override Point[] GeoToScreen(List<TrackPoint> Positions) {
			Point[] Points = new Point[Positions.Count];
			int index = 0;
			foreach(TrackPoint Coordinates in Positions) {
				double x = 0;
				double y = 0;
				GTS(Coordinates.Lat, Coordinates.Lon, ref x, ref y);
				Points[index++] = new Point(x, y);
			}
			return Points;
		}
		/// <summary> Преобразует экранную координату в географическую. </summary>
		/// <param name="ScreenCoordinates"> Экранная координата относительно начала Level.  </param>
		/// <returns> Географическая координата. </returns>
		public override GeoPoint ScreenToGeo(Point ScreenCoordinates) {
			double Lat = 0;
			double Lon = 0;
			// The fractional part of the screen position is dropped before the inverse
			// calculation.
			STG((int)ScreenCoordinates.X, (int)ScreenCoordinates.Y, out Lat, out Lon);
			return new GeoPoint(Lat, Lon);
		}
	}
}
