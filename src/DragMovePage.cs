/*
 * Forwards pointer drag and drag-end events on this object to the CardControl singleton, passing
 * the event data along while dragging.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class DragMovePage : MonoBehaviour, IDragHandler, IEndDragHandler
{
    #region IEndDragHandler implementation

    public void OnEndDrag (PointerEventData eventData)
    {
        CardControl.Instance.DragWithPageEnd ();
    }

    #endregion

    #region IDragHandler implementation

    public  void OnDrag (PointerEventData eventData)
    {
        CardControl.Instance.DragWithPage (eventData);
    }

    #endregion

}
