/*
 * One stage cell in a chapter detail panel. InitView stores the chapter, stage index and enemy
 * role ids, shows the stage number and the first role's portrait, and picks a background and lock
 * state from saved progress. A click either starts the stage battle through UtilityFunc.GoToFight
 * or shows a locked tip.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChapterRolesPC : MonoBehaviour,IPointerClickHandler
{
    int chapterIds;
    int level;
    int[] roles;

    public Text levelText;
    public Image portraitImg;
    public Image bgImg;

    /// <summary>
    /// Starts unlocked; only InitView's progress check can lock it.
    /// </summary>
    bool canFight = true;

    public void InitView (int chapterID,int stageLevel,int[] roleArr)
    {
        chapterIds = chapterID;
        level = stageLevel;
        roles = roleArr;
        // The stage index is 0-based and the label is 1-based.
        levelText.text = (level + 1).ToString();
        // roleArr must hold at least one id, because its first entry supplies the portrait.
        portraitImg.sprite = UtilityFunc.RoleSprite(roles[0]);

        int savedChapterID = PlayerPrefs.GetInt("playerTxdyChapter");
        int savedChapterLevel = PlayerPrefs.GetInt("playerTxdyChapterLevel");

        // Only the saved chapter and later ones are gated. In the saved chapter the stage at the
        // saved level is highlighted and higher stages are locked; a later chapter is locked
        // whole. Earlier chapters leave every stage open.
        if (chapterIds >= savedChapterID)
        {
            if (level == savedChapterLevel && chapterIds == savedChapterID)
            {
                // The current stage keeps canFight true and only changes its background.
                bgImg.sprite = Resources.Load("Images/Bg/num_bg2", typeof(Sprite)) as Sprite;
            }
            else if (level > savedChapterLevel || chapterIds > savedChapterID)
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
        // The enemy team is rebuilt from the chapter data by stage index rather than taken from
        // roles, and a null result from EnemyTeamSort skips the fight without a message.
        Txdy txdy = FileC.instance.jsonTxdyArr[chapterIds];
        string enemyTeamString = UtilityFunc.StringToStringArray(txdy.fighters)[level];
        int[] enemyTeam = UtilityFunc.EnemyTeamSort(enemyTeamString);
        if (enemyTeam != null)
        {
            Debug.Log("enemyTeam:" + enemyTeam);
            // The -1 pair fills the goods-button and place slots; ContentCellGoodsPC passes the
            // opposite pattern, with -1 in the chapter and level slots.
            UtilityFunc.GoToFight(enemyTeam, -1, -1, chapterIds, level);
        }
    }
}
