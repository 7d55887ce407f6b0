/*
 * Plays a random clip from a named sound group through one AudioSource. The group table is static
 * and filled only by the first Awake that finds it empty. Later instances replace the static
 * instance but keep those first groups.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class 音效组
{
    public string Name;
    public AudioClip[] 音效表;

    public AudioClip 随机音效
    {
        get
        {
            return 音效表[Random.Range(0, 音效表.Length)];
        }
    }


}

public class SoundSys : MonoBehaviour
{
    //这个变量存放当前实例的地址  

    static SoundSys me;

    public AudioSource source;



    public 音效组[] 音效组;

    static Dictionary<string, 音效组> 音效组字典 = new Dictionary<string, 音效组>();

    void Awake()
    {
        me = this;
        if (音效组字典.Count == 0)
            foreach (var item in 音效组)
            {
                音效组字典.Add(item.Name, item);
            }

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Unknown names are ignored.
    /// </summary>
    public static void 播放音效组(string name)
    {
        if (音效组字典.ContainsKey(name))
            me.source.PlayOneShot(音效组字典[name].随机音效);
    }



}
