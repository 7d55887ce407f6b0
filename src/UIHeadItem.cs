/*
 * Shows one avatar cell. SetIcon binds a HeadData and its config, shows the sprite named after the
 * config's CardId and scales it by Size, or hides the cell when given null. RefreshHeadColor dims
 * an avatar the player does not own to dark grey, RefreshUse toggles the in-use label, and a click
 * broadcasts this cell for the head preview.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeadItem : MonoBehaviour
{
    public Image background;
    public Image icon;
    public Text iconText;
    public GameObject effectObj;

    public T_headBean CfgInfo;
	public HeadData Data;
    
	static Color color = new Color(0.21f,0.21f,0.21f);

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void RefreshHeadColor(bool isHave = true)
    {
        if (isHave)
        {
            background.color =Color.white; 
            icon.color = Color.white;
        }
        else
        {
            background.color = color;
            icon.color = color;
        }
    }
	public void RefreshUse(bool isUse)
	{
		if (isUse) {
			iconText.enabled=true;
		} else {
			iconText.enabled=false;
		}
	}
    public void SetIcon(HeadData info)
    {
		if (info != null) {
            Data = info;
			CfgInfo = info.headCfg;
			if (!gameObject.activeSelf) {
				gameObject.SetActive (true);
			}
			// The in-use label is hidden on each bind, so it has to be set after SetIcon.
			RefreshUse(false);
			
			
			icon.sprite = CustomResources.GetSpriteByName(info.headCfg.CardId.ToString());
			icon.SetNativeSize();
			// Size is a percentage applied after SetNativeSize: 150 gives a scale of 1.5 on all
			// axes.
			icon.transform.localScale = new Vector3(info.headCfg.Size/100f,info.headCfg.Size/100f,info.headCfg.Size/100f);
            
		} else {
			Data=null;
			CfgInfo=null;
			gameObject.SetActive(false);	
		}
		
    }

	public void OnClick()
    {
        // The cell passes itself, so listeners can read its Data and CfgInfo.
        Singleton<EventManager>.Instance.Broadcast(UIEventDefine.UIRefreshHeadPreview,this);
    }
}
