/*
 * Chapter detail panel. InitView fills in the chapter name and a cost hint, then spawns one stage
 * cell for each enemy team listed in the chapter's fighters string. Start wires the close button
 * and three sweep buttons for 10, 50 and 100 runs. A sweep checks saved progress in PlayerPrefs so
 * only a fully cleared chapter qualifies, deducts the coin cost, and opens a result panel on the
 * top view with the run count and chapter id.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG;

public class ChapterDetailPC : MonoBehaviour
{
    public Button closeBtn;
    public Button sd1;
    public Button sd2;
    public Button sd3;
    public Transform svContent;
    public RectTransform contentRT;

    public Text nameText;
    public Text snText;

    /// <summary>
    /// Chapter index into FileC.instance.jsonTxdyArr; InitView sets it, and every sweep reads it to
    /// check progress and fetch the chapter.
    /// </summary>
    public int ids;



    // Start is called before the first frame update
    void Start()
    {
        UtilityWork();
    }

    /// <summary>
    /// Re-entry guard: it is set just before coins are spent and cleared after the result panel has
    /// been created.
    /// </summary>
    bool hadPressSaodang = false;
    /// <summary>
    /// Registers every button handler once; the three sweep buttons differ only in the run count
    /// they pass to SaoDang.
    /// </summary>
    void UtilityWork ()
    {
        closeBtn.onClick.AddListener(delegate() {
            Destroy(gameObject);
        });
        sd1.onClick.AddListener(delegate()
        {
            SaoDang(10);
        });
        sd2.onClick.AddListener(delegate ()
        {
            SaoDang(50);
        });
        sd3.onClick.AddListener(delegate ()
        {
            SaoDang(100);
        });
    }

    /// <summary>
    /// Checks progress first and cost second; only when both pass does it spend coins and show
    /// results, and each failure returns after a tip without changing any state.
    /// </summary>
    void SaoDang (int saoDangTimes)
    {
        if (hadPressSaodang)
        {
            return;
        }
        // A chapter beyond the saved one has never been reached, so it cannot be swept.
        if (ids > PlayerPrefs.GetInt("playerTxdyChapter"))
        {
            UtilityFunc.ShowTipTextNobg("尚未通关！");
            return;
        }
        Txdy txdy = FileC.instance.jsonTxdyArr[ids];
        int totalLevel = UtilityFunc.StringToStringArray(txdy.fighters).Length;
        // In the saved chapter itself, every stage must be beaten: with 5 enemy teams, a saved
        // level of 4 is rejected and 5 passes.
        if (ids == PlayerPrefs.GetInt("playerTxdyChapter") && PlayerPrefs.GetInt("playerTxdyChapterLevel") < totalLevel)
        {
            UtilityFunc.ShowTipTextNobg("尚未通关！");
            return;
        }
        // Cost grows linearly with the run count, so the 100-run button costs ten times as much as
        // the 10-run one.
        int moneyNeed = WORDS.SaoDang_Money * saoDangTimes;
        int money = PlayerPrefs.GetInt("playermoney");
        if (money >= moneyNeed)
        {
            hadPressSaodang = true;
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, -moneyNeed);
            Transform saodangResultTrans = UtilityFunc.InitPrefab("Prefabs/SaoDangResult", UtilityFunc.TopViewTrans());
            SaoDangResultPC saodangResult = saodangResultTrans.GetComponent<SaoDangResultPC>();
            saodangResult.InitView(saoDangTimes, ids);
            hadPressSaodang = false;
        }
        else
        {
            UtilityFunc.ShowTipTextNobg("铜币不足哦！");
            return;
        }
    }

    /// <summary>
    /// Stage cells are created under svContent in fighters order, and each gets its stage index i,
    /// which ChapterRolesPC uses both for its label and for unlocking.
    /// </summary>
    public void InitView (int chapterID)
    {
        ids = chapterID;
        Txdy txdy = FileC.instance.jsonTxdyArr[chapterID];
        nameText.text = txdy.name;
        snText.text = "点击人物即可闯关，每次扫荡需要铜币" + WORDS.SaoDang_Money + ".";
        string[] enemyTeamArr = UtilityFunc.StringToStringArray(txdy.fighters);
        for (int i = 0; i < enemyTeamArr.Length; i++)
        {
            int[] teamArr = UtilityFunc.StringToIntArray(enemyTeamArr[i]);
            GameObject prefab = Resources.Load("Prefabs/ChapterRoles") as GameObject;
            Transform chapterRolesTrans = Instantiate(prefab.transform, svContent);
            ChapterRolesPC chapterRolesPC = chapterRolesTrans.GetComponent<ChapterRolesPC>();
            chapterRolesPC.InitView(ids,i,teamArr);
        }
    }
}
