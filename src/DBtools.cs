/*
 * Each Get call forwards straight to a settable static delegate. Calling one before its delegate
 * is assigned throws NullReferenceException.
 */
using System;

// Template lookups for the battle rules; GameDatas.初始化 wires the delegates to its tables.
public static class DBtools
{
    /// <summary>
    /// Cards and buffs are looked up by int ID, events by name.
    /// </summary>
    public delegate dCard _getCardMod(int ID);

    public delegate EventMod _GetEventMod(string eventName);

    public delegate UnitBuffMod _GetBuffMod(int ID);

    public static bool 未初始化 = true;

    public static _getCardMod getCardMod;

    public static _GetEventMod getevnet;

    public static _GetBuffMod getbufmod;

    public static Action<string> DebugLog;

    public static dCard GetCardMod(int ID)
    {
        return getCardMod(ID);
    }

    public static EventMod GetEventMod(string eventName)
    {
        return getevnet(eventName);
    }

    public static UnitBuffMod GetBuffMod(int ID)
    {
        return getbufmod(ID);
    }
}
