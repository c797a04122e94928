/*
 * Drives the role detail tabs, befriending through the ToBeFriend panel, one-to-one fights started
 * from a role's detail, and the Friends scene, asserting on screen text and on friend, goods and
 * PlayerPrefs state. Part cuts a screen down to one object and the lines nested under it, so an
 * assertion cannot match text drawn elsewhere; FightOut plays a fight out with plain attacks and
 * returns the screen after leaving the result. Goods, money and friends are mostly set with
 * UtilityFunc, and several tests close and reopen a detail after changing state that way.
 */
using UnityEngine;
using Xunit;

/// <summary>Role detail, befriending and the one-to-one fight, and the Friends scene.</summary>
public class FriendTests
{
    /// <summary>
    /// Cell lists the role cells of a place's detail; a test appends the cell index and
    /// "/contentBtn".
    /// </summary>
    const string Detail = "View/RoleDetail(Clone)/";
    const string Panel = "View/ToBeFriend(Clone)/";
    const string Cell = "View/PlaceDetail(Clone)/placeRolesContent/ContentCell(Clone)#";

    /// <summary>The part of the screen under one object (its line and its children).</summary>
    static string Part(string screen, string name)
    {
        // With no match the result is empty, so a DoesNotContain on it holds.
        int at = screen.IndexOf(name);
        if (at < 0) return string.Empty;
        // start is the beginning of the matched line, and indent is the column where name starts
        // on it.
        int start = screen.LastIndexOf('\n', at) + 1;
        int indent = at - start;
        int end = screen.IndexOf('\n', at);
        // Takes following lines while they are indented deeper than that column and stops at the
        // first that is not; with name at column 2, lines at column 4 are kept and a sibling at
        // column 2 ends the part, as does a blank line, whose indent is 0.
        while (end >= 0 && end + 1 < screen.Length)
        {
            int next = screen.IndexOf('\n', end + 1);
            string line = screen.Substring(end + 1, (next < 0 ? screen.Length : next) - end - 1);
            if (line.Length - line.TrimStart().Length <= indent) break;
            end = next;
        }
        // end is -1 when the scan ran past the last newline, and then the part runs to the end of
        // the screen; otherwise it stops before the newline that ends the last kept line.
        return end < 0 ? screen.Substring(start) : screen.Substring(start, end - start);
    }

    /// <summary>Plain attacks until the fight's result shows.</summary>
    static string FightOut(Session s)
    {
        // Capped at 60 steps, waiting a second whenever the attack button is not offered; if no
        // result shows by then the assertion below fails.
        for (int i = 0; i < 60 && !s.Screen.Contains("FightResult(Clone)"); i++)
            s.Do(s.Screen.Contains("normalAttackBtn") ? "click Controller/fightPlace/SkillPanel(Clone)/normalAttackBtn" : "wait 1");
        Assert.Contains("FightResult(Clone)", s.Screen);
        // Leaving through backBtn returns the screen of the scene the fight was started from,
        // which the tests check is Map.
        return s.Do("click Controller/fightPlace/FightResult(Clone)/backBtn");
    }

    [Fact]
    public void RoleDetailTabsAndBefriendingFromAPlace()
    {
        using (Session s = new Session())
        {
            s.NewCharacter();
            UtilityFunc.ChangeGoods(46, 40);
            UtilityFunc.ChangeGoods(45, 3);
            // The third role cell in 新手村 is 酒馆小二, a role not yet befriended, so no nickname button
            // is shown.
            string screen = s.Do("click Controller/placeBtnParent/新手村/detailBtn", "click " + Cell + "2/contentBtn");
            Assert.Contains("nameText \"【酒馆小二】\"", screen);
            Assert.DoesNotContain("nickNameBtn", screen);
            screen = s.Do("click " + Detail + "abilityBtn");
            Assert.Contains("desText \"内力: ", screen);
            // The ability tab shows the role's potential as 2.
            Assert.Contains("desAddText \"潜力值：2 (弱鸡)\"", screen);
            Assert.Contains("desText \"" + UtilityFunc.RoleCharacter(5) + "\"", s.Do("click " + Detail + "prefBtn"));
            Assert.Contains("desAddText \"酒馆小二:", s.Do("click " + Detail + "desBtn"));

            // Part keeps only the befriending panel, so the counts checked come from it alone.
            screen = Part(s.Do("click " + Detail + "friendBtn"), "ToBeFriend(Clone)");
            Assert.Contains("sexGoodsImg <Images/Goods/goods46m>", screen);
            // 36 wine is the asked amount: 40 held and 4 left after befriending.
            Assert.Contains("sexGoodsNumText \"36\"", screen);
            Assert.Contains("needDesText \"2.需要物品 包子 x3\"", screen);
            Assert.Contains("isNeedOkImg <Images/Utility/ok2>", screen);
            // The nickname typed in the panel becomes the new friend's nickName; the panel closes
            // and the event for the new friend shows.
            screen = s.Do("type " + Panel + "nickNameIF 小二哥", "click " + Panel + "addFriendBtn");
            Assert.DoesNotContain("ToBeFriend(Clone)", screen);
            Assert.Contains("eventTitle \"结交酒馆小二\"", screen);
            Assert.Equal("小二哥", UtilityFunc.FriendByID(5).nickName);
            Assert.Equal(4, UtilityFunc.GoodsAmount(46));
            // The three 包子 named by the second need are taken as well.
            Assert.Equal(0, UtilityFunc.GoodsAmount(45));
        }
    }

