/*
 * Holds the toolsbuf table. ReadBuff reads a version and a count, then that many T_toolsbufBean
 * records. It appends each to a list in file order and indexes it by its int Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_toolsbufContainer : Container
{
    private int version;

    private List<T_toolsbufBean> list = new List<T_toolsbufBean>();
    private Map<int, T_toolsbufBean> dict = new Map<int, T_toolsbufBean>();

    public T_toolsbufContainer() {

    }

    /// <summary>
    /// Always returns true, and earlier records stay because neither collection is cleared.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_toolsbufBean temp_T_toolsbufBean = new T_toolsbufBean();
            temp_T_toolsbufBean.ReadBuff(buf);
            list.Add(temp_T_toolsbufBean);
                dict.Add(temp_T_toolsbufBean.Id, temp_T_toolsbufBean);
        }
        Init();
        return true;

    }

    public List<T_toolsbufBean> GetList { get { return list; } }

    /// <summary>
    /// Returns null for an unknown Id instead of throwing.
    /// </summary>
    public T_toolsbufBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
