/*
 * Holds the gifts table. ReadBuff reads a version, a count and then that many T_giftsBean records.
 * Each record goes into a list in file order and into a map keyed by its int Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_giftsContainer : Container
{
    private int version;

    private List<T_giftsBean> list = new List<T_giftsBean>();
    private Map<int, T_giftsBean> dict = new Map<int, T_giftsBean>();

    public T_giftsContainer() {

    }

    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_giftsBean temp_T_giftsBean = new T_giftsBean();
            temp_T_giftsBean.ReadBuff(buf);
            list.Add(temp_T_giftsBean);
                dict.Add(temp_T_giftsBean.Id, temp_T_giftsBean);
        }
        Init();
        return true;

    }

    /// <summary>
    /// Returns the live list, so changes made by callers affect the container.
    /// </summary>
    public List<T_giftsBean> GetList { get { return list; } }

    /// <summary>
    /// Returns null rather than throwing when the int key is absent.
    /// </summary>
    public T_giftsBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
