// Part of the host program that plays the Unity player: the prefab table's entries for the deck
// manager, the card detail and the card pieces (UI/UICardManagerForm, UI/UIShowCardDetailForm,
// UI/UICardPieceForm, CardDetail): the scripts, the card slots and filters their arrays hold, and
// the drag events the inspector wires. The deck column stands right of the collection, as
// MoveCardInfo's drop test (x past the deck list) expects.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class CardPrefabs
{
    public static void Register()
    {
        Resources.Prefabs["Prefabs/UI/UICardManagerForm"] = p =>
        {
            CardControl form = p.AddComponent<CardControl>();
            form.DeckGroupTrans.localPosition = form.CardInGroupTrans.localPosition = new Vector3(900, 0, 0);
            form.CardInDeckGroupLayout = form.CardInGroupTrans.gameObject.AddComponent<VerticalLayoutGroup>();
            form.displayCardList = Cards(p.transform.Find("Cards"), CardControl.CardRowNum, true);
            form.mManaFilterList = ManaFilters(p.transform.Find("ManaList"));
            p.transform.Find("MoveCardInfo").gameObject.AddComponent<MoveCardInfo>();
        };
        Resources.Prefabs["Prefabs/CardDetail"] = p =>
        {
            p.AddComponent<CardInDeck>();
            p.AddComponent<TweenPosition>();
        };
        Resources.Prefabs["Prefabs/UI/UIShowCardDetailForm"] = p =>
        {
            ShowCardDetail detail = p.AddComponent<ShowCardDetail>();
            detail.CardCommonArray = Enumerable.Range(1, 3)
                .Select(i => detail.MainFace.transform.Find("Recommend" + i).gameObject.AddComponent<CardCommon>()).ToArray();
        };
        Resources.Prefabs["Prefabs/UI/UICardPieceForm"] = p =>
        {
            Cards(p.transform.Find("CardShow/GroupBG/CardGroup"), 8, false);
            ManaFilters(p.transform.Find("CardShow/ManaList"));
            p.AddComponent<UICardPieceForm>();
        };
    }

    /// <summary>Card slots named 0, 1, ... as CardOfPlayer reads its row from its name.</summary>
    static CardOfPlayer[] Cards(Transform parent, int count, bool draggable)
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            GameObject card = parent.Find(i.ToString()).gameObject;
            if (draggable) card.AddComponent<InspectorDrag>();
            return card.AddComponent<CardOfPlayer>();
        }).ToArray();
    }

    /// <summary>The cost filters: all (-1), up to 1, 2 to 5, 6 and more; named by their index.</summary>
    static ManaFilter[] ManaFilters(Transform parent)
    {
        return new[] { -1, 1, 2, 3, 4, 5, 6 }.Select(i =>
        {
            ManaFilter f = parent.Find(i < 0 ? "All" : i.ToString()).gameObject.AddComponent<ManaFilter>();
            f.ManaFilterIndex = i;
            return f;
        }).ToArray();
    }
}

/// <summary>
/// An EventTrigger's entries as the inspector sets them: each drag event calls the method of that
/// name on the object's own game scripts (with the event data when the method takes it).
/// </summary>
public class InspectorDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public void OnBeginDrag(PointerEventData data) => Send("OnBeginDrag", data);
    public void OnDrag(PointerEventData data) => Send("OnDrag", data);
    public void OnEndDrag(PointerEventData data) => Send("OnEndDrag", data);

    void Send(string method, BaseEventData data)
    {
        foreach (MonoBehaviour script in GetComponents<MonoBehaviour>().Where(s => s != this))
        {
            MethodInfo m = script.GetType().GetMethod(method, new[] { typeof(BaseEventData) }) ?? script.GetType().GetMethod(method, System.Type.EmptyTypes);
            m?.Invoke(script, m.GetParameters().Length == 1 ? new object[] { data } : null);
        }
    }
}
