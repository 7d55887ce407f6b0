/*
 * Holds the gem store table. ReadBuff reads a version, then a count, then that many T_gemStoreBean
 * records. It keeps them in load order in a list and indexes them by their string Id for GetBean.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_gemStoreContainer : Container
{
    private int version;

    private List<T_gemStoreBean> list = new List<T_gemStoreBean>();
    private Map<string, T_gemStoreBean> dict = new Map<string, T_gemStoreBean>();

    public T_gemStoreContainer() {

    }

    /// <summary>
    /// The list is never cleared, so a second ReadBuff appends after the earlier entries. GetBean
    /// returns null for an unknown Id.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_gemStoreBean temp_T_gemStoreBean = new T_gemStoreBean();
            temp_T_gemStoreBean.ReadBuff(buf);
            list.Add(temp_T_gemStoreBean);
                dict.Add(temp_T_gemStoreBean.Id, temp_T_gemStoreBean);
        }
        Init();
        return true;

    }

    public List<T_gemStoreBean> GetList { get { return list; } }

    public T_gemStoreBean GetBean(string key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
