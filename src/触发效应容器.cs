using System;
using System.Collections.Generic;

// The effects bound to one cell, by trigger timing; they fire for whichever unit stands in it.
public class 触发效应容器
{
    public Dictionary<单位异能触发时机, List<触发效应关系>> Dic = new Dictionary<单位异能触发时机, List<触发效应关系>>();

    public 触发效应容器()
    {
        foreach (单位异能触发时机 type in Enum.GetValues(typeof(单位异能触发时机)))
        {
            Dic[type] = new List<触发效应关系>();
        }
    }

    public void 注册(string name, bool In, 战场单位 owner)
    {
        EventMod mod = DBtools.GetEventMod(name);
        if (mod == null)
        {
            return;
        }
        List<触发效应关系> list = Dic[mod.触发时机];
        if (In)
        {
            list.Add(new 触发效应关系 { mod = mod, 所属 = owner });
            return;
        }
        int index = list.FindIndex((触发效应关系 x) => x.mod.名称 == name && x.所属 == owner);
        if (index >= 0)
        {
            list.RemoveAt(index);
        }
    }
}
