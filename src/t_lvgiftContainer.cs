/*
 * Holds the lvgift table. ReadBuff reads a version, a count and that many T_lvgiftBean records. It
 * keeps each record in a list and in a map keyed by its int Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_lvgiftContainer : Container
{
    private int version;

    private List<T_lvgiftBean> list = new List<T_lvgiftBean>();
    private Map<int, T_lvgiftBean> dict = new Map<int, T_lvgiftBean>();

    public T_lvgiftContainer() {

    }

    /// <summary>
    /// Always returns true; the result does not show whether any records were read.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_lvgiftBean temp_T_lvgiftBean = new T_lvgiftBean();
            temp_T_lvgiftBean.ReadBuff(buf);
            list.Add(temp_T_lvgiftBean);
                dict.Add(temp_T_lvgiftBean.Id, temp_T_lvgiftBean);
        }
        Init();
        return true;

    }

    public List<T_lvgiftBean> GetList { get { return list; } }

    public T_lvgiftBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
