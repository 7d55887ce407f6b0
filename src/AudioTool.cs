using UnityEngine;

/// <summary>
/// Music and sound-effect facade: effects go to SoundSys's groups, the music loops on one
/// persistent AudioSource.
/// </summary>
public static class AudioTool
{
    private static AudioSource bgm;

    public static void PlayBGM(string name)
    {
        if (bgm == null)
        {
            GameObject go = new GameObject("AudioTool");
            Object.DontDestroyOnLoad(go);
            bgm = go.AddComponent<AudioSource>();
            bgm.loop = true;
        }
        bgm.clip = Resources.Load<AudioClip>("Sounds/" + name);
        bgm.Play();
    }

    public static void PlaySE(string name)
    {
        SoundSys.播放音效组(name);
    }

    public static void StopBGM()
    {
        if (bgm != null)
            bgm.Stop();
    }
}
