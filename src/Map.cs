/*
 * A dictionary with its own cursor: Begin() starts a walk, each Next() steps to the next entry
 * (false at the end) and Value is that entry's value. The map must not change during a walk.
 * Add sets the value of a key that is already there.
 */
using System.Collections.Generic;

public class Map<K, V>
{
    private Dictionary<K, V> dict = new Dictionary<K, V>();
    private Dictionary<K, V>.Enumerator cursor;

    public int Count { get { return dict.Count; } }

    public V this[K key] { get { return dict[key]; } }

    public V Value { get { return cursor.Current.Value; } }

    public void Add(K key, V value)
    {
        dict[key] = value;
    }

    public bool ContainsKey(K key)
    {
        return dict.ContainsKey(key);
    }

    public bool Remove(K key)
    {
        return dict.Remove(key);
    }

    public void Clear()
    {
        dict.Clear();
    }

    public void Begin()
    {
        cursor = dict.GetEnumerator();
    }

    public bool Next()
    {
        return cursor.MoveNext();
    }
}
