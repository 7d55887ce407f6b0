/*
 * A card on the limited-event draft screen (BoxDeckbd): a new card out of the box, or a card of
 * the 20-card deck. Its drags are reported to BoxDeckbd through OnBeginDarg/OnEndDarg.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class BoxDeckCardCtl : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public CardCommon card;
	public int CardID;
	public Action<BoxDeckCardCtl> OnBeginDarg;
	public Action<BoxDeckCardCtl> OnEndDarg;

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (OnBeginDarg != null) OnBeginDarg(this);
	}

	public void OnDrag(PointerEventData eventData)
	{
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (OnEndDarg != null) OnEndDarg(this);
	}

	//新卡放入卡组: BoxDeckbd 随后按存档重画卡组
	public void 自动放入()
	{
		gameObject.SetActive(false);
	}

	public void 获得新卡动画(Vector3 起点, float 延迟)
	{
		StartCoroutine(飞入(起点, 延迟));
	}

	IEnumerator 飞入(Vector3 起点, float 延迟)
	{
		Vector3 终点 = card.transform.localPosition;
		card.transform.position = 起点;
		yield return new WaitForSeconds(延迟);
		Vector3 from = card.transform.localPosition;
		for (float t = 0; t < 0.3f; t += Time.deltaTime)
		{
			card.transform.localPosition = Vector3.Lerp(from, 终点, t / 0.3f);
			yield return null;
		}
		card.transform.localPosition = 终点;
	}
}
