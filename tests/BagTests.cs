using UnityEngine;
using Xunit;

/// <summary>The bag, a good's detail (sell, use, learn) and selling equipment by star.</summary>
public class BagTests
{
    const string Bag = "View/BagView/";
    const string Detail = "View/GoodsDetail(Clone)/";
    const string Sure = "click View/Dialog(Clone)/rightBtn";

    static string Cell(int i) { return "click " + Bag + "GoodsSV/Content/GoodsRect(Clone)#" + i; }

    /// <summary>A new character holding the given goods (id, count pairs), in the bag from Home.</summary>
    static Session OpenBag(params int[] goods)
    {
        Session s = new Session();
        s.NewCharacter();
        for (int i = 0; i < goods.Length; i += 2) UtilityFunc.ChangeGoods(goods[i], goods[i + 1]);
        s.Do("click Controller/homeBtn", "click Controller/bagBtn");
        return s;
    }

    [Fact]
    public void BagSellsUsesAndLearnsThroughTheScreens()
    {
        using (Session s = OpenBag(46, 10, 7, 3, 42, 2, 33, 1))
        {
            Assert.Contains("moneyText \"0\"", s.Screen);
            Assert.Contains("goodsNameText \"酒\"", s.Do("click " + Bag + "typeAllBtn"));
            string screen = s.Do("click " + Bag + "typeEquipBtn");
            Assert.Contains("铁剑", screen);
            Assert.DoesNotContain("酒", screen);

            // All green equipment: 3 x (1 + 1) x 50 copper, the bag reloaded without it.
            s.Do("click " + Bag + "sellBtn", "click View/SellMany(Clone)/greenBtn");
            Assert.Contains("卖出所有绿色装备？", s.Screen);
            screen = s.Do(Sure);
            Assert.Equal(300, PlayerPrefs.GetInt("playermoney"));
            Assert.Equal(0, UtilityFunc.GoodsAmount(7));
            Assert.Contains("moneyText \"300\"", screen);
            Assert.DoesNotContain("铁剑", screen);
            Assert.DoesNotContain("SellMany(Clone)", screen);

            // Ids order: 33 book, 42 attack potion, 46 wine. Sell all the wine.
            s.Do("click " + Bag + "typeAllBtn");
            screen = s.Do(Cell(2));
            Assert.Contains("desText \"" + FileC.instance.jsonGoodsArr[46].des + "\"", screen);
            Assert.Contains("priceText \"20铜币\"", screen);
            Assert.DoesNotContain("useBtn", screen);
            s.Do("click " + Detail + "sellAllBtn");
            Assert.Contains("卖出可得 200铜钱", s.Screen);
            // The bag reloads without the sold stack.
            screen = s.Do(Sure);
            Assert.DoesNotContain("GoodsDetail(Clone)", screen);
            Assert.Contains("moneyText \"500\"", screen);
            Assert.DoesNotContain("酒", screen);
            Assert.Equal(500, PlayerPrefs.GetInt("playermoney"));
            Assert.Equal(0, UtilityFunc.GoodsAmount(46));

            // Use both potions: 10% for 2 x 3 rounds.
            s.Do(Cell(1), "click " + Detail + "useAllBtn");
            Assert.Contains("将替换原有【伤害加成】!全部大力丸", s.Screen);
            Assert.DoesNotContain("大力丸", s.Do(Sure));
            Assert.Equal(10, PlayerPrefs.GetInt("playerbuffattackpercent"));
            Assert.Equal(6, PlayerPrefs.GetInt("playerbuffattackround"));
            Assert.Equal(0, UtilityFunc.GoodsAmount(42));

            // Learn the book: the skill is added, then the confirm goes to Wu.
            screen = s.Do(Cell(0));
            Assert.Contains("useBtn [button] \"研习\"", screen);
            Assert.DoesNotContain("useAllBtn", screen);
            Assert.Contains("现在去装备使用武学", s.Do("click " + Detail + "useBtn", Sure));
            Assert.Equal(1, UtilityFunc.PlayerSkillLevel(3));
            Assert.Equal(0, UtilityFunc.GoodsAmount(33));
            Assert.Contains("== Wu ==", s.Do(Sure));
        }
    }

