/*
 * Drives the game through a Session's text commands (click, wait) and asserts on the rendered
 * screen text, on the fighters' components and on PlayerPrefs, covering the Jianghu chapter list,
 * stage gating, sweeps, damage and skill effects, win payouts and place fights. Stage walks from
 * Map into one stage, Fight then presses normal attack whenever the skill panel shows and
 * otherwise waits until a result panel appears, and Role and Num read a fighter's state or one
 * number from the result. Each test builds its own Session in a using block, calls NewCharacter,
 * and sets PlayerPrefs or learns skills before entering the fight that reads them.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FightTests
{
    /// <summary>
    /// Path prefixes for the chapter detail and the fight place; Panel and Result name the skill
    /// panel and result panel cloned under the fight place.
    /// </summary>
    const string Detail = "View/ChapterDetail(Clone)/";
    const string Place = "Controller/fightPlace/";
    const string Panel = Place + "SkillPanel(Clone)/";
    const string Result = Place + "FightResult(Clone)/";

    /// <summary>From Map: Jianghu, the chapter's detail, then a tap on the stage cell.</summary>
    static string Stage(Session s, int chapter, int stage)
    {
        // One Do with three clicks: open Jianghu, press goBtn on the chapter cell indexed by
        // chapter, then tap the stage cell indexed by stage; the screen after the last click is
        // returned.
        return s.Do("click Controller/JHBtn", "click Controller/content/Chapter(Clone)#" + chapter + "/goBtn",
            "click " + Detail + "svContent/ChapterRoles(Clone)#" + stage);
    }

    /// <summary>Normal attacks on every turn of the player's side until the result panel.</summary>
    static string Fight(Session s)
    {
        // Enemy turns pass in 0.5-second waits, and the 200-step cap makes a fight that never ends
        // fail the assertion below instead of hanging the test.
        for (int i = 0; i < 200 && !s.Screen.Contains("FightResult(Clone)"); i++)
            s.Do(s.Screen.Contains("SkillPanel(Clone)") ? "click " + Panel + "normalAttackBtn" : "wait 0.5");
        Assert.Contains("FightResult(Clone)", s.Screen);
        return s.Screen;
    }

    /// <summary>
    /// The tests read role-1 as the player's fighter and role2 as the enemy being struck, so Hp,
    /// Mp, Shield and Attack come straight from the live component rather than from the screen.
    /// </summary>
    static RoleFightingPC Role(string name)
    {
        return GameObject.Find(Place + name).GetComponent<RoleFightingPC>();
    }

    /// <summary>
    /// Takes the first quoted integer after the field name and a space, so "expText \"10\"" gives
    /// 10 and a minus sign is kept, as for honorText -100; with no match the group is empty and
    /// int.Parse throws, failing the test.
    /// </summary>
    static int Num(string screen, string field)
    {
        return int.Parse(Regex.Match(screen, field + " \"(-?\\d+)\"").Groups[1].Value);
    }

    static void Learn(params int[] skills)
    {
        // Each id is added with AddSkill and then passed to UseSkill with true, before the fight
        // is entered so the skill panel can list them.
        foreach (int id in skills)
        {
            UtilityFunc.AddSkill(id);
            UtilityFunc.UseSkill(id, true);
        }
    }

    [Fact]
    public void JianghuListsReachedChaptersAndGatesTheirStages()
    {
        using (Session s = new Session())
        {
            // A fresh character has reached only the first chapter, so the second chapter's name
            // must be absent and the first shows stage 1 of 3.
            s.NewCharacter();
            string screen = s.Do("click Controller/JHBtn");
            Assert.Contains("nameText \"初出茅庐\"", screen);
            Assert.Contains("levelText \"关卡:1/3\"", screen);
            Assert.DoesNotContain("山贼横行", screen);
            screen = s.Do("click Controller/content/Chapter(Clone)/goBtn");
            Assert.Contains("ChapterRoles(Clone)#2", screen);
            // Stage cell #1 is refused with a tip because stage #0 has not been won yet.
            screen = s.Do("click " + Detail + "svContent/ChapterRoles(Clone)#1");
            Assert.Contains("contentText \"请先通过前面的关卡\"", screen);
            // The tip is dismissed first; sd1 on a chapter not yet cleared gives the short timed
            // tip instead of sweeping.
            screen = s.Do("click View/Tip(Clone)/sureBtn", "click " + Detail + "sd1");
            Assert.Contains("TimeTipNobg(Clone) \"尚未通关！\"", screen);
            screen = s.Do("click " + Detail + "svContent/ChapterRoles(Clone)#0");
            Assert.Contains("== Fighting ==", screen);
            Assert.Contains("roleName \"小混混\"", screen);
        }
    }

    [Fact]
    public void AStageIsWonAndTheNextOnePlayed()
    {
        using (Session s = new Session())
        {
            s.NewCharacter();
            string screen = Stage(s, 0, 0);
            Assert.Contains("normalAttackBtn", screen);
            screen = Fight(s);
            Assert.Contains("bg_win2", screen);
            Assert.Equal(10, Num(screen, "expText"));
            // playerTxdyChapterLevel holds the index of the next stage to play, so one win moves
            // it from 0 to 1.
            Assert.Equal(1, PlayerPrefs.GetInt("playerTxdyChapterLevel"));
            // nextBtn starts the following stage directly, without going back through the chapter
            // detail.
            screen = s.Do("click " + Result + "nextBtn");
            Assert.Contains("roleName \"山贼喽啰\"", screen);
            Fight(s);
            Assert.Contains("== Jianghu ==", s.Do("click " + Result + "backBtn"));
        }
    }

    [Fact]
    public void SweepsNeedAClearedChapterAndTheCopper()
    {
        using (Session s = new Session())
        {
            s.NewCharacter();
            // With playerTxdyChapter at 1, chapter #1 is listed but not cleared, while chapter #0
            // counts as passed and reaches the copper check.
            PlayerPrefs.SetInt("playerTxdyChapter", 1);
            s.Do("click Controller/JHBtn", "click Controller/content/Chapter(Clone)#1/goBtn");
            Assert.Contains("\"尚未通关！\"", s.Do("click " + Detail + "sd1"));
            int copper = PlayerPrefs.GetInt("playermoney");
            s.Do("click " + Detail + "closeBtn", "click Controller/content/Chapter(Clone)#0/goBtn");
            Assert.Contains("\"铜币不足哦！\"", s.Do("click " + Detail + "sd1"));
            // A refused sweep takes no copper.
            Assert.Equal(copper, PlayerPrefs.GetInt("playermoney"));

            // Adds exactly the difference so the purse holds 7500; after sd2 it reads 0, so the 50
            // sweeps cost the whole 7500.
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, 7500 - copper);
            // White (star 0) equipment is counted before sweeping so the prize line's count can be
            // checked as the difference afterwards.
            int white = UtilityFunc.EquipByStar(0).Sum(UtilityFunc.GoodsAmount);
            string screen = s.Do("click " + Detail + "sd2");
            Assert.Equal(0, PlayerPrefs.GetInt("playermoney"));
            Assert.Contains("titleText \"50次扫荡完成！\"", screen);
            Assert.Equal(Num(screen, "winNumText"), UtilityFunc.GoodsAmount(46));
            Assert.Equal(Num(screen, "flowerNumText"), UtilityFunc.GoodsAmount(47));
            // playerWXD is compared whole, so its value after the sweep must equal the amount
            // shown.
            Assert.Equal(Num(screen, "wxdText"), PlayerPrefs.GetInt("playerWXD"));
            Assert.Equal(155, Num(screen, "expText"));
            // The 155 experience from the sweeps takes the new character to level 2.
            Assert.Equal(2, PlayerPrefs.GetInt("playerlevel"));
            // Reads the number between 白装 and 件 in prizeText, the count of white equipment won.
            int got = int.Parse(Regex.Match(screen, "prizeText \"白装(\\d+)件；").Groups[1].Value);
            Assert.Equal(white + got, UtilityFunc.EquipByStar(0).Sum(UtilityFunc.GoodsAmount));
            Assert.DoesNotContain("SaoDangResult", s.Do("click View/SaoDangResult(Clone)/sureBtn"));
        }
    }

    [Fact]
    public void DamageFollowsTheFormulaAndTheQuickerSideStarts()
    {
        using (Session s = new Session())
        {
            s.NewCharacter();
            // Stage index 1 is opened directly; zeroing playeravoid makes the enemy's avoid of 3
            // the higher one.
            PlayerPrefs.SetInt("playerTxdyChapterLevel", 1);
            PlayerPrefs.SetInt("playeravoid", 0);
            // 山贼喽啰 (avoid 3) moves first. 25 attack on 30 defence is 2 + 5 + 16 = 23; this draw
            // has it open with 太祖长拳 at level 2 (a level-2 enemy): 23 * 135% = 31.
            Random.InitState(0);
            string screen = Stage(s, 0, 1);
            Assert.DoesNotContain("SkillPanel(Clone)", screen);
            Assert.Contains("skillName \"太祖长拳\"", screen);
            Assert.Contains("SkillPanel(Clone)", s.Do("wait 1.6"));
            // 500 - 31 = 469, so the player's fighter starts at 500.
            Assert.Equal(469, Role("role-1").Hp);
            // 50 on 22: 5 + 7 + 45 + 2 * 28 = 113.
            s.Do("click " + Panel + "normalAttackBtn");
            // 160 - 113 = 47, so this enemy starts at 160.
            Assert.Equal(47, Role("role2").Hp);
            Assert.Contains("== Jianghu ==", s.Do("wait 3", "click " + Panel + "runBtn"));
        }
    }

    [Fact]
    public void SkillsCostInnerForceAndLeaveTheirStates()
    {
        using (Session s = new Session())
        {
            s.NewCharacter();
            Learn(7, 8, 9, 4, 10);
            PlayerPrefs.SetInt("playermp", 170);
            PlayerPrefs.SetInt("playerTxdyChapterLevel", 1);
            string screen = Stage(s, 0, 1);
            Assert.Contains("skill4Text \"五毒神掌\"", screen);
            Assert.DoesNotContain("狮子吼", screen);

            // Sleep: 30% of 113, and the sleeper's turn is skipped.
            screen = s.Do("click " + Panel + "skill2Btn");
            // 30% of 113 is 33.9, taken as 33: 160 - 33 = 127.
            Assert.Equal(127, Role("role2").Hp);
            Assert.Contains("<Images/Gif/gifSleep", screen);
            screen = s.Do("wait 1.6");
            Assert.Contains("SkillPanel(Clone)", screen);
            Assert.DoesNotContain("gifSleep", screen);
            // The sleeping enemy's turn passes without a blow, so the player's fighter stays at
            // 500.
            Assert.Equal(500, Role("role-1").Hp);

            // Poison: 15% of 113 at once, then again on each of the poisoned one's two turns.
            Assert.Contains("gifDrug", s.Do("click " + Panel + "skill4Btn"));
            // 15% of 113 is 16.95, taken as 16: 127 - 16 = 111.
            Assert.Equal(111, Role("role2").Hp);
            Assert.Contains("gifDrug", s.Do("wait 3.1"));
            // The poison ticks on the enemy's turn, 111 - 16 = 95, while its blow takes the
            // player's fighter from 500 to 477 (500 - 23).
            Assert.Equal(95, Role("role2").Hp);
            Assert.Equal(477, Role("role-1").Hp);

            // Healing a teammate goes through the picker: 20% of 500, up to the full 500.
            s.Do("click " + Panel + "skill1Btn");
            // The heal goes through the RoleChoose picker; once a target is picked the full-screen
            // background is gone and 477 is raised back to 500.
            screen = s.Do("click View/FullScreenBg(Clone)/RoleChoose(Clone)/btn");
            Assert.DoesNotContain("FullScreenBg", screen);
            Assert.Equal(500, Role("role-1").Hp);

            // The shield takes the next blows whole, and lasts two of its bearer's turns.
            Assert.DoesNotContain("gifDrug", s.Do("wait 3.1"));
            // The second and last tick, 95 - 16 = 79, after which the poison mark is gone; the
            // enemy's 23 brings the player's fighter back to 477.
            Assert.Equal(79, Role("role2").Hp);
            Assert.Equal(477, Role("role-1").Hp);
            Assert.Contains("gifShield", s.Do("click " + Panel + "skill3Btn"));
            Assert.Equal(2, Role("role-1").Shield);
            Assert.Contains("gifShield", s.Do("wait 3.1"));
            // The enemy's blow is absorbed whole, so Hp stays 477 and the shield count drops from
            // 2 to 1.
            Assert.Equal(477, Role("role-1").Hp);
            Assert.Equal(1, Role("role-1").Shield);

            // 170 - 50 - 35 - 35 - 50 leaves nothing for a 35 skill: refused, the panel stays.
            Assert.Equal(0, Role("role-1").Mp);
            screen = s.Do("click " + Panel + "skill1Btn");
            Assert.Contains("\"内力不足！\"", screen);
            Assert.Contains("SkillPanel(Clone)", screen);
        }
    }

    [Fact]
    public void AWinPaysOutLevelsUpAndMovesTheChapterOn()
    {
        using (Session s = new Session())
        {
            s.NewCharacter("令狐", "冲", 5);
            UtilityFunc.AddPlayerExp(40);
            PlayerPrefs.SetInt("playerTxdyChapterLevel", 2);
            PlayerPrefs.SetInt("playerbuffattackpercent", 10);
            PlayerPrefs.SetInt("playerbuffattackround", 1);
            int copper = PlayerPrefs.GetInt("playermoney"), gold = PlayerPrefs.GetInt("playergold");
            Stage(s, 0, 2);
            // The 10% attack buff applies in the fight: 50 * 110% = 55.
            Assert.Equal(55, Role("role-1").Attack);
            // One yield with gentleBtn before fighting is what doubles the honor checked below.
            s.Do("click " + Panel + "gentleBtn");
            string screen = Fight(s);

            // 小混混 (level 1) and 野狼 (level 2): 30 experience, honor 3 * 2 doubled by one yield.
            Assert.Equal(30, Num(screen, "expText"));
            Assert.Equal(12, Num(screen, "honorText"));
            Assert.Equal(12, PlayerPrefs.GetInt("playerhonor"));
            Assert.Contains("extraText \"打魔教之人，正派经验减半.+0 让对手1招，声望+1倍\"", screen);
            Assert.Equal(copper + Num(screen, "moneyText"), PlayerPrefs.GetInt("playermoney"));
            Assert.Equal(gold + Num(screen, "goldText"), PlayerPrefs.GetInt("playergold"));
            Assert.Equal(Num(screen, "wxdText"), PlayerPrefs.GetInt("playerWXD"));
            // Every goods image shown on the result must belong to a good now held.
            foreach (Match m in Regex.Matches(screen, "goodsImg <Images/Goods/goods(\\d+)m>"))
                Assert.True(UtilityFunc.GoodsAmount(int.Parse(m.Groups[1].Value)) > 0);
            Assert.Contains("BigGif(Clone)", screen);
            // The 40 experience added before the fight plus the 30 won bring the level to 2.
            Assert.Equal(2, PlayerPrefs.GetInt("playerlevel"));
            // The one buff round left is used up by this fight.
            Assert.Equal(0, PlayerPrefs.GetInt("playerbuffattackround"));
            // Stage 2 is the chapter's last of three, so no next stage is offered and the chapter
            // moves to 1 with the stage index back at 0.
            Assert.DoesNotContain("nextBtn", screen);
            Assert.Equal(1, PlayerPrefs.GetInt("playerTxdyChapter"));
            Assert.Equal(0, PlayerPrefs.GetInt("playerTxdyChapterLevel"));

            screen = s.Do("click " + Result + "backBtn");
            Assert.Contains("levelText \"已通关\"", screen);
            Assert.Contains("nameText \"山贼横行\"", screen);
            // Replaying a cleared stage leaves the progress alone.
            s.Do("click Controller/content/Chapter(Clone)#0/goBtn", "click " + Detail + "svContent/ChapterRoles(Clone)#0");
            Fight(s);
            Assert.Equal(1, PlayerPrefs.GetInt("playerTxdyChapter"));
            Assert.Equal(0, PlayerPrefs.GetInt("playerTxdyChapterLevel"));
        }
    }

    [Fact]
    public void PlaceFightsRecordLossesAndOccupyOnAWin()
    {
        using (Session s = new Session())
        {
            s.NewCharacter();
            // Friend 4 is added and put in the team, so it joins the place fight as the companion.
            UtilityFunc.AddFriend(4, "null");
            UtilityFunc.FriendTeamWork(4, true);
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsGold, 5);
            // The dialog's rightBtn has to be confirmed before the place detail opens and
            // occupyBtn starts the fight.
            s.Do("click Controller/placeBtnParent/日月神教/detailBtn", "click View/Dialog(Clone)/rightBtn",
                "click View/PlaceDetail(Clone)/occupyBtn");
            string screen = Fight(s);
            Assert.Contains("bg_lose", screen);
            Assert.DoesNotContain("nextBtn", screen);
            // A lost place fight costs 100 honor and offers no next stage.
            Assert.Equal(-100, Num(screen, "honorText"));
            Assert.Equal(-100, PlayerPrefs.GetInt("playerhonor"));
            // The companion (温柔, fightGet 1) consoles and gives a flower.
            Assert.Contains("friendSayingText \"别灰心，下次一定能赢。\"", screen);
            // The companion's consolation adds one flower (id 47) to the bag.
            Assert.Equal(1, UtilityFunc.GoodsAmount(47));
            Assert.Contains("失败", UtilityFunc.LatestRecord().des);
            Assert.Contains("== Map ==", s.Do("click " + Result + "backBtn"));

            // A goods button's fight gives its prize and occupies nothing.
            s.Do("click Controller/placeBtnParent/黑风寨/detailBtn",
                "click View/PlaceDetail(Clone)/placeGoodsContent/ContentCellGoods(Clone)#0/btnGoodsBtn");
            Assert.Contains("goodsNameText \"兽皮\"", Fight(s));
            // A fight from a goods button leaves no flag on the map; the occupy fight after it,
            // when won, shows one and records 攻打黑风寨.
            Assert.DoesNotContain("flagImg", s.Do("click " + Result + "backBtn"));
            s.Do("click Controller/placeBtnParent/黑风寨/detailBtn", "click View/PlaceDetail(Clone)/occupyBtn");
            Assert.Contains("bg_win2", Fight(s));
            Assert.Equal("攻打黑风寨", UtilityFunc.LatestRecord().title);
            Assert.Contains("flagImg", s.Do("click " + Result + "backBtn"));
        }
    }
}
