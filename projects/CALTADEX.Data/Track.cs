/*
 * A recorded route made of timed points plus separate intermediate points, with duration and
 * length derived from the points. Calculate sets Duration from the first to the last point's time
 * and sums WGS84 distances between neighbouring points, so it has to run again after Points
 * change. CopyFrom deep-copies both point lists and copies the stored totals. Clear empties Points
 * and resets the totals but leaves IntermediatePoints as they are.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CALTADEX.Data
{
    [Serializable]
    [DataContract]
    public class Track
    {
        [DataMember]
        public List<TrackPoint> Points = new List<TrackPoint>();

        /// <summary>
        /// Промежуточные точки
        /// </summary>
        [DataMember]
        public List<TrackIntermediatePoint> IntermediatePoints = new List<TrackIntermediatePoint>();

        /// <summary>
        /// Продолжительность
        /// </summary>
        [DataMember]
        public TimeSpan Duration;

        /// <summary>
        /// Расстояние в метрах
        /// </summary>
        [DataMember]
        public double Distance;

        /// <summary>
        /// Дополниельные данные
        /// </summary>
        public object RawData;

        public void CopyFrom(Track Source)
        {
            Points = new List<TrackPoint>(Source.Points.Count);
            foreach (TrackPoint t_Source_Pt in Source.Points)
            {
                TrackPoint t_Pt = new TrackPoint();
                // GeoPoint.CopyFrom copies only Lat and Lon, so Time is copied on the next line.
                t_Pt.CopyFrom(t_Source_Pt);
                t_Pt.Time = t_Source_Pt.Time;
                Points.Add(t_Pt);
            }

            // A null list in the source, for example after deserialization without that member,
            // becomes an empty list here.
            if (Source.IntermediatePoints == null)
            {
                IntermediatePoints = new List<TrackIntermediatePoint>();
            }
            else
            {
                IntermediatePoints = new List<TrackIntermediatePoint>(Source.IntermediatePoints.Count);
                foreach (TrackIntermediatePoint t_Source_Pt in Source.IntermediatePoints)
                {
                    TrackIntermediatePoint t_Pt = new TrackIntermediatePoint();
                    t_Pt.CopyFrom(t_Source_Pt);
                    IntermediatePoints.Add(t_Pt);
                }
            }

            // Duration and Distance are copied as stored, not recalculated. IsEmpty and RawData
            // are not copied.
            Duration = Source.Duration;
            Distance = Source.Distance;        
        }

        /// <summary>
        /// Очистить трек
        /// </summary>
        public void Clear()
        {
            Points.Clear();
            Duration = TimeSpan.Zero;
            Distance = 0;
            // IsEmpty is a stored flag, not derived from Points. It changes only when it is
            // assigned, as here.
            IsEmpty = true;
        }

        /// <summary>
        /// Трек пустой?
        /// </summary>
        bool _IsEmpty;
        public bool IsEmpty
        {
            get
            {
                return _IsEmpty;
            }
            set
            {
                _IsEmpty = value;
            }
        }

        /// <summary>
        /// Выполнить необходимые рассчёты, заполнить показатели
        /// </summary>
        public void Calculate()
        {
            try
            {
                // No points gives a zero duration. A single point also gives zero, because its
                // first and last times are the same.
                if (Points.Count < 1)
                {
                    Duration = TimeSpan.Zero;
                }
                else
                {
                    // Only the first and last points are read. For example, 10:00 and 10:45 give
                    // 45 minutes, whatever the times in between.
                    Duration = Points[Points.Count - 1].Time - Points[0].Time;
                }
            }
            catch (Exception) { }
            Distance = 0;
            // Adds up each leg between neighbouring points. With fewer than two points the loop
            // does not run and Distance stays 0.
            for (int i = 0; i < Points.Count - 1; i++)
            {
                Distance += EllipsoidWGS84.GetDistance(Points[i], Points[i + 1]);
            }
        }
    }

    [Serializable]
    [DataContract]
    public class TrackPoint : GeoPoint
    {       
        [DataMember]
        public DateTime Time;
    }

    /// <summary>
    /// Промежуточная точка трека
    /// </summary>
    [Serializable]
    [DataContract]
    public class TrackIntermediatePoint : GeoPoint
    {
        [DataMember]
        public int Position;

        /// <summary>
        /// An overload of GeoPoint.CopyFrom, chosen when the argument's static type is
        /// TrackIntermediatePoint. It adds Position to the copied coordinates.
        /// </summary>
        public void CopyFrom(TrackIntermediatePoint Source)
        {
            base.CopyFrom(Source);
            Position = Source.Position;            
        }
    }
}
