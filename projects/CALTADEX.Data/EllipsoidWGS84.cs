using System;
using System.Collections.Generic;
namespace CALTADEX.Data
{
    /// <summary>
    /// Рассчет расстояния на эллипсоиде WGS84 в метрах
    /// </summary>
    public static class EllipsoidWGS84
    {
        /// <summary>
        /// Возвращает расстояние между двумя точками на эллипсоиде модели WGS84 в метрах
        /// </summary>
        public static double GetDistance(double Широта1, double Долгота1, double Широта2, double Долгота2)
        {
            // Below about half a millionth of a degree in both coordinates the points count as
            // one, which also keeps Acos and the divisions below away from a zero arc.
            double t_Точность = 0.000005;

            //Если совпадают точки, то расстояние 0
            if (Math.Abs(Широта1 - Широта2) < t_Точность && Math.Abs(Долгота1 - Долгота2) < t_Точность)
                return 0;

            // Multiplying by this constant turns degrees into radians: 180 degrees gives pi.
            double t_РадианВГрадус = 0.017453292519943295; //Переводной коэффициент градусов в радианы

            Широта1 *= t_РадианВГрадус;
            Долгота1 *= t_РадианВГрадус;
            Широта2 *= t_РадианВГрадус;
            Долгота2 *= t_РадианВГрадус;

            double t_СИН_Широта1 = Math.Sin(Широта1);
            double t_СИН_Широта2 = Math.Sin(Широта2);                  

            //Длина дуги эллипсоида между заданными точками
            double t_Длина = Math.Acos(t_СИН_Широта1 * t_СИН_Широта2 + Math.Cos(Широта1) * Math.Cos(Широта2) * Math.Cos(Долгота2 - Долгота1));

            double t_СИН_Длина = Math.Sin(t_Длина);
            double t_СИН_Длина2 = Math.Cos(t_Длина);

            // The divisor 1 + cos is zero for points at opposite ends of a diameter, so x becomes
            // infinite there.
            double x = (t_Длина - 3 * t_СИН_Длина) / (1 + t_СИН_Длина2);
            // The divisor 1 - cos is zero for a zero arc; the early return above keeps nearly
            // equal points out of this line.
            double y = (t_Длина + 3 * t_СИН_Длина) / (1 - t_СИН_Длина2);

            // Cумма широт, квадрат
            double t_Сумма_Широты_Квадрат = t_СИН_Широта1 + t_СИН_Широта2;
            t_Сумма_Широты_Квадрат *= t_Сумма_Широты_Квадрат;

            // Разница широт, квадрат
            double t_Разница_Широты_Квадрат = t_СИН_Широта1 - t_СИН_Широта2;
            t_Разница_Широты_Квадрат *= t_Разница_Широты_Квадрат;

            // Alpha is the flattening of the ellipsoid; this term corrects the spherical arc for
            // it.
            double dist = -0.25 * Alpha * (x * t_Сумма_Широты_Квадрат + y * t_Разница_Широты_Квадрат);
            // The arc is in radians, so multiplying by the equatorial radius a gives metres.
            return a * (t_Длина + dist);
        }

        /// <summary>
        /// Only Lat and Lon are used; the screen X and Y of the points are ignored.
        /// </summary>
        public static double GetDistance(GeoPoint Откуда, GeoPoint Куда)
        {
            return EllipsoidWGS84.GetDistance(Откуда.Lat, Откуда.Lon, Куда.Lat, Куда.Lon);
        }

        /// <summary>
        /// Возвращает хэш для округлённых координат
        /// </summary>
        public static Int64 ПолучитьХэшКоординат(double Широта, double Долгота)
        {            
            // Cells are a hundredth of a degree. Lat 55.75, Lon 37.61 gives 23575 * 100000 + 21761
            // = 2357521761. The +180 shift keeps both parts non-negative, and the longitude part
            // stays below 100000.
            return 100000 * (Int64)(Math.Floor((Широта + 180) * 100)) + (Int64)(Math.Floor((Долгота + 180) * 100));
        }

        public static double Alpha = 0.003352810664781205;
        public static double a = 6378137.000;

        /// <summary>
        /// Возвращает список хэшей для заданных координат, включая смежные хэши
        /// </summary>
        public static List<Int64> ПолучитьСмежныеХэши(GeoPoint Точка)
        {
            // The same shift and scale as ПолучитьХэшКоординат, so the first hash matches that
            // method.
            double t_Широта = Точка.Lat + 180;
            double t_Долгота = Точка.Lon + 180;
            List<Int64> Результат = new List<Int64>();
            List<Int64> t_Широты = new List<Int64>();

            // определить надо ли добавлять смежную широту
            Int64 t_Широта_Основная = (Int64)(Math.Floor(t_Широта * 100));
            Int64 t_Долгота_Основная = (Int64)(Math.Floor(t_Долгота * 100));

            Результат.Add(100000 * t_Широта_Основная + t_Долгота_Основная);

            t_Широты.Add(t_Широта_Основная);

            // The position inside the cell from 0 to 1; within 0.3 of an edge the neighbouring
            // cell is added as well, so a nearby point in that cell is still found.
            double t_Дробная = t_Широта * 100 - t_Широта_Основная;
            if (t_Дробная < 0.3)
            {
                t_Широты.Add(t_Широта_Основная - 1);
                Результат.Add(100000 * (t_Широта_Основная - 1) + t_Долгота_Основная);
            }
            else if (t_Дробная > 0.7)
            {
                t_Широты.Add(t_Широта_Основная + 1);
                Результат.Add(100000 * (t_Широта_Основная + 1) + t_Долгота_Основная);
            }

            // определить надо ли добавлять смежную долготу
            t_Дробная = t_Долгота * 100 - t_Долгота_Основная;
            if (t_Дробная < 0.3)
            {
                // The longitude neighbour is added for each latitude already chosen, which gives
                // the diagonal cell too: at most four hashes in all.
                foreach (Int64 t_Широта_Смежная in t_Широты)
                {
                    Результат.Add(100000 * t_Широта_Смежная + t_Долгота_Основная - 1);
                }
            }
            else if (t_Дробная > 0.7)
            {
                foreach (Int64 t_Широта_Смежная in t_Широты)
                {
                    Результат.Add(100000 * t_Широта_Смежная + t_Долгота_Основная + 1);
                }
            }

            return Результат;
        }
    }
}
