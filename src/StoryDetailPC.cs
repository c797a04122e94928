/*
 * Shows one season story entry from FileC.instance.jsonStoryArr, with a prize button and a close
 * button. InitView must run first: it checks the index, fills the title and content, adds the
 * listeners and picks the prize button sprite. A prize click checks the requirement again through
 * IsTaskOk, then grants the goods, saves progress and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
//赛季剧情详情
public class StoryDetailPC : MonoBehaviour
{
    public Text titleText;
    public Text contentText;
    public Button prizeBtn;
    public Button closeBtn;

    public void InitView(int storyIndex)
    {
        // An index at or past the end of the story array shows a tip and destroys the panel before
        // any story is read.
        if (storyIndex >= FileC.instance.jsonStoryArr.Length)
        {
            UtilityFunc.ShowTipTextNobg("江湖见！");
            Destroy(gameObject);
            return;
        }



        Story story = FileC.instance.jsonStoryArr[storyIndex];
        titleText.text = story.name;
        contentText.text = story.des;

        prizeBtn.onClick.AddListener(() =>
        {
            PrizeGet(storyIndex);
        });

        closeBtn.onClick.AddListener(() =>
        {
            Destroy(gameObject);
        });

        // The sprite marks whether the prize can be claimed now.
        prizeBtn.image.sprite = IsTaskOk(storyIndex) ? UtilityFunc.BtnSprite("btn_lover_func_bg") : UtilityFunc.BtnSprite("btn_bg1");
    }

    private bool IsTaskOk(int storyIndex)
    {
        Story story = FileC.instance.jsonStoryArr[storyIndex];
        bool taskOK = false;

        // Type 0 is always met and type 1 never is. Type 2 compares owned goods, and any other
        // value stays false.
        switch (story.taskType)
        {
            case 0:
                taskOK = true;
                break;
            case 1:
                taskOK = false;
                break;
            case 2:
                // With taskNeedNum 5, owning exactly 5 of taskNeed is enough.
                if (UtilityFunc.GoodsAmount(story.taskNeed) >= story.taskNeedNum)
                {
                    taskOK = true;
                }
                else
                {
                    taskOK = false;
                }
                break;
        }
        return taskOK;
    }

    private void PrizeGet(int storyIndex)
    {
        Story story = FileC.instance.jsonStoryArr[storyIndex];

        if (IsTaskOk(storyIndex))
        {
            //奖励
            UtilityFunc.ChangeGoods(story.prizeType, story.prizeNum);
            // Saves the next story index, so claiming index 3 stores 4 under "playerstoryindex".
            PlayerPrefs.SetInt("playerstoryindex", storyIndex + 1);
            PlayerPrefs.Save();
            UtilityFunc.ShowGetGoodsView(story.prizeType, story.prizeNum);

            Destroy(gameObject);
        }
        else//否则弹出提示
        {
            UtilityFunc.ShowTip("不可获取", "达到要求后才可获取！", UtilityFunc.TopViewTrans());
        }
    }
}
