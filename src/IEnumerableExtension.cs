/*
 * String packing helpers plus a Count extension. PackList and PackMap append each item followed by
 * a separator, then cut off the final separator. Count uses ICollection.Count when it can and
 * otherwise enumerates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
public static class IEnumerableExtension
{
    /// <summary>
    /// Joins the items with listSeparator: [1,2,3] gives "1,2,3", and an empty list gives an empty
    /// string.
    /// </summary>
    public static string PackList<T>(this List<T> list, char listSeparator = ',')
    {
        // A null list throws NullReferenceException on this read.
        if (list.Count != 0)
        {
            StringBuilder pack = new StringBuilder();
            foreach (T item in list)
            {
                pack.AppendFormat("{0}{1}", item, listSeparator);
            }
            pack.Remove(pack.Length - 1, 1);
            return pack.ToString();
        }
        return string.Empty;
    }

    /// <summary>
    /// For example, the pairs 1→a and 2→b give "1,a|2,b".
    /// </summary>
    public static string PackMap<T, U>(this IEnumerable<KeyValuePair<T, U>> map, char keyValueSeparator = ',', char mapSeparator = '|')
    {
        // For a source that is not an ICollection, this counts by enumerating, and the foreach
        // then enumerates it a second time.
        if (map.Count() != 0)
        {
            StringBuilder pack = new StringBuilder();
            foreach (KeyValuePair<T, U> item in map)
            {
                pack.AppendFormat("{0}{1}{2}{3}", item.Key, keyValueSeparator, item.Value, mapSeparator);
            }
            return pack.ToString().Remove(pack.Length - 1, 1);
        }
        return string.Empty;
    }

    public static int Count<TSource>(this IEnumerable<TSource> source)
    {
        if (source != null)
        {
            ICollection<TSource> collection = source as ICollection<TSource>;
            if (collection == null)
            {
                int c = 0;

                using (var e = source.GetEnumerator())
                {
                    // checked turns a count past int.MaxValue into an OverflowException.
                    while (e.MoveNext()) checked { ++c; }
                }

                return c;
            }

            return collection.Count;
        }
        // A null source throws a plain Exception whose message is "source".
        throw new Exception("source");
    }
}
