/*
 * Panel for one deck's details: it shows the name and race icons, and renames, deletes or copies
 * the deck through CardControl using deckIndex. Refresh must run first so that deckIndex and
 * deckInfo point at the right deck. Awake finds the dialog tween and mask button under
 * CardControl.Instance, so CardControl must exist before this panel wakes. ShowDialog and
 * HideDialog slide the rename dialog in and out, with the mask button catching outside clicks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DeckDetail : MonoBehaviour
{
    /// <summary>
    /// Instance falls back to FindObjectOfType until Awake runs; Awake then sets it to this object.
    /// </summary>
    private static DeckDetail _Instance;
    public static DeckDetail Instance 
    {
        get 
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<DeckDetail>();
            }
            return _Instance; 
        }
    }
    public Button NameBtn;
    public Button DeleteDeckBtn;
    public Button CopyBtn;
    private TweenPosition dialogTween;
    public InputField ChangeNameInput;
    public Text DeckNameText;
    public Image DeckIamge;
    public Image Race1Icon;
    public Image Race2Icon;
    public Text Race1NumText;
    public Text Race2NumText;
    public 套牌 deckInfo;
    public int deckIndex;
    public Button MaskBtn;
    private string mDeckName = string.Empty;
    // Use this for initialization
    void Awake()
    {
        _Instance = this;
        Transform dialog = CardControl.Instance.transform.Find("DeckDetail/Dialog/Bg");
        dialogTween = dialog.GetComponent<TweenPosition>();

        // Overwrites any mask button assigned in the Inspector with the one found by path.
        MaskBtn =  CardControl.Instance.transform.Find("DeckDetail/MaskBtn").GetComponent<Button>();
    }

    void Start()
    {
        MaskBtn.gameObject.SetActive(false);

        NameBtn.onClick.AddListener(ShowDialog);
        ChangeNameInput.onEndEdit.AddListener(ChangeName);
        DeleteDeckBtn.onClick.AddListener(RemoveDeck);
        CopyBtn.onClick.AddListener(CopyDeck);

        MaskBtn.onClick.AddListener(HideDialog);
    }

    public void Refresh(套牌 deck, int index)
    {
        deckInfo = deck;
        deckIndex = index;
        ChangeNameInput.text = deckInfo.名称;
        DeckNameText.text = deckInfo.名称;
        // Same layout as the deck slot: a lone race goes in the Race2 slot.
        if (deckInfo.种族2>=0)
        {
            Race2Icon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img"+deckInfo.种族2+"_L");
            Race2Icon.gameObject.SetActive(true);

            Race1Icon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img"+deckInfo.种族1+"_L");
            Race1Icon.gameObject.SetActive(true);
            Race1NumText.text = deckInfo.Race1Num+"";
            Race2NumText.text = deckInfo.Race2Num+"";
        }
        else if (deckInfo.种族1 >= 0)
        {
            Race2Icon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + deckInfo.种族1 + "_L");
            Race2NumText.text = deckInfo.Race1Num + "";
            Race2Icon.gameObject.SetActive(true);
            Race1Icon.gameObject.SetActive(false);
        }
        else
        {
            Race2Icon.gameObject.SetActive(false);
            Race1Icon.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The first list entry goes in Race1 and the second in Race2. Entries beyond two are ignored,
    /// and a null or empty list hides both icons.
    /// </summary>
    public void RefreshRace(List<int> raceList,int race1Num,int race2Num)
    {
        if (raceList!=null && raceList.Count >0)
        {
            if (raceList.Count > 1)
            {
                Race1Icon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img"+raceList[0]+"_L");
                Race1NumText.text = race1Num+"";
                Race1Icon.gameObject.SetActive(true);

                Race2Icon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + raceList[1] + "_L");
                Race2NumText.text = race2Num + "";
                Race2Icon.gameObject.SetActive(true);
            }
            else if(raceList.Count == 1)
            {
                Race2Icon.sprite = CustomResources.GetSpriteByName("RaceIcons/btn_race_img" + raceList[0] + "_L");
                Race2NumText.text = race1Num + "";
                Race2Icon.gameObject.SetActive(true);
                Race1Icon.gameObject.SetActive(false);
            }
        }
        else
        {
            Race2Icon.gameObject.SetActive(false);
            Race1Icon.gameObject.SetActive(false);
        }
    }

    public void ChangeName(string name)
    {
        // A blank or whitespace-only name becomes the localized 未命名套牌. Other names are saved
        // untrimmed, so " A " stays as it is.
        if (string.IsNullOrEmpty(name.Trim()))
        {
            name = LanguageTool.GetTextByKey("未命名套牌");
        }

       
        if (CardControl.Instance!=null)
        {
            CardControl.Instance.SaveDeckName(name, deckIndex);
        }
    }

    public void RemoveDeck()
    {
        if (CardControl.Instance!=null)
        {
            CardControl.Instance.RemoveDeckOnClick(deckIndex);
        }
    }

    public void CopyDeck()
    {
        if (CardControl.Instance != null)
        {
            // isCopy is set before DeckConfirmOnClick so that the call sees it.
            CardControl.Instance.isCopy = true;
            CardControl.Instance.DeckConfirmOnClick();
        }
    }

    public void ShowDialog()
    {
        dialogTween.enabled = true;
        dialogTween.PlayForward();
        // The mask shows together with the dialog, and clicking it runs HideDialog.
        MaskBtn.gameObject.SetActive(true);
    }

    public void HideDialog()
    {
        dialogTween.PlayReverse();
        MaskBtn.gameObject.SetActive(false);
    }
}
