using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchMakesTheCharacterAndGoesToMap()
    {
        using (Session s = new Session())
        {
            string screen = s.Do("wait 1");
            Assert.Contains("RoleSetting(Clone)", screen);
            Assert.DoesNotContain("cancelBtn", screen);
            Assert.Contains("showingText \"江湖\"", screen);
            screen = s.NewCharacter("令狐", "冲", 5);
            Assert.Contains("== Map ==", screen);
            Assert.True(File.Exists("herodb0.db"));
            Assert.True(File.Exists("herotxt0.txt"));
            Assert.True(File.Exists("playerprefs.txt"));
            Assert.Equal("令狐冲", PlayerPrefs.GetString("playername"));
            Assert.Equal(5, PlayerPrefs.GetInt("playercareer"));
            Assert.Equal(FileC.instance.jsonCareerArr[5].hp, PlayerPrefs.GetInt("playerhp"));
        }
    }
}
