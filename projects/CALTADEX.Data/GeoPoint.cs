using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows;
using CALTADEX.Data;
namespace CALTADEX.Data
{
    /// <summary>
    /// Only Lat and Lon are serialized and stored; X and Y are not.
    /// </summary>
    [DataContract]
    public class GeoPoint
    {
        #region Данные

        /// <summary>
        /// Широта
        /// </summary>
        [DatabaseField]
        [DataMember]
        public double Lat = 0;

        /// <summary>
        /// Долгота
        /// </summary>
        [DatabaseField]
        [DataMember]
        public double Lon = 0;      

        /// <summary>
        /// Координаты курсора (если такой есть для данного объекта)
        /// </summary>
        public double X = 0;
        /// <summary>
        /// Screen coordinates; CopyFrom does not copy X or Y.
        /// </summary>
        public double Y = 0;

        #endregion

        #region Методы

        public Point Location
        {
            get
            {
                // Lat is put into X and Lon into Y of the Point.
                return new Point(Lat, Lon);
            }
        }

        public GeoPoint()
        {
        }

        public GeoPoint(double Lat, double Lon)
        {
            this.Lat = Lat;
            this.Lon = Lon;
        }

        public void CopyFrom(GeoPoint Source)
        {
            Lat = Source.Lat;
            Lon = Source.Lon;
        }

        /// <summary>
        /// Строковый эквивалент координат
        /// </summary>
        public override string ToString()
        {
            // The invariant culture always writes a dot as the decimal separator, whatever the
            // user's locale.
            return "{" + Lat.ToString(CultureInfo.InvariantCulture) + ", " + Lon.ToString(CultureInfo.InvariantCulture) + "}";
        }

        public void Round()
        {
            // Four decimal places is about 11 metres of latitude.
            Lat = Math.Round(Lat, 4);
            Lon = Math.Round(Lon, 4);
        }

        /// <summary>
        /// Возвращает true, если координата пустая (не инициализированная)
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // A point on the equator or on the zero meridian also counts as empty.
                return Lat == 0 || Lon == 0;
            }
        }

        /// <summary>
        /// Возвращает расстояние до точки в метрах
        /// </summary>
        public double DistanceTo(GeoPoint Location)
        {
            return EllipsoidWGS84.GetDistance(this, Location);
        }

        #endregion
    }
}
