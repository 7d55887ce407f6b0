/*
 * Awake initializes Root and the DaemonSystem singleton; on destroy, only DaemonSystem is
 * uninitialized.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Launcher : MonoBehaviour {

	// Use this for initialization

    void Awake()
    {
        Root.Initialize();
        Singleton<DaemonSystem>.Initialize();
    }

    void OnDestroy()
    {
        Singleton<DaemonSystem>.Uninitialize();
    }
}
