/*
 * Shows one free gift pack. RefreshPack caches the gift bean and fills the labels, the buy button
 * sends a claim for the cached gift's ID, and clicking the pack opens the shop's description box.
 */
using UnityEngine;
using UnityEngine.UI;
using FistNet;

public class UIFragmentPackForm : MonoBehaviour
{
    public Image PackImage;

    public Text PackText;
    public Text RemainCountText;

    public Image TextBg;

    public Button PackBtn;
    public Button BuyPackBtn;

    public Text BuyText;

    T_giftsBean _giftCache;

    void Awake()
    {
    }

    void Start()
    {
        // BuyPack reads _giftCache, so RefreshPack has to run before the button is pressed.
        BuyPackBtn.onClick.AddListener(BuyPack);
    }

    public void BuyPack()
    {
        // Starts the loading tip; the claim reply is handled outside this class.
        MessageTipControl.Instance.BeginLoading();
        Network.Instance.GSLink.SendMsg<int>(MsgType.C2S_领取礼包, _giftCache.Id);
    }

    public void RefreshPack(T_giftsBean gift, int num = 1)
    {
        _giftCache = gift;

        PackText.text = LanguageTool.GetTextByKey(gift.Name);
        RemainCountText.text = LanguageTool.GetTextByKey("可购买次数") + num;

        // IDs 2 and 3 get the same sprite; any other ID keeps the sprite set on the prefab.
        if (gift.Id == 2)
        {
            PackImage.sprite = CustomResources.GetSpriteByName("Shop/shop_pack_zjb");
        }
        else if (gift.Id == 3)
        {
            PackImage.sprite = CustomResources.GetSpriteByName("Shop/shop_pack_zjb");
        }
        transform.localScale = Vector3.one;
        BuyText.text = LanguageTool.GetTextByKey("免费");
    }

    public void OnCardPackClick()
    {
        // The title and description keys are built from the already localised label text plus a
        // suffix.
        ShopControl.Instance.ShowDesc(LanguageTool.GetTextByKey(PackText.text + "标题"), UITool.添加换行符(LanguageTool.GetTextByKey(PackText.text + "描述")));

    }
}
