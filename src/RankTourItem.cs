/*
 * Fills one ranking row's UI: Refresh writes the rank, name and win count into its Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankTourItem : MonoBehaviour
{

    public Text RankText;
    public Text NameText;
    public Text winNumText;
    public Image RankIcon;
    void Start()
    {

    }

    public void Refresh(string name, int winNum, int rank)
    {
        // Every call hides the icon and shows the numeric rank, whatever the rank value.
        RankIcon.enabled = false;
        RankText.enabled = true;
        RankText.text = rank.ToString();
        NameText.text = name;
        winNumText.text = winNum.ToString();
    }
}
