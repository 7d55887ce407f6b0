/*
 * Holds the sign-in table. ReadBuff reads a version, a record count and then that many
 * T_signinBean records. It keeps each one in a list and in a map keyed by its int Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_signinContainer : Container
{
    private int version;

    private List<T_signinBean> list = new List<T_signinBean>();
    private Map<int, T_signinBean> dict = new Map<int, T_signinBean>();

    public T_signinContainer() {

    }

    /// <summary>
    /// Repeated calls append to the existing list, since nothing here resets it.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_signinBean temp_T_signinBean = new T_signinBean();
            temp_T_signinBean.ReadBuff(buf);
            list.Add(temp_T_signinBean);
                dict.Add(temp_T_signinBean.Id, temp_T_signinBean);
        }
        Init();
        return true;

    }

    public List<T_signinBean> GetList { get { return list; } }

    public T_signinBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
