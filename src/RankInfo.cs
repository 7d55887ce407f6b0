/*
 * Draws one leaderboard row from a 排行榜单位. The list owner calls Refresh with the entry, its 1-based
 * place and the board type. Every type shows the 段位 page and hides the 金库 and 周赛 pages. Places 1
 * to 3 get a medal sprite and later places get the number, and the rank name, in-rank score and
 * frame icon are all derived from the entry's 分数.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rows are pooled and reused across boards and places, so every Refresh call rewrites the name,
/// the rank texts and the icon.
/// </summary>
public class RankInfo : MonoBehaviour
{
    public Text RankIdText;
    public Text NameText;       //玩家名称

    public Text 段位;        //段位等级
    public Text 段位分;      //段位分数
	public Image Icon;
    public Image AwardIcon;
    public RectTransform imageRect;

    /// <summary>
    /// Refresh only ever switches this 段位 page on; the 金库 and 周赛 pages are always turned off here.
    /// </summary>
    public GameObject 段位页面;
    public GameObject 金库页面;
    public GameObject 周赛页面;

    public Text 金库Name;
    public Text 金库胜场;

    public Text 周赛排名;
    public Text 周赛名称;
    public Text 周赛勋章;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// rank is the 1-based place. The four NewRankType cases run identical steps, so a change to
    /// one must be copied to the others; a type outside these four changes nothing.
    /// </summary>
    public void Refresh(排行榜单位 tempRank, int rank, NewRankType type)
    {
        switch (type)
        {
            case NewRankType.NewPlayerRank:
                段位页面.SetActive(true);
                金库页面.SetActive(false);
                周赛页面.SetActive(false);
                // Places 1, 2 and 3 get the first, second and third medal sprites, and the number
                // text is switched off.
                switch (rank)
			    {
				    case 1:
					    AwardIcon.enabled = true;
					    AwardIcon.sprite = CustomResources.GetSpriteByName("UI/first");
					    RankIdText.enabled = false;
					    break;
				    case 2:
					    AwardIcon.enabled = true;
					    AwardIcon.sprite = CustomResources.GetSpriteByName("UI/second");
					    RankIdText.enabled = false;
					    break;
				    case 3:
					    AwardIcon.enabled = true;
					    AwardIcon.sprite = CustomResources.GetSpriteByName("UI/third");
					    RankIdText.enabled = false;
					    break;
				    // From place 4 on, the medal is hidden and the place is written as text.
				    default:
					    AwardIcon.enabled = false;
					    RankIdText.enabled = true;
					    RankIdText.text = rank.ToString ();
					    break;
			    }
                NameText.text = tempRank.名称;
                // The grade comes from the entry's 分数, and the caps of that grade and of the grade
                // below bound its score range.
                int tempPlayerGrade = Player.获取玩家段位(tempRank.分数);
                int tempMaxGrade = Player.获取段位分数上限(tempPlayerGrade);
                int tempMinGrade = Player.获取段位分数上限(tempPlayerGrade - 1);
                段位.text = Player.获取段位名称(tempPlayerGrade);
                // In-rank score: with caps of 200 below and 500 for the grade, a 分数 of 350 shows
                // 150; a 分数 at or above 500 shows the amount over 500 instead.
                段位分.text = tempRank.分数 >= tempMaxGrade ? tempRank.分数 - tempMaxGrade + "" : tempRank.分数 - tempMinGrade + "";
                // The frame sprite is picked from the same grade as the rank name.
                Icon.sprite = UITool.获取段位框(tempPlayerGrade);
                break;
            // Expert board: same steps as the novice board above.
            case NewRankType.OldPlayerRank:
                段位页面.SetActive(true);
                金库页面.SetActive(false);
                周赛页面.SetActive(false);
                switch (rank)
                {
                    case 1:
                        AwardIcon.enabled = true;
                        AwardIcon.sprite = CustomResources.GetSpriteByName("UI/first");
                        RankIdText.enabled = false;
                        break;
                    case 2:
                        AwardIcon.enabled = true;
                        AwardIcon.sprite = CustomResources.GetSpriteByName("UI/second");
                        RankIdText.enabled = false;
                        break;
                    case 3:
                        AwardIcon.enabled = true;
                        AwardIcon.sprite = CustomResources.GetSpriteByName("UI/third");
                        RankIdText.enabled = false;
                        break;
                    default:
                        AwardIcon.enabled = false;
                        RankIdText.enabled = true;
                        RankIdText.text = rank.ToString();
                        break;
                }
                NameText.text = tempRank.名称;
                // Each case needs fresh variable names because all sections of a C# switch share
                // one scope.
                int tempPlayerGrades = Player.获取玩家段位(tempRank.分数);
                int tempMaxGrades = Player.获取段位分数上限(tempPlayerGrades);
                int tempMinGrades = Player.获取段位分数上限(tempPlayerGrades - 1);
                段位.text = Player.获取段位名称(tempPlayerGrades);
                段位分.text = tempRank.分数 >= tempMaxGrades ? tempRank.分数 - tempMaxGrades + "" : tempRank.分数 - tempMinGrades + "";
                Icon.sprite = UITool.获取段位框(tempPlayerGrades);
                break;
            // Weekly novice board, also drawn on the 段位 page with the same medal and grade steps.
            case NewRankType.NewPlayerWeekRank:
                段位页面.SetActive(true);
                金库页面.SetActive(false);
                周赛页面.SetActive(false);
                switch (rank)
                {
                    case 1:
                        AwardIcon.enabled = true;
                        AwardIcon.sprite = CustomResources.GetSpriteByName("UI/first");
                        RankIdText.enabled = false;
                        break;
                    case 2:
                        AwardIcon.enabled = true;
                        AwardIcon.sprite = CustomResources.GetSpriteByName("UI/second");
                        RankIdText.enabled = false;
                        break;
                    case 3:
                        AwardIcon.enabled = true;
                        AwardIcon.sprite = CustomResources.GetSpriteByName("UI/third");
                        RankIdText.enabled = false;
                        break;
                    default:
                        AwardIcon.enabled = false;
                        RankIdText.enabled = true;
                        RankIdText.text = rank.ToString();
                        break;
                }
                NameText.text = tempRank.名称;
                int tempPlayerGradesw = Player.获取玩家段位(tempRank.分数);
                int tempMaxGradesw = Player.获取段位分数上限(tempPlayerGradesw);
                int tempMinGradesw = Player.获取段位分数上限(tempPlayerGradesw - 1);
                段位.text = Player.获取段位名称(tempPlayerGradesw);
                段位分.text = tempRank.分数 >= tempMaxGradesw ? tempRank.分数 - tempMaxGradesw + "" : tempRank.分数 - tempMinGradesw + "";
                Icon.sprite = UITool.获取段位框(tempPlayerGradesw);
                break;
            // Weekly expert board, same steps again.
            case NewRankType.OldPlayerWeekRank:
                段位页面.SetActive(true);
                金库页面.SetActive(false);
                周赛页面.SetActive(false);
                switch (rank)
                {
                    case 1:
                        AwardIcon.enabled = true;
                        AwardIcon.sprite = CustomResources.GetSpriteByName("UI/first");
                        RankIdText.enabled = false;
                        break;
                    case 2:
                        AwardIcon.enabled = true;
                        AwardIcon.sprite = CustomResources.GetSpriteByName("UI/second");
                        RankIdText.enabled = false;
                        break;
                    case 3:
                        AwardIcon.enabled = true;
                        AwardIcon.sprite = CustomResources.GetSpriteByName("UI/third");
                        RankIdText.enabled = false;
                        break;
                    default:
                        AwardIcon.enabled = false;
                        RankIdText.enabled = true;
                        RankIdText.text = rank.ToString();
                        break;
                }
                NameText.text = tempRank.名称;
                int tempPlayerGradesx = Player.获取玩家段位(tempRank.分数);
                int tempMaxGradesx = Player.获取段位分数上限(tempPlayerGradesx);
                int tempMinGradesx = Player.获取段位分数上限(tempPlayerGradesx - 1);
                段位.text = Player.获取段位名称(tempPlayerGradesx);
                段位分.text = tempRank.分数 >= tempMaxGradesx ? tempRank.分数 - tempMaxGradesx + "" : tempRank.分数 - tempMinGradesx + "";
                Icon.sprite = UITool.获取段位框(tempPlayerGradesx);
                break;
        }
    }
}
