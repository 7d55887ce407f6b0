/*
 * Holds the integral table. ReadBuff stores the leading version int, then reads as many
 * T_integralBean records as the following count says. It keeps them in a list and in an int-keyed
 * map by Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_integralContainer : Container
{
    private int version;

    private List<T_integralBean> list = new List<T_integralBean>();
    private Map<int, T_integralBean> dict = new Map<int, T_integralBean>();

    public T_integralContainer() {

    }

    /// <summary>
    /// For example, a count of 3 reads three beans back to back from buf, so each bean's ReadBuff
    /// has to leave buf at the start of the next record.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_integralBean temp_T_integralBean = new T_integralBean();
            temp_T_integralBean.ReadBuff(buf);
            list.Add(temp_T_integralBean);
                dict.Add(temp_T_integralBean.Id, temp_T_integralBean);
        }
        Init();
        return true;

    }

    public List<T_integralBean> GetList { get { return list; } }

    public T_integralBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
