/*
 * A reusable go-to prompt. ShowAward clears old go listeners, then registers the caller's action
 * followed by CloseBox, so pressing Go runs the action and hides the form. Cancel only hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIMessagGoFaceForm : MonoBehaviour
{

    [SerializeField]
    private Button GoBtn;
    [SerializeField]
    public Button cancelBtn;
    [SerializeField]
    private Text title;
    [SerializeField]
    public Text message;

    // Use this for initialization
    void Start()
    {
        cancelBtn.onClick.AddListener(CloseBox);
    }

    public void ShowAward(string infoStr, UnityAction goEvent)
    {
        GoBtn.onClick.RemoveAllListeners();
        GoBtn.onClick.AddListener(goEvent);
        GoBtn.onClick.AddListener(CloseBox);
        message.text = infoStr;
    }

    public void CloseBox()
    {
        this.gameObject.SetActive(false);
    }
}
