/*
 * Holds the store discount rate table. ReadBuff reads a version int and a count, then that many
 * T_storeDiscountRateBean records. It keeps them in a list in load order and in a map keyed by
 * their int Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_storeDiscountRateContainer : Container
{
    private int version;

    private List<T_storeDiscountRateBean> list = new List<T_storeDiscountRateBean>();
    private Map<int, T_storeDiscountRateBean> dict = new Map<int, T_storeDiscountRateBean>();

    public T_storeDiscountRateContainer() {

    }

    /// <summary>
    /// Each bean reads its own fields from buf in turn, so the buffer must hold exactly the records
    /// announced by the count.
    /// </summary>
    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_storeDiscountRateBean temp_T_storeDiscountRateBean = new T_storeDiscountRateBean();
            temp_T_storeDiscountRateBean.ReadBuff(buf);
            list.Add(temp_T_storeDiscountRateBean);
                dict.Add(temp_T_storeDiscountRateBean.Id, temp_T_storeDiscountRateBean);
        }
        Init();
        return true;

    }

    public List<T_storeDiscountRateBean> GetList { get { return list; } }

    /// <summary>
    /// An absent key gives null rather than an exception.
    /// </summary>
    public T_storeDiscountRateBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
