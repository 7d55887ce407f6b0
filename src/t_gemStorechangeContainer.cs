/*
 * Holds the gem store change table. ReadBuff takes a version int and a record count from the
 * buffer, then reads that many T_gemStorechangeBean records in order. It stores each one in a list
 * and in a map keyed by its string Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_gemStorechangeContainer : Container
{
    private int version;

    private List<T_gemStorechangeBean> list = new List<T_gemStorechangeBean>();
    private Map<string, T_gemStorechangeBean> dict = new Map<string, T_gemStorechangeBean>();

    public T_gemStorechangeContainer() {

    }

    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        // A zero or negative count leaves the loop unrun and the list empty, while the version is
        // still stored.
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_gemStorechangeBean temp_T_gemStorechangeBean = new T_gemStorechangeBean();
            temp_T_gemStorechangeBean.ReadBuff(buf);
            list.Add(temp_T_gemStorechangeBean);
                dict.Add(temp_T_gemStorechangeBean.Id, temp_T_gemStorechangeBean);
        }
        Init();
        return true;

    }

    public List<T_gemStorechangeBean> GetList { get { return list; } }

    public T_gemStorechangeBean GetBean(string key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
