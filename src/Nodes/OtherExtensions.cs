/*
 * LINQ and string helpers: repeated-key filtering, a two-element test, single-item sequences and
 * invariant-culture formatting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace DoorAndroid.Nodes
{
    public static class OtherExtensions
    {
        public static IEnumerable<TSource> Duplicates<TSource, TKey>(
            this IEnumerable<TSource> source, Func<TSource, TKey> selector)
        {
            // Keeps every element of each group with two or more members, so keys a, b, a return
            // both a elements.
            return source.GroupBy(selector).Where(i => i.IsMultiple()).SelectMany(i => i);
        }

        public static bool IsMultiple<T>(this IEnumerable<T> source)
        {
            IEnumerator<T> e = source.GetEnumerator();
            // Moves at most twice, so long sequences are not fully enumerated.
            return e.MoveNext() && e.MoveNext();
        }

        public static IEnumerable<T> ToIEnumarable<T>(this T item)
        {
            yield return item;
        }

        public static string FormatInvariant(this string text, params object[] parameters)
        {
            return String.Format(CultureInfo.InvariantCulture, text, parameters);
        }
    }
}
