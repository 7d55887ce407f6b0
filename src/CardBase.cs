/*
 * Finds a card face's images and texts by fixed child paths under Bg when the object wakes, so
 * that subclasses can fill them in.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardBase : MonoBehaviour
{
    protected Image RaceBg;
    protected Image Icon;

    protected Image RarityIcon, RaceIcon, RaceDescIcon;
    protected Image AttackIcon;
    protected Image LifeIcon;

    protected Text NameText, InfoText, CountText, CostText, ATKNumText, HPNumText;

    public CardInfo cardInfo; 

    void Awake()
    {
        OnAwake();
    }

    protected virtual void OnAwake()
    {
        gameObject.SetActive(true);
        // A missing child throws and is only logged. Fields assigned before the failing path stay
        // set and the rest stay null, so the hierarchy must match these names exactly.
        try
        {
            Transform Pos = transform.Find("Bg");

            RaceBg = Pos.Find("RaceBg").GetComponent<Image>();
            // Icon sits two levels under RaceBg, at IconPos/Icon. CardCommon later places it
            // relative to IconPos.
            Icon = ((RaceBg.transform.Find("IconPos")).Find("Icon")).GetComponent<Image>();
            RaceDescIcon = Pos.Find("DescIcon").Find("Race").GetComponent<Image>();
                       
            RarityIcon = Pos.Find("RarityIcon").GetComponent<Image>();
            InfoText = Pos.Find("Info").GetComponent<Text>();
            NameText = RarityIcon.transform.Find("Name").GetComponent<Text>();
            AttackIcon = Pos.Find("AttackIcon").GetComponent<Image>();
            ATKNumText = AttackIcon.transform.Find("Attack").GetComponent<Text>();
            LifeIcon = Pos.Find("DefendIcon").GetComponent<Image>();
            HPNumText = LifeIcon.transform.Find("Life").GetComponent<Text>();
            CostText = RarityIcon.transform.Find("CostIcon").Find("Cost").GetComponent<Text>();
            RaceIcon = Pos.Find("Race").GetComponent<Image>();
        }
        catch (System.Exception err)
        {
            Debug.Log("获取组件失败" + err.Message);
        }      
    }

    void Start()
    {

    }

}
