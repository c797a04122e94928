/*
 * Detail popup for one goods item. InitView shows its image, name, description, stats, sell price
 * and owned count, then enables use and sell buttons by item type. Each button first opens a
 * confirmation from SureUseGoods or SureSellGoods, whose callback runs UseGoods or SellGoods;
 * these change the inventory or stored buffs, reload the BagView and call ClearAddThing. The item
 * ID lives in ids between InitView and the click handlers, and close destroys the popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoodsDetailPC : MonoBehaviour 
{
    /// <summary>
    /// Set by InitView and read by every handler, so it must be set before any button fires.
    /// </summary>
    public int ids;

    public Image image;
    public Text nameText;
    public Text desText;
    public Text propText;
    public Text priceText;
    public Text numText;

    public Button sellBtn;
    public Button sellAllBtn;
    public Button useBtn;
    public Button useAllBtn;
    public Button closeBtn;
    
    public void InitView(int goodsID)
    {
        ids = goodsID;
        image.sprite = Resources.Load("Images/Goods/goods" + goodsID + "m", typeof(Sprite)) as Sprite;

        Goods mGoods = FileC.instance.jsonGoodsArr[goodsID];

        int goodsNum    = UtilityFunc.GoodsAmount(goodsID);
        // The count shows only above 1, e.g. "x3" for 3 and blank for 0 or 1.
        numText.text    = goodsNum <= 1 ? string.Empty : "x" + goodsNum;
        nameText.text   = mGoods.name;
        desText.text    = mGoods.des;
        propText.text   = UtilityFunc.GoodsProp(ids);
        int sellPrice   = UtilityFunc.GoodsSellPrice(goodsID);
        priceText.text  = sellPrice <= 0 ? string.Empty : string.Empty + sellPrice.ToString() + (mGoods.priceType == PriceType.PriceTypeGold ? "元宝" : "铜币");

        // Books get a relabeled use button and no use-all, so one is studied at a time; utility
        // items with type2 > 0 get both; anything else gets neither.
        if (mGoods.type == GoodsType.GoodsTypeBook) 
        {
            useBtn.GetComponentInChildren<Text>().text = "研习";
            useBtn.onClick.AddListener(delegate
            {
                SureUseGoods(false);
            });
            useAllBtn.gameObject.SetActive(false);
        } 
        else if (mGoods.type == GoodsType.GoodsTypeUtility && mGoods.type2 > 0) 
        {
            useBtn.onClick.AddListener(delegate 
            {
                SureUseGoods(false);
            });
            
            useAllBtn.onClick.AddListener(delegate
            {
                SureUseGoods(true);
            });
        } 
        else 
        {
            useBtn.gameObject.SetActive(false);
            useAllBtn.gameObject.SetActive(false);
        }

        // 卖的东西不适合太多了。
        if (mGoods.priceType != PriceType.PriceTypeNone || mGoods.type == GoodsType.GoodsTypeMaterials) 
        {
            sellBtn.onClick.AddListener(delegate 
            {
                SureSellGoods(false);
            });

            sellAllBtn.onClick.AddListener(delegate
            {
                SureSellGoods(true);
            });
        }
        else 
        {
            sellBtn.gameObject.SetActive(false);
            sellAllBtn.gameObject.SetActive(false);            
        }

        closeBtn.onClick.AddListener(delegate 
        {
            Destroy(this.gameObject);
        });
    }

    /// <summary>
    /// Sells one item or the whole stack at GoodsSellPrice each, e.g. 4 at 30 gives 120, credited
    /// to money or gold by priceType. With any other priceType nothing is credited, yet the stack
    /// is still removed and the tip still shows the total.
    /// </summary>
    void SellGoods(bool isAll)
    {
        Goods mGoods    = FileC.instance.jsonGoodsArr[ids];
        int mAmount     = isAll ? UtilityFunc.GoodsAmount(ids) : 1;
        int mSellPrice  = UtilityFunc.GoodsSellPrice(ids);

        if (mGoods.priceType == PriceType.PriceTypeMoney)
        {
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, mAmount * mSellPrice);
        }
        else if (mGoods.priceType == PriceType.PriceTypeGold)
        {
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsGold, mAmount * mSellPrice);
        }

        UtilityFunc.ChangeGoods(ids, -mAmount);
        UtilityFunc.ShowTipTextNobg(UtilityFunc.GoodsPriceTypeName(ids) + " +" + (mAmount * mSellPrice));
        // The bag view is reloaded to match, as selling by star does.
        GameObject.Find("View/BagView").GetComponent<BagViewPC>().ReloadBag();
        UtilityFunc.ClearAddThing();
    }

    void UseGoods(bool isAll)
    {
        Goods mGoods    = FileC.instance.jsonGoodsArr[ids];
        int mAmount     = isAll ? UtilityFunc.GoodsAmount(ids) : 1;
        bool isUse      = true;

        // For books the attack field holds the skill ID; a nonzero skill level means it is already
        // learned, and then isUse is cleared so the book is kept.
        if (mGoods.type == GoodsType.GoodsTypeBook)
        {
            int skillID = mGoods.attack;
            bool isLearned = UtilityFunc.PlayerSkillLevel(skillID) != 0;
            if (!isLearned)
            {
                UtilityFunc.AddSkill(skillID);
                UtilityFunc.SureTip(GameObject.Find("View").transform, "恭喜习得", "现在去装备使用武学", delegate
                {
                    SceneManager.LoadScene("Wu", LoadSceneMode.Single);
                });
            }
            else 
            {
                isUse = false;
                UtilityFunc.ShowTip("无需再学", "你早已学会了该武。", UtilityFunc.TopViewTrans());
            }
        }
        else if (mGoods.type == GoodsType.GoodsTypeUtility) 
        {
            if (mGoods.type2 == 1) 
            {
                int percent = PlayerPrefs.GetInt("playerbuffattackpercent");
                int round   = PlayerPrefs.GetInt("playerbuffattackround");

                // The same percent stacks rounds, e.g. 3 rounds left plus 2 items with type3 5
                // gives 13; a different percent replaces both keys and drops the remaining rounds.
                if (mGoods.attack == percent) 
                {
                    PlayerPrefs.SetInt("playerbuffattackround", round + mGoods.type3 * mAmount);
                } 
                else 
                {
                    PlayerPrefs.SetInt("playerbuffattackpercent", mGoods.attack);
                    PlayerPrefs.SetInt("playerbuffattackround", mGoods.type3 * mAmount);
                }
            } 
            else if (mGoods.type2 == 2)
            {
                int percent = PlayerPrefs.GetInt("playerbuffdefendpercent");
                int round   = PlayerPrefs.GetInt("playerbuffdefendround");

                if (mGoods.defend == percent) 
                {
                    PlayerPrefs.SetInt("playerbuffdefendround", round + mGoods.type3 * mAmount);
                } 
                else 
                {
                    PlayerPrefs.SetInt("playerbuffdefendpercent", mGoods.defend);
                    PlayerPrefs.SetInt("playerbuffdefendround", mGoods.type3 * mAmount);
                }
            }

            // Save runs only in the utility branch.
            PlayerPrefs.Save();
        }

        if (isUse) 
        {
            UtilityFunc.ChangeGoods(ids, -mAmount);
        }

        // The bag is reloaded even when nothing was used up.
        GameObject.Find("View/BagView").GetComponent<BagViewPC>().ReloadBag();
        UtilityFunc.ClearAddThing();
    }

    /// <summary>
    /// Builds the total shown in the prompt; SellGoods works out the amount again once the player
    /// confirms.
    /// </summary>
    void SureSellGoods(bool isAll)
    {
        Goods mGoods    = FileC.instance.jsonGoodsArr[ids];
        int mPrice      = UtilityFunc.GoodsSellPrice(ids) * (isAll ? UtilityFunc.GoodsAmount(ids) : 1);
        string priceUnit = "铜钱";

        if (mGoods.priceType == PriceType.PriceTypeGold)
        {
            priceUnit = "元宝";
        }

        UtilityFunc.SureTip(GameObject.Find("View").transform, "确定卖出" + (isAll ? "全部" : "一个") + mGoods.name + "?", "卖出可得 " + mPrice + priceUnit, delegate
        {
            SellGoods(isAll);
        });
    }

    /// <summary>
    /// The title warns of replacement only when the stored percent differs from this item's; a
    /// matching percent keeps the plain title, because the rounds will stack.
    /// </summary>
    void SureUseGoods(bool isAll)
    {
        Goods mGoods    = FileC.instance.jsonGoodsArr[ids];
        string sureTitle  = "确定使用";

        if (mGoods.type == GoodsType.GoodsTypeBook)
        {
            sureTitle = "确定学习";
        }
        else if (mGoods.type == GoodsType.GoodsTypeUtility && mGoods.type2 > 0) 
        {
            if (mGoods.type2 == 1 && PlayerPrefs.GetInt("playerbuffattackpercent") != mGoods.attack) 
            {
                sureTitle = "将替换原有【伤害加成】!";
            } 
            else if (mGoods.type2 == 2 && PlayerPrefs.GetInt("playerbuffdefendpercent") != mGoods.defend)
            {
                sureTitle = "将替换原有【防御加成】!";
            }
        }

        UtilityFunc.SureTip(GameObject.Find("View").transform, sureTitle + (isAll ? "全部" : "一个") + mGoods.name, string.Empty, delegate 
        {
            UseGoods(isAll);
        });
    }
}
