/*
 * Holds the head table. ReadBuff reads a version and a count, then reads that many T_headBean
 * records from the same buffer. It appends each record to a list and maps it by its int Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_headContainer : Container
{
    private int version;

    private List<T_headBean> list = new List<T_headBean>();
    private Map<int, T_headBean> dict = new Map<int, T_headBean>();

    public T_headContainer() {

    }

    /// <summary>
    /// Each call appends, since list and dict are created once with the container and never reset
    /// here.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_headBean temp_T_headBean = new T_headBean();
            temp_T_headBean.ReadBuff(buf);
            list.Add(temp_T_headBean);
                dict.Add(temp_T_headBean.Id, temp_T_headBean);
        }
        Init();
        return true;

    }

    public List<T_headBean> GetList { get { return list; } }

    public T_headBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
