/*
 * Holds the store discount count table. ReadBuff reads a version int and a count, then reads that
 * many T_storeDiscountNumBean records. It adds each to a list and to a map keyed by its int Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_storeDiscountNumContainer : Container
{
    private int version;

    private List<T_storeDiscountNumBean> list = new List<T_storeDiscountNumBean>();
    private Map<int, T_storeDiscountNumBean> dict = new Map<int, T_storeDiscountNumBean>();

    public T_storeDiscountNumContainer() {

    }

    /// <summary>
    /// A count of zero reads no records but still stores the version; records from earlier calls
    /// stay in the list.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_storeDiscountNumBean temp_T_storeDiscountNumBean = new T_storeDiscountNumBean();
            temp_T_storeDiscountNumBean.ReadBuff(buf);
            list.Add(temp_T_storeDiscountNumBean);
                dict.Add(temp_T_storeDiscountNumBean.Id, temp_T_storeDiscountNumBean);
        }
        Init();
        return true;

    }

    public List<T_storeDiscountNumBean> GetList { get { return list; } }

    /// <summary>
    /// Returns null for an Id that was never loaded.
    /// </summary>
    public T_storeDiscountNumBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
