/*
 * Acts as a singleton event hub with two separate tables, one keyed by int and one keyed by Enum,
 * each mapping a key to a list of delegates. Every typed Register and UnRegister overload casts
 * its callback to Delegate and passes it to one core method per table. Broadcast finds the list
 * and casts each entry back to the callback shape of the overload called. So a handler must be
 * broadcast with the same argument count and types it was registered with. Lists that are cleared
 * or emptied stay in the table.
 */
using System;
using System.Collections.Generic;

public class EventManager : Singleton<EventManager>
{
    /// <summary>
    /// Handlers for int event ids; a key stays present after its list has been emptied.
    /// </summary>
    protected Map<int, List<Delegate>> mEevents = new Map<int, List<Delegate>>();
    protected Map<Enum, List<Delegate>> mEeventEx = new Map<Enum, List<Delegate>>();

    #region 整型ID委托
    /// <summary>
    /// Contains uses delegate equality, so the same method on the same target is stored only once.
    /// A single UnRegister therefore removes it, however often it was registered.
    /// </summary>
    public void RegisterEventHandle(int eventType, Delegate action)
    {
        if (mEevents.ContainsKey(eventType))
        {
            List<Delegate> actions = mEevents[eventType];
            if (!actions.Contains(action))
            {
                actions.Add(action);
            }
        }
        else
        {
            List<Delegate> actions = new List<Delegate>();
            actions.Add(action);
            mEevents.Add(eventType, actions);
        }
    }

    public void RegisterEventHandle(int eventType, Callback action)
    {
        RegisterEventHandle(eventType, (Delegate)action);
    }
    public void RegisterEventHandle<T>(int eventType, Callback<T> action)
    {
        RegisterEventHandle(eventType, (Delegate)action);
    }
    public void RegisterEventHandle<T1, T2>(int eventType, Callback<T1, T2> action)
    {
        RegisterEventHandle(eventType, (Delegate)action);
    }
    public void RegisterEventHandle<T1, T2, T3>(int eventType, Callback<T1, T2, T3> action)
    {
        RegisterEventHandle(eventType, (Delegate)action);
    }
    public void RegisterEventHandle<T1, T2, T3, T4>(int eventType, Callback<T1, T2, T3, T4> action)
    {
        RegisterEventHandle(eventType, (Delegate)action);
    }

    /// <summary>
    /// Removes the first equal delegate; an unknown key or an unregistered delegate is a no-op. The
    /// list stays in the table even when it becomes empty.
    /// </summary>
    public void UnRegisterEventHandle(int eventType, Delegate action)
    {
        if (mEevents.ContainsKey(eventType))
        {
            List<Delegate> actions = mEevents[eventType];
            actions.Remove(action);
        }
    }

    public void UnRegisterEventHandle(int eventType, Callback action)
    {
        UnRegisterEventHandle(eventType, (Delegate)action);
    }
    public void UnRegisterEventHandle<T>(int eventType, Callback<T> action)
    {
        UnRegisterEventHandle(eventType, (Delegate)action);
    }
    public void UnRegisterEventHandle<T1, T2>(int eventType, Callback<T1, T2> action)
    {
        UnRegisterEventHandle(eventType, (Delegate)action);
    }
    public void UnRegisterEventHandle<T1, T2, T3>(int eventType, Callback<T1, T2, T3> action)
    {
        UnRegisterEventHandle(eventType, (Delegate)action);
    }
    public void UnRegisterEventHandle<T1, T2, T3, T4>(int eventType, Callback<T1, T2, T3, T4> action)
    {
        UnRegisterEventHandle(eventType, (Delegate)action);
    }

    /// <summary>
    /// Drops every handler for this id but keeps the key with an empty list.
    /// </summary>
    public void UnRegisterType(int eventType)
    {
        if (mEevents.ContainsKey(eventType))
        {
            List<Delegate> actions = mEevents[eventType];
            actions.Clear();
        }
    }

