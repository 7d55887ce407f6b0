/*
 * Unity component that exposes the card pack configuration array as a serialized field; its Start
 * and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PackDataEdit : MonoBehaviour
{
	/// <summary>
	/// 卡包配置表
	/// </summary>
	[SerializeField]
	public CardPackConfig[] 卡包配置表;
	void Start ()
	{

	}

	void Update ()
	{

	}
}
