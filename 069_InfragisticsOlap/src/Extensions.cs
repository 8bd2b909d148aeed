/*
 * Adapts LINQ for callers that know element types only as runtime Type values. It caches the open
 * generic Queryable.GroupBy and Enumerable.ToList methods, closes them with MakeGenericMethod and
 * invokes them by reflection, returning non-generic IEnumerable or IList results. It also flattens
 * a two-dimensional array into a list of row arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Infragistics.Olap
{
    internal static class Extensions
    {
        /// <summary>
        /// Holds the first generic Queryable method named GroupBy that reflection returns; GroupBy
        /// below invokes it with exactly two arguments, a queryable source and a lambda.
        /// </summary>
        static MethodInfo groupByMethodInfo = typeof(Queryable)
            .GetMethods()
            .Where(m => m.Name == "GroupBy" && m.IsGenericMethod)
            .First();

        /// <summary>
        /// Copies row by row, so a 2 by 3 array becomes a list of two arrays of three elements,
        /// each holding one row in column order.
        /// </summary>
        internal static List<T[]> ToList<T>(this T[,] arrray)
        {
            List<T[]> result = new List<T[]>();

            for (int i = 0; i < arrray.GetLength(0); i++)
            {
                T[] arr = new T[arrray.GetLength(1)];

                for (int j = 0; j < arrray.GetLength(1); j++)
                {
                    arr[j] = arrray[i, j];
                }

                result.Add(arr);
            }

            return result;
        }

        [Browsable(false)]
        internal static IEnumerable GroupBy(this IEnumerable items, LambdaExpression groupByExpression, Type sourceType, Type keyType)
        {
            // The lambda's parameter and return types must match sourceType and keyType for the
            // closed method to accept it.
            MethodInfo queryableGroupByMethodInfo = groupByMethodInfo.MakeGenericMethod(sourceType, keyType);

            IEnumerable groupedResults = (IEnumerable)queryableGroupByMethodInfo.Invoke(null, new object[] {
                items.AsQueryable(),
                groupByExpression
            });

            return groupedResults;
        }

        static MethodInfo toListMethodInfo = typeof(Enumerable)
            .GetMethods()
            .Where(m => m.Name == "ToList" && m.IsGenericMethod)
            .First();

        /// <summary>
        /// Closes ToList once so a caller can reuse it through the overload below that takes a
        /// MethodInfo, instead of calling MakeGenericMethod for each list.
        /// </summary>
        internal static MethodInfo GetToListMethod(Type sourceType)
        {
            MethodInfo toListMethod = toListMethodInfo.MakeGenericMethod(sourceType);

            return toListMethod;
        }

        internal static IList ToList(this IEnumerable source, MethodInfo methodInfo)
        {
            IList list = (IList)methodInfo.Invoke(null, new object[]
                {
                    source
                });

            return list;
        }

        internal static IList ToList(this IEnumerable source, Type sourceType)
        {
            MethodInfo toListMethod = toListMethodInfo.MakeGenericMethod(sourceType);

            IList list = (IList)toListMethod.Invoke(null, new object[]
                {
                    source
                });

            return list;
        }
    }
}
