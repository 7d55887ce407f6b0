/*
 * Unity component that holds the miscellaneous game configuration (MiscGameData) in a public
 * field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MiscEdit : MonoBehaviour
{
    public MiscGameData 杂项配置表;
}
