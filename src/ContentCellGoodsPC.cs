/*
 * Interactive spot in a place's content list. Each cell wraps one goods-button entry from
 * FileC.instance.jsonGoodsBtnArr together with its saved state from UtilityFunc.GoodsPlaceByID. A
 * click checks the entry's cost (gold, coins, an item or nothing), records an attempt, asks for
 * confirmation when a cost or shortage must be shown, then pays and runs the action picked by the
 * entry's type. Actions include a fight, a shop, a fixed, random or weighted item, a choice panel,
 * and rewards gated on an occupied place, luck or attempt count. When an action yields goods, the
 * spot is marked done and its collected badge is shown.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ContentCellGoodsPC : MonoBehaviour
{
    public Button btnGoodsBtn;
    public Image btnGoodsImg;
    public Text btnGoodsNameText;
    public Image haveGetImg;

    /// <summary>
    /// Index into jsonGoodsBtnArr and the key for the saved goods-place record.
    /// </summary>
    int ids;
    /// <summary>
    /// Place id forwarded to fights started from this cell.
    /// </summary>
    int placeIds;

    public void InitView (int btnGoodsID,int placeID)
    {
        placeIds = placeID;
        ids = btnGoodsID;
        DbGoodsPlace goodsPlace = UtilityFunc.GoodsPlaceByID(btnGoodsID);
        if (goodsPlace != null)
        {
            Debug.Log("placeLevel:" + goodsPlace.level);
        }
        // The badge is hidden unless a saved record is already done; a missing record counts as
        // not done.
        if (goodsPlace == null || goodsPlace.done <= 0)
        {
            haveGetImg.gameObject.SetActive(false);
        }
        // goodsPlace is captured as it was at InitView, so GoodsBtnDoing fetches the record again
        // to see a done flag set later.
        btnGoodsBtn.onClick.AddListener(delegate() {
            if (goodsPlace != null && goodsPlace.done > 0)
            {
                UtilityFunc.ShowTipTextNobg("已来过~");
            }
            else
            {
                GoodsBtnDoing();
            }
        });
        btnGoodsImg.sprite = UtilityFunc.BtnGoodsSprite(btnGoodsID);
        btnGoodsNameText.text = FileC.instance.jsonGoodsBtnArr[btnGoodsID].name;
    }

    void GoodsBtnDoing()
    {
        DbGoodsPlace goodsPlace = UtilityFunc.GoodsPlaceByID(ids);
        if (goodsPlace != null && goodsPlace.done > 0)
        {
            UtilityFunc.ShowTipTextNobg("已来过~");
            return;
        }
        GoodsBtn goodsBtn = FileC.instance.jsonGoodsBtnArr[ids];
        
        // needType codes are -2 for gold, -1 for coins, 0 for free, and above 0 for a goods id;
        // satisfyNeed starts true, so free entries always pass.
        bool satisfyNeed = true;
        string sureTitleString = string.Empty;
        string sureContentString = string.Empty;

        switch (goodsBtn.needType)
        {
            case -2:
                if (goodsBtn.needNum > PlayerPrefs.GetInt("playergold"))
                {
                    satisfyNeed = false;
                    sureTitleString = "元宝不足";
                    sureContentString = "需要" + goodsBtn.needNum + "元宝";
                }
                else
                {
                    sureTitleString = "确定？";
                    sureContentString = "需要消耗" + goodsBtn.needNum + "元宝";
                }
                break;
            case -1:
                if (goodsBtn.needNum > PlayerPrefs.GetInt("playermoney"))
                {
                    satisfyNeed = false;
                    sureTitleString = "铜币不足";
                    sureContentString = "需要" + goodsBtn.needNum + "铜币";
                }
                else
                {
                    sureTitleString = "确定？";
                    sureContentString = "需要消耗" + goodsBtn.needNum + "铜币";
                }
                break;
            case 0:
                break;
            default:
                break;
        }

        // Item costs are checked outside the switch because any positive needType is a goods id.
        if (goodsBtn.needType > 0)
        {
            if (goodsBtn.needNum > UtilityFunc.GoodsAmount(goodsBtn.needType))
            {
                satisfyNeed = false;
                sureTitleString = "物品不足";
                sureContentString = "需要" + FileC.instance.jsonGoodsArr[goodsBtn.needType].name + " x" + goodsBtn.needNum;
            }
            else
            {
                sureTitleString = "确定？";
                sureContentString = "需要消耗" + FileC.instance.jsonGoodsArr[goodsBtn.needType].name + " x" + goodsBtn.needNum;
            }
        }

        // The attempt is counted before any confirmation or payment, so cancelled or unaffordable
        // tries still advance the level that GBTypeTimes compares against.
        UtilityFunc.GoodsPlaceAddLevel(ids);

        // Free entries run at once. Anything else goes through a dialog whose confirm does nothing
        // when the cost is not met, so in that case the dialog only reports the shortage.
        if (goodsBtn.needType == 0 && satisfyNeed)
        {
            BtnDoingWork(goodsBtn);
        }
        else
        {
            UtilityFunc.SureTip(UtilityFunc.TopViewTrans(), sureTitleString, sureContentString, delegate ()
            {
                if (satisfyNeed)
                {
                    BtnDoingWork(goodsBtn);
                }
            });
        }
    }

    /// <summary>
    /// Pays the cost first, then runs the type's action; haveGotGoods marks the actions that hand
    /// out goods, and only those finalize the spot.
    /// </summary>
    void BtnDoingWork (GoodsBtn goodsBtn)
    {
        bool haveGotGoods = false;

        if (goodsBtn.needType == -1)
        {
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, -goodsBtn.needNum);
        }
        else if (goodsBtn.needType == -2)
        {
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsGold, -goodsBtn.needNum);
        }
        else if (goodsBtn.needType > 0)
        {
            UtilityFunc.ChangeGoods(goodsBtn.needType, -goodsBtn.needNum);
        }

        switch (goodsBtn.type)
        {
            case GoodsBtnType.GBTypeFight:
                // content holds the enemy team ids; this cell's ids and placeIds fill the
                // goods-button and place slots, with -1 in the chapter slots.
                UtilityFunc.GoToFight(UtilityFunc.StringToIntArray(goodsBtn.content),ids,placeIds,-1,-1);
                break;
            case GoodsBtnType.GBTypeStore:
                BuyGoods(goodsBtn.getID);
                break;
            case GoodsBtnType.GBTypeGetGoods:
                UtilityFunc.ChangeGoods(goodsBtn.getID,goodsBtn.getNum);
                haveGotGoods = true;
                UtilityFunc.ShowGetGoodsView(goodsBtn.getID, goodsBtn.getNum);
                break;
            case GoodsBtnType.GBTypeRandomAmount:
                // Integer Random.Range excludes its upper bound, so the amount runs from 1 to
                // getNum - 1; getNum 5 yields 1 to 4.
                int getRandomAmount = Random.Range(1, goodsBtn.getNum);
                UtilityFunc.ChangeGoods(goodsBtn.getID, getRandomAmount);
                haveGotGoods = true;
                UtilityFunc.ShowGetGoodsView(goodsBtn.getID, getRandomAmount);
                break;
            case GoodsBtnType.GBTypeChoose:
                Transform chooseRectTransform = UtilityFunc.InitPrefab("Prefabs/ChooseRect", UtilityFunc.TopViewTrans());
                ChooseRectPC chooseRectPC = chooseRectTransform.GetComponent<ChooseRectPC>();
                // The panel adds the chosen item itself; ChooseViewDoing then only finalizes this
                // spot.
                chooseRectPC.InitView("只能选择一个", UtilityFunc.StringToIntArray(goodsBtn.content),ChooseViewDoing);
                break;
            case GoodsBtnType.GBTypeOccupy:
                // content is a place id here. The reward needs that place to be occupied;
                // otherwise the tip names the place and the spot is not marked done.
                DbPlace needPlace = UtilityFunc.PlaceByID(int.Parse(goodsBtn.content));
                if (needPlace != null && needPlace.occupy > 0)
                {
                    haveGotGoods = true;
                    UtilityFunc.ChangeGoods(goodsBtn.getID, goodsBtn.getNum);
                    UtilityFunc.ShowGetGoodsView(goodsBtn.getID, goodsBtn.getNum);
                }
                else
                {
                    UtilityFunc.ShowTip("不可获取", "需要先攻占 " + FileC.instance.jsonPlaceArr[int.Parse(goodsBtn.content)].name,UtilityFunc.TopViewTrans());
                }
                break;
            case GoodsBtnType.GBTypeYuanFen:
                if (HaveYuanfen())
                {
                    haveGotGoods = true;
                    UtilityFunc.ChangeGoods(goodsBtn.getID, goodsBtn.getNum);
                    UtilityFunc.ShowGetGoodsView(goodsBtn.getID, goodsBtn.getNum);
                }
                else
                {
                    UtilityFunc.ShowTip("不可获取", "缘分未到！",UtilityFunc.TopViewTrans());
                }
                break;
            case GoodsBtnType.GBTypeGoodsRandom:
                // Weighted pick in which earlier entries are likelier: the last entry has weight 5
                // and each earlier one has 10 more. With 3 ids, totalGoodsSort = 1 + 25 + 15 + 5 =
                // 46, so roll falls in 1..45.
                int[] goodsIds = UtilityFunc.StringToIntArray(goodsBtn.content);
                int totalGoodsSort = 1;
                for (int i = goodsIds.Length - 1; i>=0; i--)
                {
                    totalGoodsSort += i * 10 + 5;
                }
                int roll = Random.Range(1, totalGoodsSort);

                int pickedIndex = 0;
                // Scanning from the last entry, each index owns a band just below the previous
                // one: index 2 takes 41..45, index 1 takes 26..40, and index 0 takes 1..25,
                // matching weights 5, 15 and 25.
                for (int i = goodsIds.Length - 1; i>=0; i--)
                {
                    if (roll >= totalGoodsSort - SumOfDengCha(5, goodsIds.Length - i, 10) && 
                        roll < totalGoodsSort - SumOfDengCha(5, goodsIds.Length - i - 1, 10))
                    {
                        pickedIndex = i;
                        break;
                    }
                }
                UtilityFunc.ChangeGoods(goodsIds[pickedIndex],1);
                haveGotGoods = true;
                UtilityFunc.ShowGetGoodsView(goodsIds[pickedIndex], 1);
                break;
            case GoodsBtnType.GBTypeLabel:
                break;
            case GoodsBtnType.GBTypeMsg:
                // A message does not set haveGotGoods, so the spot stays repeatable.
                UtilityFunc.ShowMessage("得到信息",goodsBtn.content);
                break;
            case GoodsBtnType.GBTypeTimes:
                DbGoodsPlace needGoodsPlace = UtilityFunc.GoodsPlaceByID(ids);
                // GoodsPlaceAddLevel runs on every attempt before this point, so the reward is
                // given once the saved level reaches the number in content.
                if (needGoodsPlace.level >= int.Parse(goodsBtn.content))
                {
                    haveGotGoods = true;
                    UtilityFunc.ChangeGoods(goodsBtn.getID, goodsBtn.getNum);
                    UtilityFunc.ShowGetGoodsView(goodsBtn.getID, goodsBtn.getNum);
                }
                else
                {
                    UtilityFunc.ShowTip("未获取", "再试试吧！", UtilityFunc.TopViewTrans());
                }
                break;
        }

        // Only goods-granting outcomes finalize the spot here; fights, shops, messages, labels and
        // failed gates leave it open.
        if (haveGotGoods)
        {
            UtilityFunc.GoodsPlaceDone(ids);
            haveGetImg.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sum of the first n terms of an arithmetic series with first term a1 and step d:
    /// SumOfDengCha(5, 2, 10) = 10 + 10 = 20, which is 5 + 15; n = 0 gives 0.
    /// </summary>
    int SumOfDengCha (int a1,int n,int d)
    {
        return n * a1 + n * (n - 1) * d /2;
    }

    bool HaveYuanfen ()
    {
        bool hasYuanfen = false;
        // Integer Random.Range(0, 100 + luck) yields 0 to 99 + luck, and values above 80 pass: 19
        // in 100 with luck 0, and 39 in 120 with luck 20.
        if (Random.Range(0, 100 + PlayerPrefs.GetInt("playerluck")) > 80)
        {
            hasYuanfen = true;
        }
        return hasYuanfen;
    }

    /// <summary>
    /// Callback from the choice panel after it has added the picked item; it finalizes the spot the
    /// same way BtnDoingWork does for other rewards.
    /// </summary>
    void ChooseViewDoing()
    {
        UtilityFunc.GoodsPlaceDone(ids);
        haveGetImg.gameObject.SetActive(true);
        UtilityFunc.ClearAddThing();
        UtilityFunc.ShowTipTextNobg("恭喜获取！");
    }

    void BuyGoods (int goodsId)
    {
        Transform buyGoodsTransform = UtilityFunc.InitPrefab("Prefabs/BuyGoods", UtilityFunc.TopViewTrans());
        BuyGoodsPC buyGoodsPC = buyGoodsTransform.GetComponent<BuyGoodsPC>();
        buyGoodsPC.InitView(goodsId);
    }
}
