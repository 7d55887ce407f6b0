/*
 * Card image that waits fltdelay seconds, then flies over destime seconds from where it stood at
 * 初始化 to edpos, then destroys itself. 初始化 loads the card model's sprite, scale and offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class getcardefc : MonoBehaviour {
    public float destime;
    public float fltdelay;
    public Image sp;
    public SpriteRenderer sr;

    bool flying;
    float flytime;
    Vector2 stpos;
    Vector2 edpos;
    private void Update()
    {
        if(flying)
        {
            if(flytime>destime)
            {
                // Destroy takes effect after the frame, so the final snap to edpos still applies.
                Destroy(gameObject);
                transform.position = edpos;
                return;
            }
            transform.position = Vector2.Lerp(stpos, edpos, flytime / destime);
            // Local z is forced to -40 every frame because the lerp works in 2D.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -40);
            flytime += Time.deltaTime;
        }
        else
        {
            if (fltdelay< 0)
                flying = true;
            fltdelay -= Time.deltaTime;
        }
    }

    internal void 初始化(int iD, Vector2 ed)
    {
        edpos = ed;
        var dc = DBtools.GetCardMod(iD);
        sp.sprite = GameDatas.UseSprite(dc.图片精灵);
        if (sr)
            sr.sprite = sp.sprite;
        sp.SetNativeSize();
        sp.transform.localScale = Vector3.one*(1+dc.ICON缩放比例);
        sp.transform.localPosition = new Vector3(dc.ICON偏移X, dc.ICON偏移Y);
        stpos = transform.position;
    }
}
