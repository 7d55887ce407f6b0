/*
 * Holds the store refresh time table. ReadBuff reads a version and a count, then that many
 * T_storeRefreshTimeBean records. It appends each to a list and maps it by its int Id for GetBean.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_storeRefreshTimeContainer : Container
{
    private int version;

    private List<T_storeRefreshTimeBean> list = new List<T_storeRefreshTimeBean>();
    private Map<int, T_storeRefreshTimeBean> dict = new Map<int, T_storeRefreshTimeBean>();

    public T_storeRefreshTimeContainer() {

    }

    /// <summary>
    /// The result is always true, and records from a previous call are kept because list and dict
    /// are not reset.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_storeRefreshTimeBean temp_T_storeRefreshTimeBean = new T_storeRefreshTimeBean();
            temp_T_storeRefreshTimeBean.ReadBuff(buf);
            list.Add(temp_T_storeRefreshTimeBean);
                dict.Add(temp_T_storeRefreshTimeBean.Id, temp_T_storeRefreshTimeBean);
        }
        Init();
        return true;

    }

    public List<T_storeRefreshTimeBean> GetList { get { return list; } }

    /// <summary>
    /// Returns null when no record has this Id.
    /// </summary>
    public T_storeRefreshTimeBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
