/*
 * Holds the mall table. ReadBuff reads a version int, a count, and then that many T_mallBean
 * records. Each is appended to a list and indexed by its int Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_mallContainer : Container
{
    private int version;

    private List<T_mallBean> list = new List<T_mallBean>();
    private Map<int, T_mallBean> dict = new Map<int, T_mallBean>();

    public T_mallContainer() {

    }

    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_mallBean temp_T_mallBean = new T_mallBean();
            temp_T_mallBean.ReadBuff(buf);
            list.Add(temp_T_mallBean);
                dict.Add(temp_T_mallBean.Id, temp_T_mallBean);
        }
        Init();
        return true;

    }

    public List<T_mallBean> GetList { get { return list; } }

    /// <summary>
    /// Gives null for an Id with no record instead of throwing.
    /// </summary>
    public T_mallBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
