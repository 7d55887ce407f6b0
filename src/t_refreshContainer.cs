/*
 * Holds the refresh table. ReadBuff reads a version and a count, then that many T_refreshBean
 * records. It adds each to a list and to a map keyed by its string Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_refreshContainer : Container
{
    private int version;

    private List<T_refreshBean> list = new List<T_refreshBean>();
    private Map<string, T_refreshBean> dict = new Map<string, T_refreshBean>();

    public T_refreshContainer() {

    }

    /// <summary>
    /// Records are read one after another from the same buffer, so their order in the list matches
    /// the file.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_refreshBean temp_T_refreshBean = new T_refreshBean();
            temp_T_refreshBean.ReadBuff(buf);
            list.Add(temp_T_refreshBean);
                dict.Add(temp_T_refreshBean.Id, temp_T_refreshBean);
        }
        Init();
        return true;

    }

    public List<T_refreshBean> GetList { get { return list; } }

    public T_refreshBean GetBean(string key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