    [Fact]
    public void OneToOneFightCountsTheWinAndTheLoss()
    {
        using (Session s = new Session())
        {
            s.NewCharacter();
            s.Do("click Controller/placeBtnParent/新手村/detailBtn", "click " + Cell + "0/contentBtn");
            Assert.Contains("== Fighting ==", s.Do("click " + Detail + "fightBtn"));
            // After the fight the screen is the map again, and the win is counted on the fought
            // role.
            Assert.Contains("== Map ==", FightOut(s));
            Assert.Equal(1, UtilityFunc.DbRoleByID(1).win);
            // Role 1 asks to have been fought: now met.
            s.Do("click Controller/placeBtnParent/新手村/detailBtn", "click " + Cell + "0/contentBtn", "click " + Detail + "friendBtn");
            // The need of role 1 reached by fighting it is now marked as met.
            Assert.Contains("isNeedOkImg <Images/Utility/ok2>", s.Screen);

            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, 50);
            s.Do("click " + Panel + "closeBtn", "click " + Detail + "closeBtn", "click View/PlaceDetail(Clone)/closeBtn");
            // Entering 峨眉山 asks for a confirmation first; the fight with its first role is lost,
            // counted as a loss and not a win.
            s.Do("click Controller/placeBtnParent/峨眉山/detailBtn", "click View/Dialog(Clone)/rightBtn",
                "click " + Cell + "0/contentBtn", "click " + Detail + "fightBtn");
            FightOut(s);
            DbRole strong = UtilityFunc.DbRoleByID(6);
            Assert.Equal(0, strong.win);
            Assert.Equal(1, strong.lose);
        }
    }

    [Fact]
    public void FriendsCountsLayoutNicknameLevelTeamAndBreak()
    {
        using (Session s = new Session())
        {
            s.NewCharacter();
            // Two turns yielded to a woman, then a win: the love count rises by two.
            s.Do("click Controller/placeBtnParent/新手村/detailBtn", "click " + Cell + "1/contentBtn", "click " + Detail + "fightBtn");
            // Each wait step clicks gentleBtn whenever it is offered until two yields are made;
            // the 40-step cap keeps the loop from running on.
            for (int yields = 0, i = 0; yields < 2 && i < 40; i++)
                if (s.Do("wait 1").Contains("gentleBtn")) { s.Do("click Controller/fightPlace/SkillPanel(Clone)/gentleBtn"); yields++; }
            FightOut(s);
            // One woman (4) and one man (5) are added, so each gender column holds one cell and
            // the friend count is 2.
            UtilityFunc.AddFriend(4, "null");
            UtilityFunc.AddFriend(5, "null");
            UtilityFunc.ChangeGoods(47, 3);
            string girl = "click Controller/femaleContent/FriendRoleCell(Clone)/roleBtn";
            string screen = s.Do("click Controller/friendBtn");
            Assert.Contains("异性缘：2", screen);
            Assert.Contains("flowerNumText \"3\"", screen);
            Assert.Contains("好友数：2", screen);
            Assert.Contains("role4m", Part(screen, "femaleContent"));
            Assert.Contains("role5m", Part(screen, "maleContent"));

            // A nine-character nickname is refused, an empty one too, and the stored nickname
            // stays "null" after both.
            s.Do(girl, "click " + Detail + "nickNameBtn", "type View/InputSure(Clone)/inputField 一二三四五六七八九",
                "click View/InputSure(Clone)/sureBtn");
            Assert.Contains("昵称不能超过8个字！", s.Screen);
            s.Do("type View/InputSure(Clone)/inputField ", "click View/InputSure(Clone)/sureBtn");
            Assert.Contains("请输入昵称！", s.Screen);
            Assert.Equal("null", UtilityFunc.FriendByID(4).nickName);
            s.Do("type View/InputSure(Clone)/inputField 花花", "click View/InputSure(Clone)/sureBtn");
            // Restricted to the role detail, since a nickname set here also hides the nickname
            // button.
            screen = Part(s.Do(girl), "RoleDetail(Clone)");
            Assert.Contains("nameText \"花花(卖花姑娘)\"", screen);
            Assert.DoesNotContain("nickNameBtn", screen);

            screen = s.Do("click " + Detail + "levelUpBtn");
            // The level-up takes the three flowers to reach level 2, and the next one asks for 5.
            Assert.Contains("levelText \"2\"", screen);
            Assert.Contains("needText \"5\"", screen);
            Assert.Equal(0, UtilityFunc.GoodsAmount(47));

            screen = s.Do("click " + Detail + "enterTeamBtn");
            // Entering the team stores the friend's id in playergirlinteam and shows her as the
            // second team member.
            Assert.Equal(4, PlayerPrefs.GetInt("playergirlinteam"));
            Assert.Contains("teamTwoImg <Images/Roles/role4m>", screen);
            Assert.Contains("teamOneImg <Images/Roles/role4m>", s.Do("click Controller/teamTwoBtn"));
            screen = s.Do("click Controller/teamThreeBtn");
            Assert.Contains("teamOneImg <Images/Utility/blank>", screen);
            Assert.Contains("teamThreeImg <Images/Roles/male>", screen);
            // Pressing enterTeamBtn again for a friend in the team takes her out, clearing the
            // pref and the slot.
            screen = s.Do(girl, "click " + Detail + "enterTeamBtn");
            Assert.Equal(0, PlayerPrefs.GetInt("playergirlinteam"));
            Assert.Contains("teamTwoImg <Images/Utility/blank>", screen);

            s.Do(girl, "click " + Detail + "breakFriendBtn");
            // The friend stays until the dialog is confirmed with rightBtn; only then is she
            // removed and the counts redrawn.
            Assert.NotNull(UtilityFunc.FriendByID(4));
            screen = s.Do("click View/Dialog(Clone)/rightBtn");
            Assert.Null(UtilityFunc.FriendByID(4));
            Assert.Contains("好友数：1", screen);
            Assert.DoesNotContain("role4m", Part(screen, "femaleContent"));
        }
    }

    [Fact]
    public void BefriendingChecksNeedsRefusesAtNoCostAndWarnsOfHonor()
    {
        using (Session s = new Session())
        {
            // The player is created with career 5, the only argument given.
            s.NewCharacter(career: 5);
            // Need 4 (100 copper) short: refused, nothing paid.
            UtilityFunc.ChangeGoods(47, 70);
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, 50);
            UtilityFunc.ShowRoleDetail(4);
            string screen = Part(s.Do("click " + Detail + "friendBtn"), "ToBeFriend(Clone)");
            Assert.Contains("sexGoodsImg <Images/Goods/goods47m>", screen);
            Assert.Contains("sexGoodsNumText \"70\"", screen);
            Assert.Contains("isGoodsOkImg <Images/Utility/ok2>", screen);
            Assert.Contains("isNeedOkImg <Images/Utility/wrong2>", screen);
            // A need unmet refuses befriending before anything is paid, so flowers and copper are
            // kept.
            Assert.Contains("titleText \"不可交友\"", s.Do("click " + Panel + "addFriendBtn"));
            Assert.Null(UtilityFunc.FriendByID(4));
            Assert.Equal(70, UtilityFunc.GoodsAmount(47));
            Assert.Equal(50, PlayerPrefs.GetInt("playermoney"));

            // Met, but a nickname over 8 is refused; 8 is taken, and the copper is paid.
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, 50);
            s.Do("click View/Tip(Clone)/sureBtn", "click " + Panel + "closeBtn", "click " + Detail + "friendBtn",
                "type " + Panel + "nickNameIF 一二三四五六七八九", "click " + Panel + "addFriendBtn");
            Assert.Contains("titleText \"名字太长\"", s.Screen);
            Assert.Null(UtilityFunc.FriendByID(4));
            // Eight characters are accepted; the 70 flowers and all 100 copper are spent.
            s.Do("click View/Tip(Clone)/sureBtn", "type " + Panel + "nickNameIF 一二三四五六七八", "click " + Panel + "addFriendBtn");
            Assert.Equal("一二三四五六七八", UtilityFunc.FriendByID(4).nickName);
            Assert.Equal(0, UtilityFunc.GoodsAmount(47));
            Assert.Equal(0, PlayerPrefs.GetInt("playermoney"));
            // A Book view opens after befriending and has to be closed along with the detail.
            s.Do("click View/Book(Clone)/closeBtn", "click " + Detail + "closeBtn");

            // Need 6 (women only) fails for a man; need 5 (no other friend) fails with one.
            UtilityFunc.ShowRoleDetail(6);
            // The expected text covers two lines with a four-space indent, tying the wrong mark to
            // that need's line.
            Assert.Contains("2.只结交女性做朋友。\"\n    isNeedOkImg <Images/Utility/wrong2>", s.Do("click " + Detail + "friendBtn"));
            s.Do("click " + Panel + "closeBtn", "click " + Detail + "closeBtn");
            UtilityFunc.ShowRoleDetail(16);
            // Role 16's need fails because friend 4 now exists.
            Assert.Contains("isNeedOkImg <Images/Utility/wrong2>", s.Do("click " + Detail + "friendBtn"));
            s.Do("click " + Panel + "closeBtn", "click " + Detail + "closeBtn");

            // Need 1 (50 gold) paid; a 魔教 role warns a 正派 player and costs 10000 honor.
            UtilityFunc.ChangeGoods(46, 486);
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsGold, 50);
            UtilityFunc.ShowRoleDetail(8);
            screen = Part(s.Do("click " + Detail + "friendBtn"), "ToBeFriend(Clone)");
            Assert.Contains("warningText \"正邪不两立,若结交将降低1万声望！\"", screen);
            Assert.Contains("isNeedOkImg <Images/Utility/ok2>", screen);
            s.Do("click " + Panel + "addFriendBtn");
            Assert.NotNull(UtilityFunc.FriendByID(8));
            Assert.Equal(0, PlayerPrefs.GetInt("playergold"));
            Assert.Equal(0, UtilityFunc.GoodsAmount(46));
            Assert.Equal(-10000, PlayerPrefs.GetInt("playerhonor"));
        }
    }

    [Fact]
    public void FriendLevelUpCostCapAndTeamPrefs()
    {
        using (Session s = new Session())
        {
            s.NewCharacter();
            UtilityFunc.AddFriend(5, "null");
            UtilityFunc.ChangeGoods(46, 2);
            string boy = "click Controller/maleContent/FriendRoleCell(Clone)/roleBtn";
            // The male cell's detail asks 3 wine for the next level while only 2 are held.
            string screen = s.Do("click Controller/friendBtn", boy);
            Assert.Contains("needImg <Images/Goods/goods46m>", screen);
            Assert.Contains("needText \"3\"", screen);
            screen = s.Do("click " + Detail + "levelUpBtn");
            // The refusal keeps level 1 and takes no wine.
            Assert.Contains("titleText \"酒不足\"", screen);
            Assert.Equal(1, UtilityFunc.FriendByID(5).level);
            Assert.Equal(2, UtilityFunc.GoodsAmount(46));

            // 199 calls from level 1 reach level 200.
            for (int i = 1; i < 200; i++) UtilityFunc.UpFriendLevel(5);
            UtilityFunc.ChangeGoods(46, 1000);
            // At level 200 the level-up is refused as already top, and the 1002 wine are kept.
            s.Do("click View/Tip(Clone)/sureBtn", "click " + Detail + "closeBtn", boy, "click " + Detail + "levelUpBtn");
            Assert.Contains("titleText \"已至顶级\"", s.Screen);
            Assert.Equal(200, UtilityFunc.FriendByID(5).level);
            Assert.Equal(1002, UtilityFunc.GoodsAmount(46));

            // A man enters by the boy pref and takes 小混混's place; breaking the friendship takes him out first.
            UtilityFunc.AddFriend(1, "null");
            // Friend 1 is put in the team first, so entering friend 5 replaces him:
            // playerboyinteam becomes 5, friend 1's inTeam goes to 0 and the girl pref stays 0.
            UtilityFunc.FriendTeamWork(1, true);
            screen = s.Do("click View/Tip(Clone)/sureBtn", "click " + Detail + "enterTeamBtn");
            Assert.Equal(5, PlayerPrefs.GetInt("playerboyinteam"));
            Assert.Equal(1, UtilityFunc.FriendByID(5).inTeam);
            Assert.Equal(0, UtilityFunc.FriendByID(1).inTeam);
            Assert.Equal(0, PlayerPrefs.GetInt("playergirlinteam"));
            Assert.Contains("teamThreeImg <Images/Roles/role5m>", screen);
            s.Do(boy, "click " + Detail + "breakFriendBtn", "click View/Dialog(Clone)/rightBtn");
            // Breaking with a friend in the team also clears playerboyinteam.
            Assert.Equal(0, PlayerPrefs.GetInt("playerboyinteam"));
            Assert.Null(UtilityFunc.FriendByID(5));
            // The male cell now shows the remaining male friend, 1, who is out of the team, so its
            // detail offers the enter button.
            Assert.Contains("enterTeamBtn [button] <Images/Btn/btn_enterTeam>", s.Do(boy));
        }
    }
}
