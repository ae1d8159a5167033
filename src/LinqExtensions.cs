/*
 * Sequence helpers the game uses beside System.Linq: Do runs an action on every element at once,
 * SortBy orders by a "comes before" test, RandomElement picks a random item of a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class LinqExtensions
{
    public static void Do<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (T item in source)
        {
            action(item);
        }
    }

    /// <summary>
    /// Stable sort: a comes before b when less(a, b); descending reverses the order.
    /// </summary>
    public static IEnumerable<T> SortBy<T>(this IEnumerable<T> source, Func<T, T, bool> less, bool descending = false)
    {
        List<T> list = source.ToList();
        Comparison<T> compare = (a, b) => less(a, b) ? -1 : (less(b, a) ? 1 : 0);
        return descending
            ? list.OrderByDescending(x => x, Comparer<T>.Create(compare))
            : list.OrderBy(x => x, Comparer<T>.Create(compare));
    }

    public static T RandomElement<T>(this IList<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
