/*
 * Reads the T_arenaRankBean table from a ByteBuffer: first a version int, then a row count, then
 * that many beans. Each bean goes into the list in read order and into a Map keyed by its Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_arenaRankContainer : Container
{
    private int version;

    private List<T_arenaRankBean> list = new List<T_arenaRankBean>();
    private Map<int, T_arenaRankBean> dict = new Map<int, T_arenaRankBean>();

    public T_arenaRankContainer() {

    }

    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_arenaRankBean temp_T_arenaRankBean = new T_arenaRankBean();
            temp_T_arenaRankBean.ReadBuff(buf);
            list.Add(temp_T_arenaRankBean);
                dict.Add(temp_T_arenaRankBean.Id, temp_T_arenaRankBean);
        }
        Init();
        return true;

    }

    public List<T_arenaRankBean> GetList { get { return list; } }

    /// <summary>
    /// An absent key gives null instead of indexing the Map.
    /// </summary>
    public T_arenaRankBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
