/*
 * Unity component that holds an AI configuration table (AIdatas) in a public field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AIEdit : MonoBehaviour
{
	public AIdatas AI配置表;
}
