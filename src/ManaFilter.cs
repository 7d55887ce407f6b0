/*
 * Drives one mana-cost filter button: Start caches its Button, Image and child Text and loads a
 * highlighted and a plain sprite, and an index of -1 starts highlighted. A click highlights the
 * button and reports ManaFilterIndex through SelectMana. CancelSelect restores the plain sprite
 * and dims the button to 0.7 alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class ManaFilter : MonoBehaviour {
    public Action<int> SelectMana;
    public int ManaFilterIndex;
    #region 组件
    public Button ManaBtn;
    Image ManaImage;
    ColorBlock BtnColor;
    Color cacheColor;
    Text numText;
    Sprite mManaImage;
    Sprite mSelfImage;
    #endregion
    void Start()
    {
        ManaBtn = gameObject.GetComponent<Button>();
        ManaImage = gameObject.GetComponent<Image>();
        numText = transform.Find("Text").GetComponent<Text>();
        ManaBtn.onClick.AddListener(FilterCard);
        mManaImage = CustomResources.GetSpriteByName("UI/dm_btncost_l");

        // Dimmed tint used by CancelSelect: white at 70% opacity.
        cacheColor = new Color(1f, 1f, 1f, 0.7f);
        mSelfImage = CustomResources.GetSpriteByName("UI/dm_btncost_n");
        if (ManaFilterIndex == -1)
        {
            ManaImage.sprite = mManaImage;
            // ColorBlock is a struct, so the copy must be edited and assigned back to
            // ManaBtn.colors for the change to take effect.
            BtnColor = ManaBtn.colors;
            BtnColor.normalColor = Color.white;
            ManaBtn.colors = BtnColor;
            ManaImage.color = Color.white;
            numText.color = Color.white;
        }
    }
    public void FilterCard()
    {
        ManaImage.sprite = mManaImage;
        BtnColor = ManaBtn.colors;
        BtnColor.normalColor = Color.white;
        ManaBtn.colors = BtnColor;
        ManaImage.color = Color.white;
        numText.color = Color.white;
        // SelectMana is optional; with no subscriber a click only changes the button's own look.
        if (SelectMana != null)
        {
            SelectMana(ManaFilterIndex);
        }
    }
    public void CancelSelect()
    {
        ManaImage.sprite = mSelfImage;
        BtnColor = ManaBtn.colors;
        BtnColor.normalColor = cacheColor;
        ManaBtn.colors = BtnColor;
        ManaImage.color = cacheColor;
        numText.color = cacheColor;
    }
}