    public void Broadcast(int eventType)
    {
        if (!mEevents.ContainsKey(eventType))
            return;
        List<Delegate> actions = mEevents[eventType];
        if (actions.Count <= 0)
        {
            return;
        }
        // Runs from the last entry to the first, so the most recently registered handler runs
        // first. A handler can also unregister itself during the call without shifting the entries
        // still to be visited.
        for (int i = actions.Count - 1; i >= 0; --i)
        {
            // The as cast yields null for a handler registered with a different signature, and
            // invoking null throws. So the handler shape must match this overload.
            Callback action = actions[i] as Callback;
            action();
        }
    }
    /// <summary>
    /// The type T chosen at the call site must match the Callback&lt;T&gt; that was registered, or
    /// the cast gives null.
    /// </summary>
    public void Broadcast<T>(int eventType, T param)
    {
        if (!mEevents.ContainsKey(eventType))
            return;
        List<Delegate> actions = mEevents[eventType];
        if (actions.Count <= 0)
        {
            return;
        }
        for (int i = actions.Count - 1; i >= 0; --i)
        {
            Callback<T> action = actions[i] as Callback<T>;
            action(param);
        }
    }
    public void Broadcast<T1, T2>(int eventType, T1 param1, T2 param2)
    {
        if (!mEevents.ContainsKey(eventType))
            return;
        List<Delegate> actions = mEevents[eventType];
        if (actions.Count <= 0)
        {
            return;
        }
        for (int i = actions.Count - 1; i >= 0; --i)
        {
            Callback<T1, T2> action = actions[i] as Callback<T1, T2>;
            action(param1, param2);
        }
    }
    public void Broadcast<T1, T2, T3>(int eventType, T1 param1, T2 param2, T3 param3)
    {
        if (!mEevents.ContainsKey(eventType))
            return;
        List<Delegate> actions = mEevents[eventType];
        if (actions.Count <= 0)
        {
            return;
        }
        for (int i = actions.Count - 1; i >= 0; --i)
        {
            Callback<T1, T2, T3> action = actions[i] as Callback<T1, T2, T3>;
            action(param1, param2, param3);
        }
    }
    public void Broadcast<T1, T2, T3, T4>(int eventType, T1 param1, T2 param2, T3 param3, T4 param4)
    {
        if (!mEevents.ContainsKey(eventType))
            return;
        List<Delegate> actions = mEevents[eventType];
        if (actions.Count <= 0)
        {
            return;
        }
        for (int i = actions.Count - 1; i >= 0; --i)
        {
            Callback<T1, T2, T3, T4> action = actions[i] as Callback<T1, T2, T3, T4>;
            action(param1, param2, param3, param4);
        }
    }
    #endregion

    #region 枚举类委托
    /// <summary>
    /// Same deduplicating registration as the int table, but into the Enum-keyed table.
    /// </summary>
    public void RegisterEventHandle(Enum eventType, Delegate action)
    {
        if (mEeventEx.ContainsKey(eventType))
        {
            List<Delegate> actions = mEeventEx[eventType];
            if (!actions.Contains(action))
            {
                actions.Add(action);
            }
        }
        else
        {
            List<Delegate> actions = new List<Delegate>();
            actions.Add(action);
            mEeventEx.Add(eventType, actions);
        }
    }

    public void RegisterEventHandle(Enum eventType, Callback action)
    {
        RegisterEventHandle(eventType, (Delegate)action);
    }
    public void RegisterEventHandle<T>(Enum eventType, Callback<T> action)
    {
        RegisterEventHandle(eventType, (Delegate)action);
    }
    public void RegisterEventHandle<T1, T2>(Enum eventType, Callback<T1, T2> action)
    {
        RegisterEventHandle(eventType, (Delegate)action);
    }
    public void RegisterEventHandle<T1, T2, T3>(Enum eventType, Callback<T1, T2, T3> action)
    {
        RegisterEventHandle(eventType, (Delegate)action);
    }
    public void RegisterEventHandle<T1, T2, T3, T4>(Enum eventType, Callback<T1, T2, T3, T4> action)
    {
        RegisterEventHandle(eventType, (Delegate)action);
    }

    /// <summary>
    /// Same removal rules as the int version; an emptied list stays under its key.
    /// </summary>
    public void UnRegisterEventHandle(Enum eventType, Delegate action)
    {
        if (mEeventEx.ContainsKey(eventType))
        {
            List<Delegate> actions = mEeventEx[eventType];
            actions.Remove(action);
        }
    }

