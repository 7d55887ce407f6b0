/*
 * Holds one race row's icon, layout and pooled card views, which BoxDeckbd fills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoxRaceDeckList : MonoBehaviour
{
    public Image RaceIcon;
    public List<BoxDeckCardCtl> 卡组中列表 = new List<BoxDeckCardCtl>();
    public HorizontalLayoutGroup layout;

}
