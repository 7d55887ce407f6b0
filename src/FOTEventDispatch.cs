/*
 * Keeps one multicast delegate per EventType in a static dictionary. RegisterEvent combines
 * handlers, UnregisterEvent removes one, and BroardcastEvent calls each handler synchronously with
 * the optional payload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FOTEventDispatch
{
    public delegate void DelegateEvent(System.Object data);

    //监听事件
    static public void RegisterEvent(EventType event_name, DelegateEvent d)
    {
        if (dictEvents.ContainsKey(event_name))
            dictEvents[event_name] += d;
        else
            dictEvents[event_name] = d;
    }

    //移除事件
    static public void UnregisterEvent(EventType event_name, DelegateEvent d)
    {
        if (!dictEvents.ContainsKey(event_name)) return;
        dictEvents[event_name] -= d;
    }

    //表示事件已发生
    static public void BroardcastEvent(EventType event_name, System.Object ob = null)
    {
        if (!dictEvents.ContainsKey(event_name)) return;
        if (dictEvents[event_name] == null) return;
        // Loops over a snapshot from GetInvocationList, so removing handlers during the loop is
        // allowed.
        foreach (DelegateEvent d in dictEvents[event_name].GetInvocationList())
        {
            // 同名，有时候手动执行资源释放时，监听委托还一直监听着
            if (d.Target != null && d.Target.Equals(null))
            {
                // Equals(null) is true for a destroyed UnityEngine.Object, so handlers bound to
                // destroyed components are dropped instead of called.
                dictEvents[event_name] -= d;
            }
            else
            {
                d(ob);
            }
        }
    }
    // 事件和委托的字典（一对一）
    static private Dictionary<EventType, DelegateEvent> dictEvents = new Dictionary<EventType, DelegateEvent>();
}
