/*
 * One entry in the PvP deck picker, bound to the 套牌 in deck. Refresh copies the deck's name, power
 * and race icons into the UI, and 刷新战斗力颜色 tints the power text by match type. A click passes 套牌编号
 * to PvpControl.SelectDeck, and 被选中 and 未被选中 switch between the highlighted look and the framed
 * look.
 */
using UnityEngine;
using UnityEngine.UI;

public class PvpDeck : MonoBehaviour
{
	/// <summary>
	/// Stays -1 until it is set; this is the value sent to PvpControl on click.
	/// </summary>
	public int 套牌编号 = -1;		// 卡组列表中的编号
	
	// UI
	public Text textDeckName;
	public Image imageHighlight;
	public Button buttonDeck;

	public Image imageFrame;
 
	public Image imageDeckRace1;
	public Image imageDeckRace2;
	public Text textDeckRace1;
	public Text textDeckRace2;
	
	public Text textSelected;
	public Text attackValueText;
	private Color32 redColor;

	public 套牌 deck;

	void Awake() {
		redColor = new Color32 (221, 47, 47, 255);
	}

	void Start () {
		textSelected.text = LanguageTool.GetTextByKey("出战卡组");
        buttonDeck.onClick.AddListener(DeckOnClick);
	}

	/// <summary>
	/// deck must be assigned before this runs. Both branches of each race check set the icon's
	/// active state, so a reused entry never keeps an old race icon.
	/// </summary>
	public void Refresh () {
		textDeckName.text = deck.名称;
		attackValueText.text = deck.战斗力 + string.Empty;
		//种族编号从0开始，-1代表没有种族
		if (deck.种族1 >= 0) {
			imageDeckRace1.sprite = CustomResources.GetSpriteByName ("RaceIcons/btn_race_img" + deck.种族1 + "_L");
			textDeckRace1.text = deck.Race1Num.ToString ();
			imageDeckRace1.gameObject.SetActive (true);
		} else {
			imageDeckRace1.gameObject.SetActive (false);
		}
		if (deck.种族2 >= 0) {
			imageDeckRace2.sprite = CustomResources.GetSpriteByName ("RaceIcons/btn_race_img" + deck.种族2 + "_L");
			textDeckRace2.text = deck.Race2Num.ToString ();
			imageDeckRace2.gameObject.SetActive (true);
		} else {
			imageDeckRace2.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Red only when the deck's 战斗力 is below GameDatas.clientGameData.积分赛要求战力 and the match type is
	/// 段位赛; every other case resets the text to white.
	/// </summary>
	public void 刷新战斗力颜色(匹配类型枚举 Frame){
		if (deck.战斗力 < GameDatas.clientGameData.积分赛要求战力 && Frame == 匹配类型枚举.段位赛) {
			attackValueText.color = redColor;
		} else {
			attackValueText.color = Color.white;
		}

	}

	//点击对应的套牌编号
	public void DeckOnClick () {
		PvpControl.Instance.SelectDeck(套牌编号);
	}

	public void 被选中 () {
		imageHighlight.gameObject.SetActive (true);
		imageFrame.enabled = false;
		textDeckName.fontSize = 44;
		textDeckName.color = Color.white;
	}

	public void 未被选中 () {
		imageHighlight.gameObject.SetActive (false);
		textDeckName.fontSize = 40;
		imageFrame.enabled = true;
		textDeckName.color = new Color32 (225, 183, 124, 255);
	}

	public void OnDestroy () {
		System.GC.Collect ();
	}

}
