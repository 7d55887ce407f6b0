/*
 * Component that holds one comment entry's player name, comment and card IDs, its support count
 * and a hidden top flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardComment : MonoBehaviour
{
    [HideInInspector]
    public bool isTop;
    public Text PlayerName;
    public int CommmentID;
    public int CardId;
    public int supportValue;

    // Use this for initialization
    void Start()
    {

    }

    public void ClickSupport()
    {

    }
}
