/*
 * Chapter list cell. InitView shows a chapter's name, description, image and suggested level, plus
 * a progress label built from the saved chapter and stage in PlayerPrefs. It also wires the go
 * button to open the chapter detail panel under the scene object named View.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterPC : MonoBehaviour
{
    public Image chapterImg;
    public Text nameText;
    public Text desText;
    public Text goodsText;
    public Text levelText;
    public Button goBtn;

    int ids;

    public void InitView (int chapterID)
    {
        ids = chapterID;
        Txdy txdy = FileC.instance.jsonTxdyArr[chapterID];
        nameText.text = txdy.name;
        desText.text = txdy.des;
        // The suggested level rises by 7 per chapter from the chapter's ids field: ids 2 gives 15.
        goodsText.text = "建议等级:" + (txdy.ids * 7 + 1);
        chapterImg.sprite = Resources.Load("Images/Chapter/chapter" + chapterID, typeof(Sprite)) as Sprite;

        int savedChapterID = PlayerPrefs.GetInt("playerTxdyChapter");
        int savedChapterLevel = PlayerPrefs.GetInt("playerTxdyChapterLevel");
        int totalLevel = UtilityFunc.StringToStringArray(txdy.fighters).Length;
        // Chapters at or after the saved one show the next stage to play out of the total, so a
        // saved level of 2 with 6 stages reads 3/6; earlier chapters show the cleared label.
        if (chapterID >= savedChapterID)
        {
            levelText.text = "关卡:" + (savedChapterLevel + 1) + "/" + totalLevel;
        }
        else
        {
            levelText.text = "已通关";
        }
        // The handler reads ids, so it opens whichever chapter InitView last set.
        goBtn.onClick.AddListener (ShowDetail);
    }

    void ShowDetail ()
    {
        // GameObject.Find needs an active object named View in the scene.
        Transform viewTrans = GameObject.Find("View").transform;
        //显示详情
        GameObject chapterDetailPrefab = Resources.Load("Prefabs/ChapterDetail") as GameObject;
        Transform chapterDetailTrans = Instantiate(chapterDetailPrefab.transform,viewTrans);
        ChapterDetailPC chapterDetail = chapterDetailTrans.GetComponent<ChapterDetailPC>();
        chapterDetail.InitView(ids);
    }
}
