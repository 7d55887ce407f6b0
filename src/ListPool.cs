/*
 * Shares one static pool of List<T> for each element type, and passes l.Clear() as the second pool
 * callback. Do not use a list after Release, because the pool can hand it out again.
 */
using System.Collections.Generic;
using UnityEngine.Events;

static class ListPool<T>
{
    // Object pool to avoid allocations.
    private static readonly ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());

    public static List<T> Get()
    {
        return s_ListPool.Get();
    }

    public static void Release(List<T> toRelease)
    {
        s_ListPool.Release(toRelease);
    }
}
