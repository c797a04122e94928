/*
 * Checks app start. The first launch shows the character form, refuses bad names, and saves the
 * new character before moving to Map. A later launch passes through a loading panel to Home, and
 * Home's buttons open their panels and scenes. Each test drives its own Session with commands and
 * reads the screen text each command returns.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    const string Form = "View/RoleSetting(Clone)/";

    [Fact]
    public void FirstLaunchMakesTheCharacterAndGoesToMap()
    {
        using (Session s = new Session())
        {
            // The form appears only after a wait, and on first launch it has no cancel button.
            string screen = s.Do("wait 1");
            Assert.Contains("RoleSetting(Clone)", screen);
            Assert.DoesNotContain("cancelBtn", screen);
            Assert.Contains("showingText \"江湖\"", screen);
            screen = s.Do("type " + Form + "familyNameText 令狐", "type " + Form + "ownNameText 冲",
                "click " + Form + "femaleBtn", "pick " + Form + "careerList 5", "click " + Form + "sureBtn");
            Assert.Contains("desText \"进入中...\"", screen);
            screen = s.Do("wait 1.2");
            Assert.Contains("== Map ==", screen);
            Assert.True(File.Exists("herodb0.db"));
            Assert.True(File.Exists("herotxt0.txt"));
            Assert.True(File.Exists("playerprefs.txt"));
            Assert.Equal("令狐冲", PlayerPrefs.GetString("playername"));
            Assert.Equal(1, PlayerPrefs.GetInt("playersex"));
            Assert.Equal(5, PlayerPrefs.GetInt("playercareer"));
            Assert.Equal(FileC.instance.jsonCareerArr[5].hp, PlayerPrefs.GetInt("playerhp"));
        }
    }

    [Fact]
    public void TheFormRefusesBadNames()
    {
        using (Session s = new Session())
        {
            s.Do("wait 1");
            string[][] cases =
            {
                new[] { "欧阳东方", "锋", "姓氏太长" },
                new[] { "令狐", "一二三四五六七", "名字太长" },
                new[] { "令狐", "", "请输入姓名" },
            };
            // Each case fills both names, expects its own tip, and closes the tip before the next
            // case. After all three, the first launch is not marked done and no save exists.
            foreach (string[] c in cases)
            {
                string screen = s.Do("type " + Form + "familyNameText " + c[0], "type " + Form + "ownNameText " + c[1],
                    "click " + Form + "sureBtn");
                Assert.Contains("titleText \"" + c[2] + "\"", screen);
                s.Do("click " + Form + "Tip(Clone)/sureBtn");
            }
            Assert.Equal(0, PlayerPrefs.GetInt("firstlaunch"));
            Assert.False(File.Exists("herotxt0.txt"));
        }
    }

    [Fact]
    public void ReturningLaunchShowsLoadingThenHome()
    {
        using (Session s = new Session())
        {
            s.NewCharacter("令狐", "冲");
            string screen = s.Relaunch();
            // At 0.5 s the loading panel is up, and 2 s more reaches Home.
            screen = s.Do("wait 0.5");
            Assert.Contains("Loading(Clone)", screen);
            // The loading panel shows one role's saying; Find looks for any role whose saying is
            // on screen.
            Role shown = System.Array.Find(FileC.instance.jsonRoleArr, r => screen.Contains("sayingText \"" + r.saying + "\""));
            Assert.NotNull(shown);
            screen = s.Do("wait 2");
            Assert.Contains("== Home ==", screen);
            Assert.Contains("portraitImg <Images/Utility/head_male>", screen);
            Assert.Contains("nameText \"令狐冲\"", screen);
        }
    }

    /// <summary>Also the store panel's job: it opens and closes by its prefab's button.</summary>
    [Fact]
    public void HomeButtonsReachTheirScenesAndPanels()
    {
        using (Session s = new Session())
        {
            s.NewCharacter();
            s.Relaunch();
            s.Do("wait 3");
            string[][] panels =
            {
                new[] { "configBtn", "Config(Clone)" }, new[] { "bagBtn", "BagView" }, new[] { "bookBtn", "Book(Clone)" },
                new[] { "storeBtn", "Store(Clone)" }, new[] { "honorBtn", "Honor(Clone)" },
            };
            foreach (string[] p in panels)
                Assert.Contains("\n  " + p[1] + "\n", s.Do("click Controller/" + p[0]));
            // The store's close button is the prefab's; the panel opens again as one.
            Assert.DoesNotContain("Store(Clone)", s.Do("click View/Store(Clone)/closeBtn"));
            // After the close, one more click shows exactly one Store(Clone).
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(s.Do("click Controller/storeBtn"), "Store\\(Clone\\)"));
            string[][] scenes =
            {
                new[] { "JHBtn", "Jianghu" }, new[] { "mapBtn", "Map" }, new[] { "friendBtn", "Friends" }, new[] { "wuBtn", "Wu" },
            };
            // Each scene is left through the home button, so the next button is clicked from Home.
            foreach (string[] sc in scenes)
            {
                Assert.Contains("== " + sc[1] + " ==", s.Do("click Controller/" + sc[0]));
                s.Do("click Controller/homeBtn");
            }
        }
    }
}
