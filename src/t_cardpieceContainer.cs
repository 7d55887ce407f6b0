/*
 * Fills the T_cardpieceBean table from a ByteBuffer: a version int, a row count, then each bean in
 * turn. Every bean is stored both in the ordered list and in a Map keyed by Id for lookup.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_cardpieceContainer : Container
{
    private int version;

    private List<T_cardpieceBean> list = new List<T_cardpieceBean>();
    private Map<int, T_cardpieceBean> dict = new Map<int, T_cardpieceBean>();

    public T_cardpieceContainer() {

    }

    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_cardpieceBean temp_T_cardpieceBean = new T_cardpieceBean();
            temp_T_cardpieceBean.ReadBuff(buf);
            list.Add(temp_T_cardpieceBean);
                dict.Add(temp_T_cardpieceBean.Id, temp_T_cardpieceBean);
        }
        Init();
        return true;

    }

    public List<T_cardpieceBean> GetList { get { return list; } }

    /// <summary>
    /// Yields null when no bean has this Id, instead of indexing the Map.
    /// </summary>
    public T_cardpieceBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
