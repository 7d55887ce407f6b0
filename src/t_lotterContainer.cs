/*
 * Holds the lotter table. ReadBuff reads a version and a record count, then reads that many
 * T_lotterBean records. It appends each to a list and maps it by its string Id for GetBean.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_lotterContainer : Container
{
    private int version;

    private List<T_lotterBean> list = new List<T_lotterBean>();
    private Map<string, T_lotterBean> dict = new Map<string, T_lotterBean>();

    public T_lotterContainer() {

    }

    /// <summary>
    /// Nothing is cleared first, so loading twice leaves the records of both reads in the list.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_lotterBean temp_T_lotterBean = new T_lotterBean();
            temp_T_lotterBean.ReadBuff(buf);
            list.Add(temp_T_lotterBean);
                dict.Add(temp_T_lotterBean.Id, temp_T_lotterBean);
        }
        Init();
        return true;

    }

    public List<T_lotterBean> GetList { get { return list; } }

    public T_lotterBean GetBean(string key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
