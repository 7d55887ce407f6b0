/*
 * Shows one card in a pack-opening view and slides it off screen when clicked. Awake caches the
 * tween components, the button and the starting transform. OnEnable puts the card back in that
 * pose each time it is shown. Refresh fills in the card's text and sprites and turns clicking off,
 * so a caller must set isCanClick afterwards before CardOnClick does anything.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
public class PackShow : CardBase
{
	public bool beginTime = false;
	private Button CardBtn;
	public Sprite mImage;

	public TweenPosition CardTweenPos;
	public TweenRotation CardTweenRota;

	private Vector3 mPos;
	private Quaternion mRotation;
	private Vector3 mRota;
	public bool isPlayTween = false;
	private float deltaTime = 0.1f;
	bool isOverstep = false;
	public bool isCanClick = false;

	private void Awake()
	{
		OnAwake();
		CardTweenPos = this.GetComponent<TweenPosition>();
		CardTweenRota = this.GetComponent<TweenRotation>();
		CardBtn = transform.Find("RaceBg/CardBtn").GetComponent<Button>();
		mPos = transform.localPosition;
		mRotation = transform.rotation;
		mRota = transform.localEulerAngles;
		// Rotation tweens run for only 0.1 seconds.
		CardTweenRota.duration = 0.1f;
	}

	protected override void OnAwake()
	{
		base.OnAwake();
	}

	private void OnEnable()
	{
		CardTweenPos.ResetToBeginning();
		CardTweenRota.ResetToBeginning();
		CardTweenPos.from = mPos;
		// Both z endpoints are set to the saved angle, so the rotation tween holds z still until
		// its endpoints are changed.
		CardTweenRota.from.z = mRota.z;
		CardTweenRota.to.z = mRota.z;
		transform.localPosition = mPos;
		transform.rotation = mRotation;
		transform.localEulerAngles = mRota;
		isOverstep = false;
		isPlayTween = false;
	}

	void Start()
	{
		CardBtn.onClick.AddListener(CardOnClick);
	}
	public void Refresh(CardInfo card ,bool b,int index)
	{
		cardInfo = card;
		CostText.text = cardInfo.dCardInfo.Cost + "";
		if (cardInfo.dCardInfo.类型 == 卡牌类型.辅助)
		{
			ATKNumText.enabled = false;
			HPNumText.enabled = false;
			AttackIcon.enabled = false;
			LifeIcon.enabled = false;
		}
		else
		{
			ATKNumText.enabled = true;
			HPNumText.enabled = true;
			AttackIcon.enabled = true;
			LifeIcon.enabled = true;
			ATKNumText.text = cardInfo.攻击 + "";
			HPNumText.text = cardInfo.生命 + "";
		}
		InfoText.text = Regex.Unescape(LanguageTool.GetTextByKey("Desc"+ cardInfo.dCardInfo.ID));
		NameText.text = LanguageTool.GetTextByKey( "Name"+cardInfo.dCardInfo.ID);
		Icon.sprite = CustomResources.GetSpriteByName(cardInfo.dCardInfo.图片精灵);
		Icon.SetNativeSize();
		// Converts the sprite's pivot from pixels to a 0–1 fraction of its rect. For example, a
		// pivot of (128, 64) in a 256×256 rect gives (0.5, 0.25), so the zero anchored position
		// below puts the artwork's own pivot on the anchor.
		Icon.rectTransform.pivot = new Vector2(Icon.sprite.pivot.x / Icon.sprite.rect.size.x, Icon.sprite.pivot.y / Icon.sprite.rect.size.y);
		Icon.rectTransform.anchoredPosition = Vector2.zero;
		RarityIcon.sprite = CustomResources.GetSpriteByName("card_img_rank" + (int)cardInfo.dCardInfo.稀有度);

		RaceBg.sprite = CustomResources.GetSpriteByName("card_bg_0" + (int)cardInfo.dCardInfo.种族);
		RaceDescIcon.sprite = CustomResources.GetSpriteByName("dm_race_img" + (int)cardInfo.dCardInfo.种族);
		RaceDescIcon.SetNativeSize();
		isCanClick = false;
	}

	public void CardOnClick()
	{
		if (isCanClick)
		{
			// Slides the card 1800 units right of its saved position over half a second.
			CardTweenPos.to.x = mPos.x + 1800;
			CardTweenPos.duration = 0.5f;
			CardTweenPos.ResetToBeginning();
			// Old callbacks are cleared first so repeated clicks don't stack finish handlers.
			CardTweenPos.onFinished.Clear();
			CardTweenPos.SetOnFinished(() =>
			{
				isPlayTween = true;
				posFinish();
			});
			CardTweenPos.PlayForward();
		}
	}
	public void posFinish()
	{
		if (ShopControl.Instance != null)
		{
		}
	}

	public void CardReset()
	{
		transform.localPosition = mPos;
		transform.rotation = mRotation;
		CardTweenRota.enabled = false;
		CardTweenPos.onFinished.Clear();
	}
}
