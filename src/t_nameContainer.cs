/*
 * Holds the name table. ReadBuff reads a version, then a count, then that many T_nameBean records.
 * It stores them in a list in load order and in a map keyed by their string Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_nameContainer : Container
{
    private int version;

    private List<T_nameBean> list = new List<T_nameBean>();
    private Map<string, T_nameBean> dict = new Map<string, T_nameBean>();

    public T_nameContainer() {

    }

    /// <summary>
    /// The version is overwritten on each call while records keep accumulating in list and dict.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_nameBean temp_T_nameBean = new T_nameBean();
            temp_T_nameBean.ReadBuff(buf);
            list.Add(temp_T_nameBean);
                dict.Add(temp_T_nameBean.Id, temp_T_nameBean);
        }
        Init();
        return true;

    }

    public List<T_nameBean> GetList { get { return list; } }

    public T_nameBean GetBean(string key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