    public void UnRegisterEventHandle(Enum eventType, Callback action)
    {
        UnRegisterEventHandle(eventType, (Delegate)action);
    }
    public void UnRegisterEventHandle<T>(Enum eventType, Callback<T> action)
    {
        UnRegisterEventHandle(eventType, (Delegate)action);
    }
    public void UnRegisterEventHandle<T1, T2>(Enum eventType, Callback<T1, T2> action)
    {
        UnRegisterEventHandle(eventType, (Delegate)action);
    }
    public void UnRegisterEventHandle<T1, T2, T3>(Enum eventType, Callback<T1, T2, T3> action)
    {
        UnRegisterEventHandle(eventType, (Delegate)action);
    }
    public void UnRegisterEventHandle<T1, T2, T3, T4>(Enum eventType, Callback<T1, T2, T3, T4> action)
    {
        UnRegisterEventHandle(eventType, (Delegate)action);
    }

    /// <summary>
    /// Empties the handler list for this enum key but keeps the key.
    /// </summary>
    public void UnRegisterType(Enum eventType)
    {
        if (mEeventEx.ContainsKey(eventType))
        {
            List<Delegate> actions = mEeventEx[eventType];
            actions.Clear();
        }
    }

    public void Broadcast(Enum eventType)
    {
        if (!mEeventEx.ContainsKey(eventType))
            return;
        List<Delegate> actions = mEeventEx[eventType];
        if (actions.Count <= 0)
        {
            return;
        }
        // Like every other Broadcast, this runs from the last entry to the first, so a handler can
        // unregister itself without shifting the entries still to be visited.
        for (int i = actions.Count - 1; i >= 0; --i)
        {
            Callback action = actions[i] as Callback;
            action();
        }

    }
    /// <summary>
    /// Reverse order again, with the same rule that T must match the registered Callback&lt;T&gt;.
    /// </summary>
    public void Broadcast<T>(Enum eventType, T param)
    {
        if (!mEeventEx.ContainsKey(eventType))
            return;
        List<Delegate> actions = mEeventEx[eventType];
        if (actions.Count <= 0)
        {
            return;
        }
        for (int i = actions.Count - 1; i >= 0; --i)
        {
            Callback<T> action = actions[i] as Callback<T>;
            action(param);
        }
    }
    public void Broadcast<T1, T2>(Enum eventType, T1 param1, T2 param2)
    {
        if (!mEeventEx.ContainsKey(eventType))
            return;
        List<Delegate> actions = mEeventEx[eventType];
        if (actions.Count <= 0)
        {
            return;
        }
        for (int i = actions.Count - 1; i >= 0; --i)
        {
            Callback<T1, T2> action = actions[i] as Callback<T1, T2>;
            action(param1, param2);
        }
    }
    public void Broadcast<T1, T2, T3>(Enum eventType, T1 param1, T2 param2, T3 param3)
    {
        if (!mEeventEx.ContainsKey(eventType))
            return;
        List<Delegate> actions = mEeventEx[eventType];
        if (actions.Count <= 0)
        {
            return;
        }
        for (int i = actions.Count - 1; i >= 0; --i)
        {
            Callback<T1, T2, T3> action = actions[i] as Callback<T1, T2, T3>;
            action(param1, param2, param3);
        }
    }
    public void Broadcast<T1, T2, T3, T4>(Enum eventType, T1 param1, T2 param2, T3 param3, T4 param4)
    {
        if (!mEeventEx.ContainsKey(eventType))
            return;
        List<Delegate> actions = mEeventEx[eventType];
        if (actions.Count <= 0)
        {
            return;
        }
        for (int i = actions.Count - 1; i >= 0; --i)
        {
            Callback<T1, T2, T3, T4> action = actions[i] as Callback<T1, T2, T3, T4>;
            action(param1, param2, param3, param4);
        }
    }

    #endregion
    /// <summary>
    /// Removes every key and list from both tables, unlike UnRegisterType, which keeps the keys.
    /// </summary>
    public void UnRegisterAll()
    {
        mEevents.Clear();
        mEeventEx.Clear();
    }
}
