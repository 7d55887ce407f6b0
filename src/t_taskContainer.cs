/*
 * Holds the task table. ReadBuff reads a version, a count and then that many T_taskBean records.
 * It keeps them in file order in a list and indexed by their int Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_taskContainer : Container
{
    private int version;

    private List<T_taskBean> list = new List<T_taskBean>();
    private Map<int, T_taskBean> dict = new Map<int, T_taskBean>();

    public T_taskContainer() {

    }

    /// <summary>
    /// Loading again appends to the same list and map, since both are created only with the
    /// container.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_taskBean temp_T_taskBean = new T_taskBean();
            temp_T_taskBean.ReadBuff(buf);
            list.Add(temp_T_taskBean);
                dict.Add(temp_T_taskBean.Id, temp_T_taskBean);
        }
        Init();
        return true;

    }

    public List<T_taskBean> GetList { get { return list; } }

    public T_taskBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