    [Fact]
    public void DetailShowsOnlyItsActionsAndKeepsTheBuffRules()
    {
        // Ids order: 13 star-2 sword, 31 book of a known skill, 43 attack 25%, 44 defence 10%, 53 no price.
        using (Session s = OpenBag(13, 1, 31, 1, 43, 1, 44, 1, 53, 1))
        {
            UtilityFunc.AddSkill(0);
            PlayerPrefs.SetInt("playerbuffattackpercent", 10);
            PlayerPrefs.SetInt("playerbuffattackround", 4);
            PlayerPrefs.SetInt("playerbuffdefendpercent", 10);
            PlayerPrefs.SetInt("playerbuffdefendround", 2);

            string screen = s.Do(Cell(0));
            Assert.Contains("propText \"" + UtilityFunc.GoodsProp(13) + "\"", screen);
            Assert.Contains("伤害：45", screen);
            Assert.Contains("priceText \"150铜币\"", screen);
            Assert.DoesNotContain("useBtn", screen);
            screen = s.Do("click " + Detail + "closeBtn", Cell(4));
            Assert.DoesNotContain("sellBtn", screen.Substring(screen.IndexOf("GoodsDetail(Clone)")));
            Assert.DoesNotContain("useBtn", screen);

            // A known skill: refused, the book kept, the detail closed.
            screen = s.Do("click " + Detail + "closeBtn", Cell(1), "click " + Detail + "useBtn", Sure);
            Assert.Contains("无需再学", screen);
            Assert.DoesNotContain("GoodsDetail(Clone)", screen);
            Assert.Equal(1, UtilityFunc.GoodsAmount(31));

            // The same percent adds rounds without a warning; another percent replaces buff and rounds.
            s.Do("click View/Tip(Clone)/sureBtn", Cell(3), "click " + Detail + "useBtn");
            Assert.Contains("titleText \"确定使用一个护心丹\"", s.Screen);
            s.Do(Sure, Cell(2), "click " + Detail + "useBtn");
            Assert.Contains("将替换原有【伤害加成】!一个霸王丹", s.Screen);
            s.Do(Sure);
            Assert.Equal(10, PlayerPrefs.GetInt("playerbuffdefendpercent"));
            Assert.Equal(5, PlayerPrefs.GetInt("playerbuffdefendround"));
            Assert.Equal(25, PlayerPrefs.GetInt("playerbuffattackpercent"));
            Assert.Equal(2, PlayerPrefs.GetInt("playerbuffattackround"));
            Assert.Equal(0, UtilityFunc.GoodsAmount(43));
        }
    }

    [Fact]
    public void SellPricesAndRefusals()
    {
        using (Session s = OpenBag(33, 1, 1, 1))
        {
            // Equipment sells by star, anything else by its table price.
            Assert.Equal(50, UtilityFunc.GoodsSellPrice(1));
            Assert.Equal(250, UtilityFunc.GoodsSellPrice(25));
            Assert.Equal(20, UtilityFunc.GoodsSellPrice(33));

            // A gold-priced book pays gold.
            s.Do("click " + Bag + "typeBookBtn", Cell(0), "click " + Detail + "sellBtn");
            Assert.Contains("卖出可得 20元宝", s.Screen);
            s.Do(Sure);
            Assert.Equal(20, PlayerPrefs.GetInt("playergold"));
            Assert.Equal(0, PlayerPrefs.GetInt("playermoney"));

            string screen = s.Do("click " + Bag + "typeAllBtn");
            Assert.DoesNotContain("横扫千军图", screen);
            Assert.Contains("木剑", screen);

            // No blue equipment: the tip, nothing paid, nothing removed.
            s.Do("click " + Bag + "sellBtn", "click View/SellMany(Clone)/blueBtn");
            Assert.Contains("没有相关物品", s.Do(Sure));
            Assert.Equal(0, PlayerPrefs.GetInt("playermoney"));
            Assert.Equal(1, UtilityFunc.GoodsAmount(1));

            // ChangeGoods never goes below zero, for a good not yet owned or one too few.
            Assert.False(UtilityFunc.ChangeGoods(45, -1));
            Assert.True(UtilityFunc.ChangeGoods(45, 2));
            Assert.False(UtilityFunc.ChangeGoods(45, -3));
            Assert.Equal(2, UtilityFunc.GoodsAmount(45));
            Assert.True(UtilityFunc.ChangeGoods(45, -2));
            Assert.Equal(0, UtilityFunc.GoodsAmount(45));
            Assert.DoesNotContain(UtilityFunc.GoodsAll(), g => g.ids == 45 || g.ids == 33);

            // Five rows of equipment enlarge the content; one good after them takes it back to 440.
            for (int id = 2; id <= 17; id++) UtilityFunc.ChangeGoods(id, 1);
            UtilityFunc.ChangeGoods(45, 1);
            RectTransform content = (RectTransform)GameObject.Find(Bag + "GoodsSV/Content").transform;
            s.Do("click " + Bag + "typeEquipBtn");
            Assert.Equal(550, content.sizeDelta.y);
            s.Do("click " + Bag + "typeUtilityBtn");
            Assert.Equal(440, content.sizeDelta.y);
            Assert.Equal(0, content.anchoredPosition.y);
        }
    }
}
