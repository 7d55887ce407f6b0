/*
 * List helpers: Get reads an index safely, GetRandomOne picks an element.
 */
using System;
using System.Collections.Generic;

public static class ListExtensions
{
    private static readonly Random random = new Random();

    /// <summary>
    /// The element at i, or 0 when i is out of range.
    /// </summary>
    public static int Get(this IList<int> l, int i)
    {
        return i >= 0 && i < l.Count ? l[i] : 0;
    }

    public static T GetRandomOne<T>(this IList<T> l)
    {
        return l[random.Next(l.Count)];
    }
}
