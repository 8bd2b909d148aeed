/*
 * Computes the overlap of two time intervals through out parameters, giving both bounds as
 * DateTime.MinValue when the intervals do not meet.
 */
using System;
namespace CALTADEX.Data
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// Получить интерсекцию интервалов временных дат
        /// </summary>
        public static void GetIntersection(DateTime Start1, DateTime End1, DateTime Start2, DateTime End2, out DateTime ResStart, out DateTime ResEnd)
        {
            // The later start becomes the result start and the earlier end becomes the result end.
            // Example: 10:00–12:00 and 11:00–13:00 give 11:00–12:00.
            if (Start1 < Start2)
            {
                //Start1 выходит на Start2
                if (Start2 <= End1)
                {
                    ResStart = Start2;
                    if (End1 < End2) ResEnd = End1;
                    else ResEnd = End2;
                }
                else
                {
                    // Intervals that only touch, with Start2 equal to End1, still count as meeting
                    // and give a zero-length result; only a real gap reaches this branch.
                    ResStart = DateTime.MinValue;
                    ResEnd = DateTime.MinValue;
                }
            }
            else
            {
                //Start2 выходит на Start1
                if (Start1 <= End2)
                {
                    ResStart = Start1;
                    if (End1 < End2) ResEnd = End1;
                    else ResEnd = End2;
                }
                else
                {
                    ResStart = DateTime.MinValue;
                    ResEnd = DateTime.MinValue;
                }
            }
        }
    }
}
