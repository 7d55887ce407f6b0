/*
 * Holds the library table. ReadBuff reads a version and a count, then that many T_libraryBean
 * records. Each record is added to a list in file order and to a map keyed by its int Id.
 */
using System;
using System.Collections.Generic;
using Selrifen.NetWorker;
using UnityEngine;

public class T_libraryContainer : Container
{
    private int version;

    private List<T_libraryBean> list = new List<T_libraryBean>();
    private Map<int, T_libraryBean> dict = new Map<int, T_libraryBean>();

    public T_libraryContainer() {

    }

    public override bool ReadBuff(ByteBuffer buf) {
        version = ReadInt(buf);
        int temp_Length = ReadInt(buf); //长度
        for (int i = 0; i < temp_Length; i++) {
            T_libraryBean temp_T_libraryBean = new T_libraryBean();
            temp_T_libraryBean.ReadBuff(buf);
            list.Add(temp_T_libraryBean);
                dict.Add(temp_T_libraryBean.Id, temp_T_libraryBean);
        }
        Init();
        return true;

    }

    public List<T_libraryBean> GetList { get { return list; } }

    /// <summary>
    /// An unknown key yields null, checked with ContainsKey before indexing.
    /// </summary>
    public T_libraryBean GetBean(int key) {
        if (!dict.ContainsKey(key)) {
            return null;
        }
        return dict[key];
    }

    /// <summary>
    /// Holds the version read first by the latest ReadBuff call.
    /// </summary>
    public int Version { get { return version; } }

    private void Init() {

    }

}
