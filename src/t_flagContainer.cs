/*
 * Reads the T_flagBean table from a ByteBuffer: a version int, then a row count, then that many
 * beans. Each bean goes into the ordered list and into a Map keyed by its Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_flagContainer : Container
{
    private int version;

    private List<T_flagBean> list = new List<T_flagBean>();
    private Map<int, T_flagBean> dict = new Map<int, T_flagBean>();

    public T_flagContainer() {

    }

    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_flagBean temp_T_flagBean = new T_flagBean();
            temp_T_flagBean.ReadBuff(buf);
            list.Add(temp_T_flagBean);
                dict.Add(temp_T_flagBean.Id, temp_T_flagBean);
        }
        Init();
        return true;

    }

    public List<T_flagBean> GetList { get { return list; } }

    /// <summary>
    /// Returns null for an Id that was never read.
    /// </summary>
    public T_flagBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
