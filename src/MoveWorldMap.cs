/*
 * Turns a horizontal swipe on the world map into a page change: the x position at drag start is
 * compared with the one at drag end, and the map snaps back to x 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveWorldMap : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler {
    private RectTransform mapRect;

    float beginX = 0;
    float endX = 0;

    // Use this for initialization
    void Start () {
        mapRect = GetComponent<RectTransform>();
	}
	
    public void OnEndDrag(PointerEventData eventData) {
        endX = mapRect.anchoredPosition.x;
        mapRect.anchoredPosition = new Vector2(0,mapRect.anchoredPosition.y);
        //往左滑动
        if (endX - beginX > 50) {
            WorldMap.Instance.PrevMap(false);
        }else if (endX - beginX < -50) {
            WorldMap.Instance.NextMap(false);
        }


        mapRect.anchoredPosition = new Vector2(0, mapRect.anchoredPosition.y);
    }

    public void OnDrag(PointerEventData eventData) {
    }

    public void OnBeginDrag(PointerEventData eventData) {
        beginX = mapRect.anchoredPosition.x;
    }


}
