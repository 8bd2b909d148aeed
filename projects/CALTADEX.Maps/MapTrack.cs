/*
 * Places a track on the map control: MakeProjectionOnMap projects the track's geographic points to
 * screen points and builds a TrackProjection, whose canvas becomes the element the map shows. The
 * projection draws the track as a thick rounded polyline and can add direction arrows through a
 * ParticlesGrid. For actual or editable tracks it lays a transparent 10-pixel line on top to catch
 * the mouse. Hovering over that line shows a time-and-speed tooltip for actual tracks. For
 * editable tracks it keeps a temporary intermediate point under the cursor, which a left click
 * hands to OnCreateIntermediatePoint.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Maps
{
	/// <summary>
	/// Трек, нанесённый на карту
	/// </summary>
	public class MapTrack
		: IMapObject
	{
		/// <summary>
		/// Source data: its Points give coordinates for projection and zoom framing, and time
		/// stamps for the hover tooltip.
		/// </summary>
		public Track Track;
		/// <summary>
		/// Трек фактический (при наведении мыши показываются время и скорость)
		/// </summary>
		public bool Фактический;
		public bool Выделенный;
		/// <summary>
		/// Показывать ли стрелки, указывающие направление движения
		/// </summary>
		public bool ShowArrows;
		/// <summary>
		/// Трек состоит из редактируемых точек, поэтому нарисованная линия должна быть интерактивной.
		/// Поверх трека рисуется прозрачная линия, которая ловит указатель мыши
		/// </summary>
		public bool Editable;

		/// <summary>
		/// Цвет трека
		/// </summary>
		public Color FillColor;

		/// <summary>
		/// Событие для создания новой промежуточной точки
		/// </summary>
		public System.Action<GeoPoint, int, MapTrackIntermediatePoint> OnCreateIntermediatePoint;

		private bool _AlwaysVisible;
		public bool _Visible;
		private int _ZIndex;

		/// <summary>
		/// Set through SetMap; the AlwaysVisible setter and the projection's editing handlers reach
		/// the map through this field.
		/// </summary>
		protected MapControl Map;

		public MapTrack()
		{
			// Tracks start visible, while every other flag defaults to false.
			_Visible = true;
		}

		// Для карт, которые можно просмотреть при любом масштабе
		public bool AlwaysVisible
		{
			get
			{
				return _AlwaysVisible;
			}
			set
			{
				// Unlike Visible and ZIndex, changing this asks the map to re-place the object,
				// but only once a map is attached.
				_AlwaysVisible = value;

				if (Map != null)
				{
					Map.UpdateObject(this);
				}
			}
		}

		// Признак видимости объекта на карте 
		public bool Visible
		{
			get
			{
				return _Visible;
			}
			set
			{
				_Visible = value;
			}
		}

		// Порядок отображения на карте  
		public int ZIndex
		{
			get
			{
				return _ZIndex;
			}
			set
			{
				_ZIndex = value;
			}
		}

		public void SetMap(MapControl Map)
		{
			this.Map = Map;
		}

		/// <summary>
		/// Screen points must be assigned before Create, which reads them to build the lines.
		/// Element is set afterwards to the panel that Create filled.
		/// </summary>
		public ProjectionOnMap MakeProjectionOnMap(MapProjection MapProjection)
		{
			TrackProjection NewTrackProjection = new TrackProjection(this);
			NewTrackProjection.MapProjection = MapProjection;
			NewTrackProjection.ТочкиНаЭкране = MapProjection.GeoToScreen(Track.Points);
			NewTrackProjection.Create();
			NewTrackProjection.Element = NewTrackProjection.Panel;
			return NewTrackProjection;
		}

		/// <summary>
		/// Widens the supplied frame point by point so it encloses the whole track; an empty track
		/// leaves it unchanged.
		/// </summary>
		public void AdjustOptimalZoomFrame(GeoFrame OptimalZoomFrame)
		{
			foreach (TrackPoint p in Track.Points)
			{
				OptimalZoomFrame.AdjustByCoordinates(p.Lat, p.Lon);
			}
		}

		/// <summary>
		/// Реализация метода, вызываемого при удалении объекта с карты из списка
		/// </summary>
		public void OnRemovingFromMap()
		{
		}

		public void OpenEditForm()
		{
		}

		/// <summary>
		/// Screen form of one track under one projection: a canvas holding the body line, the
		/// mouse-catching line and the tooltip panel, plus arrows in its particle grid.
		/// </summary>
		private class TrackProjection
			: ProjectionOnMap
		{
			public MapProjection MapProjection;
			public MapTrack CurrentTrack;
			public Point[] ТочкиНаЭкране;
			public Canvas Panel;
			private Polyline ЛинияПодсказки, ЛинияКраяТрека, ЛинияТелаТрека;
			private StackPanel ПанельПодсказок;

			/// <summary>
			/// Hover state: the preview point under the cursor and the index of the segment end it
			/// would be inserted before. After a click the point moves to NewIntermediatePoint.
			/// </summary>
			private MapTrackIntermediatePoint TempIntermediatePoint;
			private int TempIntermediatePointPosition;
			private bool IsMouseCapturedForDragNewIntermediatePoint;
			private MapTrackIntermediatePoint NewIntermediatePoint;

			public TrackProjection(MapTrack CurrentTrack)
			{
				this.CurrentTrack = CurrentTrack;
				Panel = new Canvas();
			}

			/// <summary>
			/// Arrows are placed along each segment of at least 15 px. Trace: starting from 41 with
			/// a 100 px segment, the counter becomes 100, arrows go at 0 and 50 px from the segment
			/// start, and the carried value becomes −10 + 100 = 90. The loop stops one segment
			/// short, so the last segment gets no arrows.
			/// </summary>
			private void ОтобразитьСтрелки(Brush Stroke)
			{
				Particles = new ParticlesGrid();
				double ДлинаСтрелки = 40;
				double ДлинаОтсекаемойЛинииМежуСтрелками = 15;
				double ОтступОтЛинииДляКромкиСтрелки = 10;
				double ТекущаяДлинаТекущегоОтрезка = ДлинаСтрелки + 1;
				for (int i = 1; i < ТочкиНаЭкране.Length - 1; i++)
				{
					Point Точка1 = ТочкиНаЭкране[i - 1];
					Point Точка2 = ТочкиНаЭкране[i];
					double dX = Точка2.X - Точка1.X;
					double dY = Точка2.Y - Точка1.Y;
					double ДлинаОтрезка = System.Math.Sqrt(dX * dX + dY * dY);
					if (ТекущаяДлинаТекущегоОтрезка + ДлинаОтрезка >= ДлинаСтрелки)
					{
						if (ДлинаОтрезка >= ДлинаОтсекаемойЛинииМежуСтрелками)
						{
							double Angle = -GeometryUtils.AngleFromXAxis(Точка1, Точка2);
							if (ТекущаяДлинаТекущегоОтрезка >= ДлинаСтрелки)
							{
								ТекущаяДлинаТекущегоОтрезка = ДлинаОтрезка;
							}
							else
							{
								// When less than an arrow length has been carried, e.g. carry 5
								// with a 60 px segment, the counter becomes 20 and one arrow lands
								// 40 px into the segment.
								ТекущаяДлинаТекущегоОтрезка = ДлинаОтрезка - ДлинаСтрелки;
							}
							while (ТекущаяДлинаТекущегоОтрезка > ОтступОтЛинииДляКромкиСтрелки)
							{
								double ТекущаяДлина = ДлинаОтрезка - ТекущаяДлинаТекущегоОтрезка;
								double Koef = ТекущаяДлина / ДлинаОтрезка;
								Particles.ДобавитьЧастицу(new Стрелка
								{
									Angle = Angle,
									ScreenPoint = new System.Windows.Point(Точка1.X + dX * Koef, Точка1.Y + dY * Koef),
									Stroke = Stroke
								});
								ТекущаяДлинаТекущегоОтрезка -= ОтступОтЛинииДляКромкиСтрелки + ДлинаСтрелки;
							}
							ТекущаяДлинаТекущегоОтрезка = ДлинаОтрезка - ОтступОтЛинииДляКромкиСтрелки - ДлинаОтрезка;
						}
					}
					ТекущаяДлинаТекущегоОтрезка += ДлинаОтрезка;
				}
			}

			/// <summary>
			/// With no projected points the canvas stays empty and no mouse handlers are attached.
			/// </summary>
			public void Create()
			{
				if (ТочкиНаЭкране.Length == 0) return;

				ЛинияТелаТрека = new Polyline();
				ЛинияТелаТрека.Points = Graphics.NewPointCollection(ТочкиНаЭкране);
				// An empty fill colour falls back to the application's MapTrackBackgroundBrush;
				// the arrows reuse whichever stroke is chosen.
				if (ColorHelper.IsEmpty(CurrentTrack.FillColor))
				{
					ЛинияТелаТрека.Stroke = Application.Current.Resources["MapTrackBackgroundBrush"] as Brush;
				}
				else 
				{
					ЛинияТелаТрека.Stroke = new SolidColorBrush(CurrentTrack.FillColor);
				}
				ЛинияТелаТрека.StrokeThickness = Desktop.TrackThickness;
				ЛинияТелаТрека.StrokeStartLineCap = PenLineCap.Round;
				ЛинияТелаТрека.StrokeEndLineCap = PenLineCap.Round;
				ЛинияТелаТрека.StrokeLineJoin = PenLineJoin.Round;
				Panel.Children.Add(ЛинияТелаТрека);

				if (CurrentTrack.ShowArrows)
				{
					ОтобразитьСтрелки(ЛинияТелаТрека.Stroke);
				}

				// A transparent brush, unlike a null one, is hit-testable in WPF, so this wider
				// invisible line catches the pointer near the track.
				if (CurrentTrack.Фактический || CurrentTrack.Editable)
				{
					ЛинияПодсказки = new Polyline();
					ЛинияПодсказки.Points = Graphics.NewPointCollection(ТочкиНаЭкране);
					ЛинияПодсказки.Stroke = Graphics.TransparentBrush;
					ЛинияПодсказки.StrokeThickness = 10;
					ЛинияПодсказки.StrokeStartLineCap = PenLineCap.Round;
					ЛинияПодсказки.StrokeEndLineCap = PenLineCap.Round;
					ЛинияПодсказки.StrokeLineJoin = PenLineJoin.Round;
					ЛинияПодсказки.IsHitTestVisible = true;
					ЛинияПодсказки.MouseMove += ЛинияТрека_MouseMove;
					ЛинияПодсказки.MouseLeave += ЛинияТрека_MouseLeave;
					ЛинияПодсказки.MouseLeftButtonDown += ЛинияПодсказки_MouseLeftButtonDown;
					ЛинияПодсказки.MouseLeftButtonUp += ЛинияПодсказки_MouseLeftButtonUp;
					Panel.Children.Add(ЛинияПодсказки);
				}

				// The tooltip panel is added last so it draws above both lines.
				ПанельПодсказок = new StackPanel { Orientation = Orientation.Horizontal };
				Panel.Children.Add(ПанельПодсказок);
			}

			/// <summary>
			/// i is the index of the segment's end point and must be at least 1.
			/// </summary>
			private Canvas СоздатьВсплывающуюПодсказку(int i, double X, double Y)
			{
				// http://msdn.microsoft.com/en-us/library/cc838158(v=vs.95).aspx

				Canvas Panel = new Canvas();

				Rectangle Прямоугольник = new Rectangle();
				Прямоугольник.Width = 150;
				Прямоугольник.Height = 32;
				Прямоугольник.RadiusX = 4;
				Прямоугольник.RadiusY = 4;
				Panel.Width = Прямоугольник.Width;
				Panel.Height = Прямоугольник.Height;
				Panel.Margin = new Thickness(0, 3, 0, 0);
				Прямоугольник.Fill = Application.Current.Resources["MapTrackBackgroundBrush"] as Brush;
				Panel.Children.Add(Прямоугольник);

				DirectionPointer Указатель = new DirectionPointer();
				Указатель.Fill = Application.Current.Resources["MapTrackBackgroundBrush"] as Brush;
				Указатель.ОриентироватьПоТочкам(ТочкиНаЭкране[i - 1], ТочкиНаЭкране[i]);
				Panel.Children.Add(Указатель);
				Canvas.SetLeft(Указатель, 4);
				Canvas.SetTop(Указатель, 4);

				// Range is how far the cursor lies between the two points. For example, 30 px from
				// the start and 10 px from the end gives 0.75, so the stamps 10:00 and 10:20
				// interpolate to 10:15.
				double Distance1 = System.Math.Sqrt((ТочкиНаЭкране[i - 1].X - X) * (ТочкиНаЭкране[i - 1].X - X) + (ТочкиНаЭкране[i - 1].Y - Y) * (ТочкиНаЭкране[i - 1].Y - Y));
				double Distance2 = System.Math.Sqrt((ТочкиНаЭкране[i].X - X) * (ТочкиНаЭкране[i].X - X) + (ТочкиНаЭкране[i].Y - Y) * (ТочкиНаЭкране[i].Y - Y));
				double Range = 0;
				// Avoids dividing by zero when the cursor sits on both points of a zero-length
				// segment.
				if (Distance1 + Distance2 > 0)
				{
					Range = Distance1 / (Distance1 + Distance2);
				}

				List<TrackPoint> Points = CurrentTrack.Track.Points;
				System.DateTime TimePoint = Points[i - 1].Time + System.TimeSpan.FromMilliseconds((Points[i].Time - Points[i - 1].Time).TotalMilliseconds * Range);
				TextBlock Время = new TextBlock { Text = TimePoint.ToString("dd MMM yyyy HH:mm") };
				Panel.Children.Add(Время);
				Canvas.SetLeft(Время, 32);
				Canvas.SetTop(Время, 2);

				double dist = EllipsoidWGS84.GetDistance(Points[i - 1].Lat, Points[i - 1].Lon, Points[i].Lat, Points[i].Lon) / 1000;
				// Geodesic distance in km divided by elapsed hours; 5 km over 20 minutes prints
				// "15.0 км/ч".
				double Speed = dist / (Points[i].Time - Points[i - 1].Time).TotalHours;

				TextBlock Скорость = new TextBlock { Text = Speed.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + " км/ч" };
				Panel.Children.Add(Скорость);
				Canvas.SetLeft(Скорость, 32);
				Canvas.SetTop(Скорость, 18);

				return Panel;
			}

			/// <summary>
			/// Also removes the preview point so it does not linger on the map once the pointer
			/// leaves the line.
			/// </summary>
			private void ЛинияТрека_MouseLeave(object Source, MouseEventArgs MouseParameters)
			{
				ПанельПодсказок.Children.Clear();

				if (TempIntermediatePoint != null)
				{
					CurrentTrack.Map.DeleteObject(TempIntermediatePoint);
					TempIntermediatePoint = null;
				}
			}

			/// <summary>
			/// Ends a drag only if the capture flag is set, then releases capture and reports the
			/// final point to its OnStopDragging handler.
			/// </summary>
			void ЛинияПодсказки_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
			{
				if (IsMouseCapturedForDragNewIntermediatePoint)
				{
					ЛинияПодсказки.ReleaseMouseCapture();
					IsMouseCapturedForDragNewIntermediatePoint = false;
					if (NewIntermediatePoint.OnStopDragging != null)
					{
						NewIntermediatePoint.OnStopDragging(NewIntermediatePoint);
					}
				}
			}

			/// <summary>
			/// The preview becomes a real point only if a handler is subscribed. The point then
			/// turns hit-testable and receives the originating press through AutoMouseDown.
			/// Clearing TempIntermediatePoint keeps MouseLeave from deleting it, and the next hover
			/// creates a fresh preview.
			/// </summary>
			void ЛинияПодсказки_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
			{
				if (TempIntermediatePoint != null)
				{
					if (CurrentTrack.OnCreateIntermediatePoint != null)
					{
						CurrentTrack.OnCreateIntermediatePoint(TempIntermediatePoint.Coordinates, TempIntermediatePointPosition, TempIntermediatePoint);
						TempIntermediatePoint.IsHitTestVisible = true;
						TempIntermediatePoint.AutoMouseDown = e;
						CurrentTrack.Map.UpdateObject(TempIntermediatePoint);
						NewIntermediatePoint = TempIntermediatePoint;
						TempIntermediatePoint = null;
						// Marking the press handled stops it routing further to ordinary handlers
						// beneath.
						e.Handled = true;
					}
				}
			}

			private void ЛинияТрека_MouseMove(object Source, MouseEventArgs MouseParameters)
			{
				// Measured against the body line, whose points match ТочкиНаЭкране in the same
				// canvas.
				Point MousePosition = MouseParameters.GetPosition(ЛинияТелаТрека);

				ПанельПодсказок.Children.Clear();

				double X0 = MousePosition.X, Y0 = MousePosition.Y;
				// The tooltips sit 15 px right of and 10 px below the cursor.
				Canvas.SetLeft(ПанельПодсказок, X0 + 15);
				Canvas.SetTop(ПанельПодсказок, Y0 + 10);

				// http://stackoverflow.com/questions/849211/shortest-distance-between-a-point-and-a-line-segment
				double Длина = 0;
				double ДлинаПоследнейВыводимойПодсказки = 0;
				int IndexПоследнейВыводимойПодсказки = -1;
				for (int i = 1; i < ТочкиНаЭкране.Length; i++)
				{
					Point p1 = ТочкиНаЭкране[i - 1], p2 = ТочкиНаЭкране[i];
					// Running Manhattan length of the path, used only to space out repeated
					// tooltips.
					Длина += System.Math.Abs(p2.X - p1.X) + System.Math.Abs(p2.Y - p1.Y);
					double Distance = 0;
					double Min = 8;
					// Cheap bounding-box rejection with an 8 px margin before the exact distance
					// test.
					if (p1.X < p2.X)
					{
						if (MousePosition.X < p1.X && p1.X - MousePosition.X > Min) { continue; }
						if (MousePosition.X > p2.X && MousePosition.X - p2.X > Min) { continue; }
					}
					else
					{
						if (MousePosition.X < p2.X && p2.X - MousePosition.X > Min) { continue; }
						if (MousePosition.X > p1.X && MousePosition.X - p1.X > Min) { continue; }
					}
					if (p1.Y < p2.Y)
					{
						if (MousePosition.Y < p1.Y && p1.Y - MousePosition.Y > Min) { continue; }
						if (MousePosition.Y > p2.Y && MousePosition.Y - p2.Y > Min) { continue; }
					}
					else
					{
						if (MousePosition.Y < p2.Y && p2.Y - MousePosition.Y > Min) { continue; }
						if (MousePosition.Y > p1.Y && MousePosition.Y - p1.Y > Min) { continue; }
					}
					// Perpendicular distance from the cursor to the line through p1 and p2. For
					// p1=(0,0), p2=(100,0) and cursor (50,5) this gives |100·5|/100 = 5, which is
					// within the 8 px limit.
					Distance = System.Math.Abs(((p1.Y - p2.Y) * X0 + (p2.X - p1.X) * Y0 + (p1.X * p2.Y - p2.X * p1.Y)) / System.Math.Sqrt((p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y)));
					if (Distance <= Min)
					{
						// A further hit is accepted only after more than 32 px of path from the
						// last accepted one. The segment right after it is also skipped.
						if (ДлинаПоследнейВыводимойПодсказки == 0 || Длина - ДлинаПоследнейВыводимойПодсказки > Min * 4)
						{
							if (IndexПоследнейВыводимойПодсказки != i - 1)
							{
								ДлинаПоследнейВыводимойПодсказки = Длина;
								IndexПоследнейВыводимойПодсказки = i;
								if (CurrentTrack.Фактический)
								{
									ПанельПодсказок.Children.Add(СоздатьВсплывающуюПодсказку(i, X0, Y0));
								}

								if (CurrentTrack.Editable)
								{
									TempIntermediatePointPosition = i;
									GeoPoint geoPoint = MapProjection.ScreenToGeo(MousePosition);
									// Created once with hit testing off, so it never takes the
									// mouse from the line; later hits only move it, and the last
									// accepted segment wins.
									if (TempIntermediatePoint == null)
									{
										TempIntermediatePoint = new MapTrackIntermediatePoint();
										TempIntermediatePoint.Coordinates.CopyFrom(geoPoint);
										TempIntermediatePoint.IsHitTestVisible = false;
										TempIntermediatePoint.ZIndex = 1;
										CurrentTrack.Map.AddObject(TempIntermediatePoint);
									}
									TempIntermediatePoint.Coordinates.CopyFrom(geoPoint);
									CurrentTrack.Map.UpdateObject(TempIntermediatePoint);
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// Arrow particle positioned at a point on a segment.
			/// </summary>
			private class Стрелка : Particle
			{
				public Point ScreenPoint;
				public double Angle;
				public Brush Stroke;

				public FrameworkElement GetPresentation()
				{
					var P = Outlines.ThinArrow();
					P.Stroke = Stroke;
					var Transform = new TransformGroup();
					// The group translates before rotating, so the 3× track-thickness offset turns
					// with the arrow's direction.
					Transform.Children.Add(new TranslateTransform { X = 0, Y = Desktop.TrackThickness * 3 });
					Transform.Children.Add(new RotateTransform { Angle = Angle });
					P.RenderTransform = Transform;
					return P;
				}

				public Point Position
				{
					get 
					{
						return ScreenPoint;
					}
				}
			}
		}
	}
}
