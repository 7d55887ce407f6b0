/*
 * A pool of reusable T: Get pops one (or makes a new one) and calls onGet, Release calls onRelease
 * and keeps the object for the next Get. Either callback may be null.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public class ObjectPool<T> where T : new()
{
    private readonly Stack<T> stack = new Stack<T>();
    private readonly UnityAction<T> onGet;
    private readonly UnityAction<T> onRelease;

    public ObjectPool(UnityAction<T> onGet, UnityAction<T> onRelease)
    {
        this.onGet = onGet;
        this.onRelease = onRelease;
    }

    public T Get()
    {
        T element = stack.Count == 0 ? new T() : stack.Pop();
        if (onGet != null)
        {
            onGet(element);
        }
        return element;
    }

    public void Release(T element)
    {
        if (onRelease != null)
        {
            onRelease(element);
        }
        stack.Push(element);
    }
}
