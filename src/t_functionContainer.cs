/*
 * Fills the T_functionBean table from a ByteBuffer: a version int, a row count, then each bean in
 * turn. Beans are stored in read order in a list and keyed by Id in a Map for GetBean.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_functionContainer : Container
{
    private int version;

    private List<T_functionBean> list = new List<T_functionBean>();
    private Map<int, T_functionBean> dict = new Map<int, T_functionBean>();

    public T_functionContainer() {

    }

    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_functionBean temp_T_functionBean = new T_functionBean();
            temp_T_functionBean.ReadBuff(buf);
            list.Add(temp_T_functionBean);
                dict.Add(temp_T_functionBean.Id, temp_T_functionBean);
        }
        Init();
        return true;

    }

    public List<T_functionBean> GetList { get { return list; } }

    /// <summary>
    /// An unknown key gives null rather than indexing the Map.
    /// </summary>
    public T_functionBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
