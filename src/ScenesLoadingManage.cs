/*
 * When Start runs, loads every scene in scenesNames in array order using loadSceneMode, which
 * defaults to Additive. When isAsync is set, it uses LoadSceneAsync and starts the loads without
 * waiting for them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesLoadingManage : MonoBehaviour
{

    [SerializeField]
    private string[] scenesNames;

    [SerializeField]
    private bool isAsync;

    [SerializeField]
    private LoadSceneMode loadSceneMode = LoadSceneMode.Additive;

    // Use this for initialization
    private void Start()
    {
        if (isAsync)
        {
            foreach (var sceneName in scenesNames)
            {
                SceneManager.LoadSceneAsync(sceneName, loadSceneMode);
            }
        }
        else
        {
            foreach (var sceneName in scenesNames)
            {
                SceneManager.LoadScene(sceneName, loadSceneMode);
            }
        }
    }
}
