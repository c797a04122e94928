/*
 * Exercises the Map scene and its place detail panel: story rewards, entry fees, joining sects,
 * opening stores, retiring, goods buttons and the shop. Short helpers build command strings and
 * read PlayerPrefs, goods counts and the scene graph. Enter and Fight hide the extra steps that a
 * confirm dialog or a battle adds. Tests set state directly through UtilityFunc, and some seed
 * UnityEngine.Random first so that random outcomes take the same path on every run.
 */
using UnityEngine;
using Xunit;

/// <summary>The Map, its place cells and stories, and the place detail.</summary>
public class MapTests
{
    /// <summary>
    /// Command strings for buttons reused across tests: dialog confirm, the tip and goods-get OK
    /// buttons, closing the detail, the book and the fight result, and the prefix of a place's map
    /// cell.
    /// </summary>
    const string Yes = "click View/Dialog(Clone)/rightBtn";
    const string TipOk = "click View/Tip(Clone)/sureBtn";
    const string GotOk = "click View/GoodsGet(Clone)/sureBtn";
    const string Close = "click View/PlaceDetail(Clone)/closeBtn";
    const string Tap = "click Controller/placeBtnParent/";
    const string BookOk = "click View/Book(Clone)/closeBtn";
    const string Prize = "click View/StoryDetail(Clone)/prizeBtn";
    const string Back = "click Controller/fightPlace/FightResult(Clone)/backBtn";

