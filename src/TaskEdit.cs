/*
 * Unity component that exposes the task configuration array as a serialized field; its Start and
 * Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TaskEdit : MonoBehaviour
{
	/// <summary>
	/// 任务配置表
	/// </summary>
	[SerializeField]
	public GameDatas.TaskConfig[] 任务配置表;
	void Start ()
	{

	}

	void Update ()
	{

	}
}
