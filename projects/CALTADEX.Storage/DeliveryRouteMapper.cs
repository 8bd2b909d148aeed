/*
 * Draws a planned delivery route on a MapControl and keeps it in step with a DeliveryRouteEditor:
 * each stop becomes a marker, and each stop's departure track becomes an editable track with
 * draggable intermediate points. Assigning an editor or a non-null map redraws, and so does a
 * PlannedRoute property change on the editor. Every redraw first deletes the objects recorded in
 * three lists, then rebuilds them. Dropping a dragged point writes its coordinates into the track
 * data and asks the router cache to recompute the track. Then, on the dispatcher, the map object
 * is updated, the editor recalculates, and it saves if AutoSave is on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using CALTADEX.Maps;

namespace CALTADEX.Storage
{
	public class DeliveryRouteMapper
	{
		/// <summary>
		/// Holds the handler attached to the current editor, so it can be detached when another
		/// editor is assigned.
		/// </summary>
		PropertyChangedEventHandler EditorPropertyChanged;
		DeliveryRouteEditor _Editor;
		public DeliveryRouteEditor Editor
		{
			get { return _Editor; }
			set
			{
				if (_Editor != null)
				{
					_Editor.PropertyChanged -= EditorPropertyChanged;
				}
				_Editor = value;
				EditorPropertyChanged = Editor_PropertyChanged;
				Editor.PropertyChanged += EditorPropertyChanged;
				Show();
			}
		}

		void Editor_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "PlannedRoute")
			{
				Show();
			}
		}

		MapControl _Map;
		public MapControl Map
		{
			get { return _Map; }
			set
			{
				// Objects must be removed while the old map is still set, since the lists refer to
				// objects added to it.
				if (_Map != null)
					Hide();
				_Map = value;
				if (value != null)
				{
					Show();
					SetOptimalZoom();
				}
			}
		}
		/// <summary>
		/// These lists record exactly what Show added, so the next Show or Hide can delete those
		/// objects and nothing else.
		/// </summary>
		List<MapTrack> TracksOnMap = new List<MapTrack>();
		List<MapTrackIntermediatePoint> IntermediatePointsOnMap = new List<MapTrackIntermediatePoint>();
		List<PlannedRoutePointMarker> RoutePointMarkersOnMap = new List<PlannedRoutePointMarker>();
		void Show()
		{
			if (Map == null) return;
			if (Editor == null) return;
				// Clearing first keeps repeated redraws from stacking duplicate objects on the
				// map.
				foreach (MapTrack Track in TracksOnMap)
				{
					Map.DeleteObject(Track);
				}
				TracksOnMap.Clear();
				foreach (MapTrackIntermediatePoint Point in IntermediatePointsOnMap)
				{
					Map.DeleteObject(Point);
				}
				IntermediatePointsOnMap.Clear();
				foreach (var Point in RoutePointMarkersOnMap)
				{
					Map.DeleteObject(Point);
				}
				RoutePointMarkersOnMap.Clear();
			List<IGroupingMapObject> Points = new List<IGroupingMapObject>(Editor.PlannedRoute.Count);
			var CurrentColor = Editor.DR.Ref.CurrentColor;
			// An empty route colour falls back to blue.
			if (GUI.ColorHelper.IsEmpty(CurrentColor))
				CurrentColor = System.Windows.Media.Colors.Blue;
			var Presenter = new PlannedRoutePointPresenter();
			Presenter.MarkerColor = CurrentColor;
			foreach (var Stop in Editor.PlannedRoute)
			{
				if (Stop.DepartureTrack != null)
				{
					var Track = new MapTrack
						{
							Track = Stop.DepartureTrack,
							ShowArrows = true,
							Editable = true,
							FillColor = CurrentColor
						};
					TracksOnMap.Add(Track);
					Map.AddObject(Track);
					var DepTrack = Stop.DepartureTrack;
					// When the map creates a point on this track, it is inserted before the first
					// existing point (from index 1) whose Position exceeds the new one, or at the
					// end. For positions [0,5,12] and new Position 8, the scan stops at i=2, so it
					// lands between 5 and 12.
					Track.OnCreateIntermediatePoint =
						delegate(CALTADEX.Data.GeoPoint Location, int Position, MapTrackIntermediatePoint MapPoint)
						{
							int i = 1;
							for (; i < DepTrack.IntermediatePoints.Count; i++)
							{
								if (DepTrack.IntermediatePoints[i].Position > Position)
								{
									break;
								}
							}
							CALTADEX.Data.TrackIntermediatePoint NewPoint = new CALTADEX.Data.TrackIntermediatePoint();
							NewPoint.CopyFrom(Location);
							NewPoint.Position = Position;
							DepTrack.IntermediatePoints.Insert(i, NewPoint);
							MapPoint.TrackPoint = NewPoint;
							MapPoint.OnStopDragging = delegate(MapTrackIntermediatePoint CurrentPoint)
							{
								CurrentPoint.TrackPoint.CopyFrom(CurrentPoint.Coordinates);
								ChangeTrack(CurrentPoint.TrackPoint, true);
							};
							IntermediatePointsOnMap.Add(MapPoint);
						};
					// The first and last intermediate points get no draggable handle.
					for (int i = 1; i < Stop.DepartureTrack.IntermediatePoints.Count - 1; i++)
					{
						MapTrackIntermediatePoint Point = new MapTrackIntermediatePoint();
						Point.TrackPoint = Stop.DepartureTrack.IntermediatePoints[i];
						Point.Coordinates.CopyFrom(Stop.DepartureTrack.IntermediatePoints[i]);
						Point.ZIndex = 1;
						Point.OnStopDragging = delegate(MapTrackIntermediatePoint CurrentPoint)
						{
							CurrentPoint.TrackPoint.CopyFrom(CurrentPoint.Coordinates);
							ChangeTrack(CurrentPoint.TrackPoint, true);
						};
						Map.AddObject(Point);
						IntermediatePointsOnMap.Add(Point);
					}
				}
				var PRMarker = new PlannedRoutePointMarker();
				PRMarker.DataContext = Stop;
				PRMarker.Coordinates = Stop.Location;
				PRMarker.Color = CurrentColor;
				PRMarker.Text = Stop.MiniLabel;
				// ZIndex 10 against the handles' 1 keeps stop markers drawn above track handles.
				PRMarker.ZIndex = 10;
				Map.AddObject(PRMarker);
				RoutePointMarkersOnMap.Add(PRMarker);
			}
        }

		Point? LastPos = null;
		void ChangeTrack(CALTADEX.Data.TrackIntermediatePoint Point, bool Save)
		{
			// Resets the throttle so the next TryChangeTrack starts measuring afresh.
			LastPos = null;
			CALTADEX.Data.Track CurrentTrack = null;
            // Finds the owning track by list membership; a point on no departure track ends the
            // call.
            foreach (var Stop in Editor.PlannedRoute)
			{
				if (Stop.DepartureTrack != null)
				{
					if (Stop.DepartureTrack.IntermediatePoints.Contains(Point))
					{
						CurrentTrack = Stop.DepartureTrack;
						break;
					}
				}
			}
			if (CurrentTrack == null)
				return;
			// On a routing error, nothing is redrawn or saved.
			CALTADEX.Router.RouterCache.Current.GetTrack(CurrentTrack, delegate(Exception Exception)
			{
				if (Exception != null)
					return;
				// Marshals the map and editor updates onto the UI dispatcher.
				Deployment.Current.Dispatcher.BeginInvoke(delegate
				{
					MapTrack PointTrack = null;
					foreach (var TrackOnMap in TracksOnMap)
					{
						if (TrackOnMap.Track == CurrentTrack)
						{
							PointTrack = TrackOnMap;
							break;
						}
					}
					if (PointTrack == null)
						return;
					Map.UpdateObject(PointTrack);
					Editor.Calculate();
					if (Editor.AutoSave)
					{
						Editor.Save();
					}
				});
			});
		}
		/// <summary>
		/// First call only records the position; later calls recompute once the pointer is at least
		/// 30 units (straight-line) from the last recompute. From (0,0), (18,24) gives r=30 and
		/// recomputes; (10,10) gives about 14.1 and is skipped.
		/// </summary>
		void TryChangeTrack(CALTADEX.Data.TrackIntermediatePoint Point, Point Pos)
		{
			if (LastPos == null)
			{
				LastPos = Pos;
				return;
			}
			double r = Math.Sqrt((Pos.X - LastPos.Value.X) * (Pos.X - LastPos.Value.X) + (Pos.Y - LastPos.Value.Y) * (Pos.Y - LastPos.Value.Y));
			if (r < 30)
				return;
			ChangeTrack(Point, false);
			LastPos = Pos;
		}
		void SetOptimalZoom()
		{
			// The frame grows to enclose every stop location.
			GeoFrame Frame = new GeoFrame();
			foreach (CALTADEX.Data.PlannedRoutePoint Loc in Editor.PlannedRoute)
			{
				Frame.AdjustByCoordinates(Loc.Location);
			}
			Map.SetOptimalZoomByFrame(Frame);
		}

		/// <summary>
		/// Same removal as the start of Show, without drawing anything back.
		/// </summary>
		void Hide()
		{
			if (Map == null) return;
			if (Editor == null) return;
			foreach (MapTrack Track in TracksOnMap)
			{
				Map.DeleteObject(Track);
			}
			TracksOnMap.Clear();
			foreach (MapTrackIntermediatePoint Point in IntermediatePointsOnMap)
			{
				Map.DeleteObject(Point);
			}
			IntermediatePointsOnMap.Clear();
			foreach (PlannedRoutePointMarker Point in RoutePointMarkersOnMap)
			{
				Map.DeleteObject(Point);
			}
			RoutePointMarkersOnMap.Clear();
		}
	}
}
