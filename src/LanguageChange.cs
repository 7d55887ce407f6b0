/*
 * Sets the attached Text on Start to the localized string for key, with escape sequences turned
 * into real characters.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LanguageChange : MonoBehaviour {
	[SerializeField]
	private string key;
	// Use this for initialization
	void Start () {
		GetComponent<Text>().text = UITool.添加换行符(LanguageTool.GetTextByKey(key));
	}
}
