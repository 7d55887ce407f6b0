/*
 * Same cycling text as TextAni, but keeps the original key in stKey so InitLanguage can relocalize
 * st later. The cycle over ed continues from its current length.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAniEx : MonoBehaviour
{
    public string st;
    public string ed;
    public float delaytime;

    Text uiText;
    int maxnum;
    int shownLength;
    float d;
    string stKey;
    // Use this for initialization
    void Start()
    {
        uiText = GetComponent<Text>();
        maxnum = ed.Length;
        stKey = st;
        st = LanguageTool.GetTextByKey(stKey);
        uiText.text = st;
    }

    // Update is called once per frame
    void Update()
    {
        d += Time.deltaTime;
        if (d < delaytime)
            return;
        d -= delaytime;
        shownLength++;
        if (shownLength > maxnum)
            shownLength = 0;
        uiText.text = string.Format("{0}{1}", st, ed.Substring(0, shownLength));
    }

    /// <summary>
    /// Relies on Start having stored stKey and uiText first.
    /// </summary>
    public void InitLanguage()
    {
        st = LanguageTool.GetTextByKey(stKey);
        uiText.text = st;
    }
}
