/*
 * A single-use message box. ShowMessage sets the texts and shows either the lone OK button or the
 * OK and cancel pair. Pressing any of the buttons destroys the box and clears MessageBox.isShow.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MessageBoxWin : MonoBehaviour
{
    [SerializeField]
    private Button okBtn;
    [SerializeField]
    private Button okBtn2;
    [SerializeField]
    public Button cancelBtn;
    [SerializeField]
    private Text title;
    [SerializeField]
    public Text message;

    void Start()
    {
        okBtn.onClick.AddListener(CloseWin);
        okBtn2.onClick.AddListener(CloseWin);

        cancelBtn.onClick.AddListener(CloseWin);
    }

    public void ShowMessage(string titleInfo, string messageInfo, MessageBoxButtonChoice mode, UnityAction onOkEvent = null, UnityAction onCancelEvent = null)
    { 
        this.title.text = LanguageTool.GetTextByKey(titleInfo);
        this.message.text = UITool.添加换行符(LanguageTool.GetTextByKey(messageInfo));

        // A mode other than Ok or OkAndCancel leaves all three buttons as they are in the prefab.
        if (mode == MessageBoxButtonChoice.Ok)
        {
            this.okBtn2.gameObject.SetActive(true);
            this.okBtn.gameObject.SetActive(false);
            this.cancelBtn.gameObject.SetActive(false);
            // Here and in the OkAndCancel branch, caller callbacks are added before Start adds
            // CloseWin, because MessageBox calls this right after instantiating. The callbacks
            // therefore run before the box is destroyed.
            if (null != onOkEvent)
            {
                this.okBtn2.onClick.AddListener(onOkEvent);
            }
        }

        
        if (mode == MessageBoxButtonChoice.OkAndCancel)
        {
            this.okBtn.gameObject.SetActive(true);
            this.cancelBtn.gameObject.SetActive(true);
            this.okBtn2.gameObject.SetActive(false);

            if (null != onOkEvent)
            {
                this.okBtn.onClick.AddListener(onOkEvent);
            }
            if (null != onCancelEvent)
            {
                this.cancelBtn.onClick.AddListener(onCancelEvent);
            }
        }
    }

    void CloseWin()
    {
        MessageBox.isShow = false;
        Destroy(this.gameObject);
    }
}