    /// <summary>
    /// D appends a child path of the detail panel. G adds a goods cell suffix such as #0 or #1, or
    /// an empty suffix for a cell named without an index.
    /// </summary>
    static string D(string part) { return "click View/PlaceDetail(Clone)/" + part; }
    static string G(string n) { return D("placeGoodsContent/ContentCellGoods(Clone)" + n + "/btnGoodsBtn"); }
    /// <summary>
    /// Prefixes the key with player, so Pref("money") reads playermoney.
    /// </summary>
    static int Pref(string key) { return PlayerPrefs.GetInt("player" + key); }
    static int Has(int goods) { return UtilityFunc.GoodsAmount(goods); }
    static bool Shown(string path) { return GameObject.Find(path) != null; }
    /// <summary>
    /// A goods cell counts as done when its haveGetImg line, indented eight spaces, directly
    /// follows its name line on screen.
    /// </summary>
    static bool Marked(Session s, string name) { return s.Screen.Contains("btnGoodsNameText \"" + name + "\"\n        haveGetImg"); }
    static void Money(int n) { UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, n); }
    static void Gold(int n) { UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsGold, n); }

    static Session Start()
    {
        Session s = new Session();
        s.NewCharacter();
        return s;
    }

    static string Enter(Session s, string place)
    {
        string screen = s.Do(Tap + place + "/detailBtn");
        // When the tap raises a dialog, such as an entry fee, Enter accepts it and returns the
        // screen after that; otherwise it returns the tap's own screen.
        return screen.Contains("Dialog(Clone)") ? s.Do(Yes) : screen;
    }

    static string Fight(Session s)
    {
        // Attacks whenever the normal attack button shows and otherwise waits 1 s, for at most 60
        // steps. The last screen is returned whether or not a result panel appeared.
        for (int i = 0; i < 60 && !s.Screen.Contains("FightResult(Clone)"); i++)
            s.Do(s.Screen.Contains("normalAttackBtn") ? "click Controller/fightPlace/SkillPanel(Clone)/normalAttackBtn" : "wait 1");
        return s.Screen;
    }

    [Fact]
    public void MapShowsMarkersStoriesAndTheRecord()
    {
        using (Session s = Start())
        {
            // Story 0's prize pays 500 copper at once. Story 1's prize is refused until 5 of goods
            // 46 are held; it then pays 3 of goods 42 and moves storyindex to 2.
            Assert.Contains("尚未记录", s.Do("click Controller/recordBtn"));
            Assert.True(Shown("View/Book(Clone)/coverImg"));
            Assert.Contains("初入江湖", s.Do(BookOk, "click Controller/storyBtn"));
            Assert.Contains("铜钱 x500", s.Do(Prize));
            Assert.Equal(500, Pref("money"));
            Assert.Contains("以酒会友", s.Do(GotOk, "click Controller/storyBtn"));
            Assert.Contains("达到要求后才可获取！", s.Do(Prize));
            Assert.Equal(1, Pref("storyindex"));
            UtilityFunc.ChangeGoods(46, 5);
            s.Do(TipOk, Prize);
            Assert.Equal(3, Has(42));
            Assert.Equal(2, Pref("storyindex"));
            // The starting village has no story task. The next story's task button is in another
            // place's detail; it pays 20 gold, closes the panel and moves storyindex to 3.
            Assert.Contains("placeName \"新手村\"", s.Do(Tap + "新手村/detailBtn"));
            Assert.False(Shown("View/PlaceDetail(Clone)/storyTaskBtn"));
            s.Do(Close);
            Assert.Contains("storyBtnText \"拜见方丈\"", Enter(s, "少林寺"));
            Assert.Contains("元宝 x20", s.Do(D("storyTaskBtn")));
            Assert.DoesNotContain("PlaceDetail(Clone)", s.Screen);
            Assert.Equal(3, Pref("storyindex"));

            UtilityFunc.Occupy(2);
            UtilityFunc.OpenStore(1);
            // Going home and back rebuilds the map, so the occupied place shows a flag and the
            // store place shows a store marker with the store name. At storyindex 4 the story
            // button is hidden.
            s.Do("click Controller/homeBtn", "click Controller/mapBtn");
            string cells = "Controller/placeBtnParent/";
            Assert.True(Shown(cells + "黑风寨/flagImg") && !Shown(cells + "黑风寨/storeImg"));
            Assert.True(Shown(cells + "青石镇/storeImg") && !Shown(cells + "青石镇/flagImg"));
            Assert.Contains("storeNameText \"令狐\"", s.Screen);
            PlayerPrefs.SetInt("playerstoryindex", 4);
            s.Do("click Controller/homeBtn", "click Controller/mapBtn");
            Assert.False(Shown("Controller/storyBtn"));
        }
    }

    [Fact]
    public void TappingAPlaceTakesItsFeeOrTipsWhenShort()
    {
        using (Session s = Start())
        {
            // Each row holds a place, its fee prompt and the tip shown when the player is short.
            // With nothing in hand, every confirm ends in that tip and no detail opens.
            string[,] fees = { { "福来客栈", "每次进入需要20铜币", "铜钱不足" }, { "日月神教", "5元宝进入？", "元宝不足" }, { "杀手楼", "使用杀手令x1进入", "杀手令不足" } };
            for (int i = 0; i < 3; i++)
            {
                Assert.Contains(fees[i, 1], s.Do(Tap + fees[i, 0] + "/detailBtn"));
                Assert.Contains(fees[i, 2], s.Do(Yes));
                Assert.DoesNotContain("PlaceDetail(Clone)", s.Do(TipOk));
            }
            Money(30);
            // The left button declines the fee and charges nothing.
            s.Do(Tap + "福来客栈/detailBtn", "click View/Dialog(Clone)/leftBtn");
            Assert.Equal(30, Pref("money"));
            Assert.Contains("placeName \"福来客栈\"", Enter(s, "福来客栈"));
            // The copper fee takes 20, from 30 to 10. The gold fee takes 5, from 7 to 2, and the
            // token fee uses up the one token 53.
            Assert.Equal(10, Pref("money"));
            Gold(7);
            s.Do(Close);
            Assert.Contains("placeName \"日月神教\"", Enter(s, "日月神教"));
            Assert.Equal(2, Pref("gold"));
            UtilityFunc.ChangeGoods(53, 1);
            s.Do(Close);
            Assert.Contains("placeName \"杀手楼\"", Enter(s, "杀手楼"));
            Assert.Equal(0, Has(53));
        }
    }

    [Fact]
    public void PlaceDetailOccupiesByAFight()
    {
        using (Session s = Start())
        {
            // Seed 1 fixes the fight's random rolls. Role 1 is marked beaten beforehand, so only
            // its cell shows the win image.
            UnityEngine.Random.InitState(1);
            UtilityFunc.RoleFight1v1(1, true);
            Enter(s, "黑风寨");
            Assert.Contains("titleText \"小混混\"\n        winImg", s.Screen);
            Assert.DoesNotContain("titleText \"山贼喽啰\"\n        winImg", s.Screen);
            Assert.Contains("RoleDetail(Clone)", s.Do(D("placeRolesContent/ContentCell(Clone)#1/contentBtn")));
            Assert.Contains("== Fighting ==", s.Do("click View/RoleDetail(Clone)/closeBtn", D("occupyBtn")));
            // Place 2 exists at level 1 before the fight and is occupied after it. The map then
            // flags it, and the detail shows the occupied image instead of the button.
            Assert.Equal(1, UtilityFunc.PlaceByID(2).level);
            Fight(s);
            Assert.Equal(1, UtilityFunc.PlaceByID(2).occupy);
            Assert.Contains("== Map ==", s.Do(Back));
            Assert.True(Shown("Controller/placeBtnParent/黑风寨/flagImg"));
            Enter(s, "黑风寨");
            Assert.True(Shown("View/PlaceDetail(Clone)/occupyImg") && !Shown("View/PlaceDetail(Clone)/occupyBtn"));
        }
    }

    [Fact]
    public void JoinRulesAndCareerChangeCosts()
    {
        using (Session s = Start())
        {
            Money(100000);
            Gold(100);
            UtilityFunc.ChangeGoods(53, 1);
            UtilityFunc.ChangeHonor(1001);
            // The four refusals are by sex, by honor not above 3000, by level below 5, and by
            // honor not below 1000; none of them changes careerplace.
            string[,] refused = { { "峨眉山", "峨眉派不收男弟子" }, { "漕帮总舵", "声望太低，必须大于3000" }, { "杀手楼", "等级必须达到5级。" }, { "黑风寨", "声望太高，必须低于1000" } };
            for (int i = 0; i < 4; i++)
            {
                Enter(s, refused[i, 0]);
                Assert.Contains(refused[i, 1], s.Do(D("joinBtn")));
                s.Do(TipOk, Close);
            }
            Assert.Equal(0, Pref("careerplace"));

            Enter(s, "日月神教");
            // Joining this sect costs 250 plus 10000 copper, from 100000 to 89750, and 10000
            // honor, from 1001 to -8999, so honor may go below zero. It also teaches skill 4 at
            // level 1.
            Assert.Contains("你这是要堕入魔道？！", s.Do(D("joinBtn")));
            Assert.Contains("学会了 五毒神掌", s.Do(Yes));
            Assert.Equal(7, Pref("careerplace"));
            Assert.Equal(100000 - 250 - 10000, Pref("money"));
            Assert.Equal(1001 - 10000, Pref("honor"));
            Assert.Equal(1, UtilityFunc.PlayerSkillLevel(4));
            // Joining the same sect again is refused.
            Assert.Contains("你已加入", s.Do(TipOk, D("joinBtn")));
            s.Do(Close);
            Enter(s, "华山");
            Assert.Contains("你确定要改邪归正？", s.Do(D("joinBtn")));
            s.Do(Yes, TipOk, Close);
            Assert.Equal(100000 - 250 - 80, Pref("money"));
            Enter(s, "少林寺");
            Assert.Contains("你确定要背叛师门？！", s.Do(D("joinBtn")));
            Assert.Contains("学会了 罗汉棍法", s.Do(Yes));
            Assert.Equal(6, Pref("careerplace"));
            // Leaving for the next sect costs 50 plus 50000 more copper and brings honor to 1001 -
            // 30000 = -28999.
            Assert.Equal(100000 - 250 - 80 - 50 - 50000, Pref("money"));
            Assert.Equal(1001 - 30000, Pref("honor"));
        }
    }

    [Fact]
    public void StoreCostsCanSellingTimesTenThousandCopper()
    {
        using (Session s = new Session())
        {
            s.NewCharacter("令狐", "冲", 1);
            Money(20199);
            Enter(s, "漕帮总舵");
            // After Enter, the 20199 copper falls short of what the store needs. One more copper
            // is enough, and opening the store leaves exactly 0.
            Assert.Contains("需要20000铜钱", s.Do(D("storeBtn")));
            Assert.Contains("铜钱不够", s.Screen);
            Money(1);
            Assert.Contains("将耗费你20000铜钱", s.Do(TipOk, D("storeBtn")));
            // Opening pays 2000 career exp and 60 gold, raises careerlevel to 1 and writes a
            // record page; a second click only says the store is open.
            Assert.Contains("职业经验+2000 元宝+60", s.Do(Yes));
            Assert.Contains("eventTitle \"漕帮总舵 分店开业\"", s.Screen);
            Assert.Equal(0, Pref("money"));
            Assert.Equal(60, Pref("gold"));
            Assert.Equal(1, Pref("careerlevel"));
            Assert.Contains("你已开业！", s.Do(D("storeBtn")));
            s.Do(BookOk, TipOk, Close);
            Assert.Contains("分店开业", s.Do("click Controller/recordBtn"));
        }
    }

    [Fact]
    public void RetiringRefusesFightsUntilTheReturn()
    {
        using (Session s = Start())
        {
            Assert.Contains("quitText \"退隐\"", Enter(s, "归隐谷"));
            // Retiring sets quitJH to 1 and honor to 1000 and writes a record. While retired, the
            // occupy button only shows a tip.
            Assert.Contains("eventTitle \"退隐江湖\"", s.Do(D("quitBtn"), Yes));
            Assert.Equal(1, Pref("quitJH"));
            Assert.Equal(1000, Pref("honor"));
            s.Do(BookOk);
            Enter(s, "黑风寨");
            Assert.Contains("你已经不问江湖事了！", s.Do(D("occupyBtn")));
            s.Do(TipOk, Close);
            Assert.Contains("quitText \"重出江湖\"", Enter(s, "归隐谷"));
            // Returning costs the 1000 honor, so honor ends at 0, and quitJH is cleared.
            Assert.Contains("退隐后重出会减1000点声望！", s.Do(D("quitBtn")));
            Assert.Contains("eventTitle \"重出江湖！\"", s.Do(Yes));
            Assert.Equal(0, Pref("quitJH"));
            Assert.Equal(0, Pref("honor"));
        }
    }

    [Fact]
    public void GoodsButtonsThatGrantAreMarkedDone()
    {
        using (Session s = Start())
        {
            // Seed 3 fixes every random goods outcome in this test, including which tries fail.
            UnityEngine.Random.InitState(3);
            Enter(s, "新手村");
            // A granting cell pays once and is marked, and a second click only says it was already
            // visited, so money stays 300. The notice cell shows text and stays unmarked.
            Assert.Contains("铜钱 x300", s.Do(G("#0")));
            Assert.True(Marked(s, "钱袋"));
            Assert.Contains("已来过~", s.Do(GotOk, G("#0")));
            Assert.Equal(300, Pref("money"));
            Assert.Contains("contentText \"少林寺广纳弟子", s.Do(G("#1")));
            Assert.False(Marked(s, "告示牌"));
            s.Do(Close);

            Enter(s, "福来客栈");
            s.Do(G(""));
            // The flower cell grants a random 1 to 4 of goods 47.
            Assert.InRange(Has(47), 1, 4);
            Assert.True(Marked(s, "花丛"));
            s.Do(GotOk, Close);

            Enter(s, "华山");
            // The dropdown lists three choices. Picking index 1 and confirming gives one goods 2
            // and marks goods place 9 done.
            Assert.Contains("drop-down 0:木剑*, 1:粗布衣, 2:草帽", s.Do(G("")));
            Assert.Contains("goodsNameText \"粗布衣\"", s.Do("pick View/ChooseRect(Clone)/dropdown 1"));
            Assert.DoesNotContain("ChooseRect(Clone)", s.Do("click View/ChooseRect(Clone)/sureBtn"));
            Assert.True(Marked(s, "兵器架"));
            Assert.Equal(1, Has(2));
            Assert.Equal(1, UtilityFunc.GoodsPlaceByID(9).done);
            s.Do(Close);

            int money = Pref("money");
            Enter(s, "少林寺");
            // Under this seed the first two paid tries fail and the third gives goods 37, with
            // money dropping by 80 in all.
            for (int i = 0; i < 2; i++)
            {
                Assert.Contains("再试试吧！", s.Do(G(""), Yes));
                s.Do(TipOk);
            }
            s.Do(G(""), Yes);
            Assert.Equal(1, Has(37));
            Assert.True(Marked(s, "香火"));
            Assert.Equal(money - 50 - 30, Pref("money"));
            s.Do(GotOk, Close);

            Enter(s, "峨眉山");
            int tries = 0;
            // tries rises on each check of the loop, so a hit on the first click leaves it at 1
            // and fails the 2-to-30 range, and never hitting leaves it at 31.
            while (Has(51) == 0 && tries++ < 30)
            {
                s.Do(G(""));
                if (Has(51) > 0) break;
                Assert.Contains("缘分未到！", s.Screen);
                s.Do(TipOk);
            }
            Assert.InRange(tries, 2, 30);
            Assert.True(Marked(s, "古井"));
        }
    }

    [Fact]
    public void GoodsButtonsThatCostFightOrAreGated()
    {
        using (Session s = Start())
        {
            UnityEngine.Random.InitState(1);
            Enter(s, "黑风寨");
            // The vault cell needs the place occupied first. The fight cell starts a battle whose
            // win drops the hide goods but doesn't occupy place 2.
            Assert.Contains("需要先攻占 黑风寨", s.Do(G("#1")));
            Assert.False(Marked(s, "山寨宝库"));
            Assert.Contains("== Fighting ==", s.Do(TipOk, G("#0")));
            Assert.Contains("goodsNameText \"兽皮\"", Fight(s));
            Assert.Null(UtilityFunc.PlaceByID(2));
            Assert.Contains("== Map ==", s.Do(Back));
            UtilityFunc.Occupy(2);
            Enter(s, "黑风寨");
            // Gold is zeroed so the vault's 20 can be counted. Entering the next place then costs
            // 5 and its cell 10, leaving 20 - 5 - 10 = 5.
            Gold(-Pref("gold"));
            Assert.Contains("元宝 x20", s.Do(G("#1")));
            Assert.True(Marked(s, "山寨宝库"));
            s.Do(GotOk, Close);
            Enter(s, "日月神教");
            Assert.Contains("需要消耗10元宝", s.Do(G("")));
            s.Do(Yes);
            Assert.Equal(1, Has(19));
            Assert.Equal(5, Pref("gold"));
            s.Do(GotOk, Close);
            UtilityFunc.ChangeGoods(53, 1);
            Enter(s, "杀手楼");
            // Entry uses up the single token, so the chest at first finds no key. With key 50 it
            // asks for the key, consumes it and grants exactly one of goods 42, 44 or 53.
            Assert.Contains("物品不足", s.Do(G("")));
            UtilityFunc.ChangeGoods(50, 1);
            Assert.Contains("需要消耗铜钥匙 x1", s.Do(Yes, G("")));
            s.Do(Yes);
            Assert.Equal(0, Has(50));
            Assert.Equal(1, Has(42) + Has(44) + Has(53));
            Assert.True(Marked(s, "宝箱"));
        }
    }

    [Fact]
    public void ShopBuysByQuantityAndRefusesWhenShort()
    {
        using (Session s = Start())
        {
            Money(100);
            Enter(s, "青石镇");
            string buy = "View/BuyGoods(Clone)/";
            // Each unit costs 20 copper and the count starts at 1: two adds make 3 units for 60,
            // and one reduce brings it back to 2.
            Assert.Contains("haveNumText \"100铜钱\"", s.Do(G("#0")));
            s.Do("click " + buy + "addNumBtn", "click " + buy + "addNumBtn");
            Assert.Contains("needNumText \"60铜钱\"", s.Screen);
            Assert.Contains("buyNumText \"2\"", s.Do("click " + buy + "reduceNumBtn"));
            // The slider keeps to its range of 1 to 100.
            Assert.Contains("needNumText \"2000铜钱\"", s.Do("slide " + buy + "buyNumSlider 150"));
            Assert.Contains("buyNumText \"1\"", s.Do("slide " + buy + "buyNumSlider 0"));
            // Six units cost 120, more than the 100 in hand, so buying is refused and nothing is
            // added. Five units cost exactly 100, leaving 0.
            Assert.Contains("needNumText \"120铜钱\"", s.Do("slide " + buy + "buyNumSlider 6"));
            Assert.Contains("铜钱不足", s.Do("click " + buy + "buyBtn"));
            Assert.Equal(0, Has(46));
            Assert.Contains("购买了5酒", s.Do(TipOk, "slide " + buy + "buyNumSlider 5", "click " + buy + "buyBtn"));
            Assert.DoesNotContain("BuyGoods(Clone)", s.Screen);
            Assert.Equal(5, Has(46));
            Assert.Equal(0, Pref("money"));
        }
    }
}
