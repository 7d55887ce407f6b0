using System.Collections;
using UnityEngine;

/// <summary>
/// Framework bootstrap: a persistent root object whose RootCoroutineScript ticks the managers that
/// need a frame (TimerManager).
/// </summary>
public static class Root
{
    private static RootCoroutineScript script;

    public static void Initialize()
    {
        if (script != null)
            return;
        GameObject go = new GameObject("Root");
        Object.DontDestroyOnLoad(go);
        script = go.AddComponent<RootCoroutineScript>();
        script.StartCoroutine(Tick());
    }

    private static IEnumerator Tick()
    {
        while (true)
        {
            Singleton<TimerManager>.Instance.Update(Time.deltaTime);
            yield return null;
        }
    }
}
