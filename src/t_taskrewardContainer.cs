/*
 * Holds the task reward table. ReadBuff reads a version int, a record count, and that many
 * T_taskrewardBean records in order. It stores each one in a list and in a map keyed by its int
 * Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_taskrewardContainer : Container
{
    private int version;

    private List<T_taskrewardBean> list = new List<T_taskrewardBean>();
    private Map<int, T_taskrewardBean> dict = new Map<int, T_taskrewardBean>();

    public T_taskrewardContainer() {

    }

    /// <summary>
    /// A negative or zero count skips the loop, leaving only the version updated.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_taskrewardBean temp_T_taskrewardBean = new T_taskrewardBean();
            temp_T_taskrewardBean.ReadBuff(buf);
            list.Add(temp_T_taskrewardBean);
                dict.Add(temp_T_taskrewardBean.Id, temp_T_taskrewardBean);
        }
        Init();
        return true;

    }

    public List<T_taskrewardBean> GetList { get { return list; } }

    /// <summary>
    /// Looks up by Id and returns null when absent.
    /// </summary>
    public T_taskrewardBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
