/*
 * Shows a popup that reports a combined card: ShowMessage sets the text and the CardCommon
 * preview, and the OK button hides the popup and asks GameMain to refresh the card-piece UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePieceResult : MonoBehaviour
{
    Text messageText;
    CardCommon card;

    void Awake()
    {
        transform.Find("Image/Ok_Button").GetComponent<Button>().onClick.AddListener(CloseWin);
        messageText = transform.Find("Image/Message_Text").GetComponent<Text>();
        card = transform.Find("Image/Frame/CardCommon").GetComponent<CardCommon>();
    }

    void Start()
    {
        
    }

    public void ShowMessage(int cardID,string message = "")
    {
        string cardName = UITool.getCardNameWithColor(cardID);
        // Any message other than the empty default replaces the localized text built from the
        // colored card name.
        if (message != string.Empty)
        {
            messageText.text = message;
        }
        else
        {
            messageText.text = LanguageTool.GetTextByKey("恭喜你成功合成", cardName);
        }
        
        card.Refresh(cardID, -1);
    }

    void CloseWin()
    {
        gameObject.SetActive(false);
        GameMain.Instance.UpdateCardPieceUI();
    }
}
