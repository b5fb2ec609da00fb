using System;
using System.Collections.Generic;
using System.Linq;

namespace LinqTools
{
    public static class LinqExtensions
    {
        public static IEnumerable<T> OrderBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return Enumerable.OrderBy(source, keySelector);
        }

        public static IEnumerable<T> OrderByDescending<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return Enumerable.OrderByDescending(source, keySelector);
        }

        public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return Enumerable.Where(source, predicate);
        }

        public static T First<T>(this IEnumerable<T> source)
        {
            return Enumerable.First(source);
        }

        public static List<T> ToList<T>(this IEnumerable<T> source)
        {
            return Enumerable.ToList(source);
        }
    }
}
