/*
 * Holds the special card table. ReadBuff reads a version, a count and that many T_specialcardBean
 * records. It lists the records in file order and maps each one by its Race value rather than an
 * Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_specialcardContainer : Container
{
    private int version;

    private List<T_specialcardBean> list = new List<T_specialcardBean>();
    private Map<int, T_specialcardBean> dict = new Map<int, T_specialcardBean>();

    public T_specialcardContainer() {

    }

    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_specialcardBean temp_T_specialcardBean = new T_specialcardBean();
            temp_T_specialcardBean.ReadBuff(buf);
            list.Add(temp_T_specialcardBean);
                dict.Add(temp_T_specialcardBean.Race, temp_T_specialcardBean);
        }
        Init();
        return true;

    }

    public List<T_specialcardBean> GetList { get { return list; } }

    /// <summary>
    /// The key is a Race value, so GetBean(key) finds the record whose Race equals key, or null if
    /// none does.
    /// </summary>
    public T_specialcardBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    public int Version { get { return version; } }

    private void Init() {

    }

}
