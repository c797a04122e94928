using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One stage cell in the chapter detail. It can start a fight or tell the player the stage is
/// locked.
/// </summary>
public class ChapterRolesPC : MonoBehaviour,IPointerClickHandler
{
    int chapterIds;
    int level;
    int[] roles;

    public Text levelText;
    public Image portraitImg;
    public Image bgImg;

    bool canFight = true;

    public void InitView (int chapterID,int preLevel,int[] roleArr)
    {
        chapterIds = chapterID;
        level = preLevel;
        roles = roleArr;
        levelText.text = (level + 1).ToString();
        portraitImg.sprite = UtilityFunc.RoleSprite(roles[0]);

        int chapterId = PlayerPrefs.GetInt("playerTxdyChapter");
        int chapterLevel = PlayerPrefs.GetInt("playerTxdyChapterLevel");

        // Only the saved chapter and later ones are gated. In the saved chapter the stage at the
        // saved level is highlighted and higher stages are locked; a later chapter is locked
        // whole. Earlier chapters leave every stage open.
        if (chapterIds >= chapterId)
        {
            if (level == chapterLevel && chapterIds == chapterId)
            {
                bgImg.sprite = Resources.Load("Images/Bg/num_bg2", typeof(Sprite)) as Sprite;
            }
            else if (level > chapterLevel || chapterIds > chapterId)
            {
                canFight = false;
                bgImg.sprite = Resources.Load("Images/Bg/num_bg3", typeof(Sprite)) as Sprite;
            }
        }
    }

    public void OnPointerClick (PointerEventData eventData)
    {
        if (canFight)
        {
            Fighting();
        }
        else
        {
            UtilityFunc.ShowTip("不可挑战", "请先通过前面的关卡", UtilityFunc.TopViewTrans());
        }
    }

    void Fighting ()
    {
        Txdy txdy = FileC.instance.jsonTxdyArr[chapterIds];
        string preEnemyTeam = UtilityFunc.StringToStringArray(txdy.fighters)[level];
        int[] enemyTeam = UtilityFunc.EnemyTeamSort(preEnemyTeam);
        // If EnemyTeamSort returns null, the tap does nothing.
        if (enemyTeam != null)
        {
            Debug.Log("enemyTeam:" + enemyTeam);
            // The two -1s after the team mark a chapter fight. ContentCellGoodsPC passes its own
            // ids there and -1 in the last two slots.
            UtilityFunc.GoToFight(enemyTeam, -1, -1, chapterIds, level);
        }
    }
}
