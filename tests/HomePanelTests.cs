/*
 * Drives the Home scene's panels through a scripted Session and checks the screen text each
 * Session.Do returns, along with PlayerPrefs keys and the save files on disk. The helpers build on
 * one another: Home makes a character and moves to Home, and SaveFiles opens the settings panel
 * and then its save list. NewSlot fills the creation form of an empty save cell and returns to
 * Home, and CellText cuts one cell's lines out of a screen dump. Each test opens its own Session
 * inside a using block.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Home's panels: settings, save files, diary, store, honors, and the sound settings.</summary>
public class HomePanelTests
{
    /// <summary>
    /// Path prefixes for the panels' controls; commands append a child name, and Cell also needs a
    /// slot number and a child such as createBtn.
    /// </summary>
    const string Config = "View/Config(Clone)/";
    const string Input = "View/InputSure(Clone)/";
    const string Cell = "View/SaveFile(Clone)/content/SaveFileCell(Clone)#";
    const string Form = "View/RoleSetting(Clone)/";
    const string Book = "View/Book(Clone)/";

    /// <summary>
    /// Returns a Session already on Home with the first character made; the tests dispose it
    /// through using.
    /// </summary>
    static Session Home()
    {
        Session s = new Session();
        s.NewCharacter();
        s.Do("click Controller/homeBtn");
        return s;
    }

    static string SaveFiles(Session s)
    {
        // Both clicks go through one Do call, so the returned text is the screen after the save
        // list has opened.
        return s.Do("click Controller/configBtn", "click " + Config + "fileBtn");
    }

    /// <summary>The screen lines of save cell n.</summary>
    static string CellText(string screen, int n)
    {
        string[] lines = screen.Split('\n');
        int start = System.Array.FindIndex(lines, l => l.Trim() == "SaveFileCell(Clone)#" + n);
        return string.Join("\n", lines.Skip(start + 1).TakeWhile(l => l.StartsWith("        ")));
    }

    static void NewSlot(Session s, int slot, string family, string own)
    {
        // The wait 1.2 lets the entering step after the form's sure button finish before the home
        // button is clicked; the new slot then becomes the current save.
        s.Do("click " + Cell + slot + "/createBtn", "type " + Form + "familyNameText " + family,
            "type " + Form + "ownNameText " + own, "click " + Form + "sureBtn", "wait 1.2", "click Controller/homeBtn");
    }

    [Fact]
    public void SettingsFlipSwitchesAndGiveTheCodeWordRewardOnce()
    {
        using (Session s = Home())
        {
            s.Do("click Controller/configBtn");
            // One click turns background music off: the pref drops to 0, the switch shows its off
            // image and the music line no longer says playing. The next click turns it back on.
            string screen = s.Do("click " + Config + "bgSoundBtn");
            Assert.Equal(0, PlayerPrefs.GetInt("bgmusicon"));
            Assert.Contains("bgSoundImg <Images/Btn/btn_swith_off>", screen);
            Assert.DoesNotContain("bgMusic (playing", screen);
            Assert.Contains("bgMusic (playing Sounds/bg)", s.Do("click " + Config + "bgSoundBtn"));
            screen = s.Do("click " + Config + "gameSoundBtn");
            Assert.Equal(0, PlayerPrefs.GetInt("gamemusicon"));
            Assert.Contains("gameSoundImg <Images/Btn/btn_swith_off>", screen);

            // A wrong code word leaves gold at 0. The right one shows a 500 gold reward, and
            // submitting it again only says the reward was already taken, so gold stays 500.
            s.Do("click " + Config + "anhaoBtn");
            Assert.Contains("\"暗号不对哦！\"", s.Do("type " + Input + "inputField elbere", "click " + Input + "sureBtn"));
            Assert.Equal(0, PlayerPrefs.GetInt("playergold"));
            screen = s.Do("type " + Input + "inputField elberel", "click " + Input + "sureBtn");
            Assert.Contains("titleText \"元宝 x500\"", screen);
            Assert.Contains("\"你已获取奖励！\"", s.Do("click " + Input + "sureBtn"));
            Assert.Equal(500, PlayerPrefs.GetInt("playergold"));
        }
    }

    [Fact]
    public void SaveFilesCreateSwitchAndDelete()
    {
        using (Session s = Home())
        {
            SaveFiles(s);
            // Cancelling the form of an empty cell closes it without making a save.
            Assert.Contains("cancelBtn", s.Do("click " + Cell + "1/createBtn"));
            Assert.DoesNotContain("RoleSetting(Clone)", s.Do("click " + Form + "cancelBtn"));
            // The name holds a quote and a backslash on purpose; after creating, slot 1 is the
            // current save.
            NewSlot(s, 1, "任", "盈\"盈\\");
            Assert.Equal(1, PlayerPrefs.GetInt("prefileindex"));
            string screen = SaveFiles(s);
            Assert.Contains("roleName \"令狐冲\"", CellText(screen, 0));
            // A quote or backslash in a name is kept in the text save.
            Assert.Contains("roleName \"任盈\"盈\\\"", CellText(screen, 1));
            // Only cell 0 shows an enter button here, because slot 1 is the one in use; cell 2 is
            // still empty.
            Assert.Contains("enterJHBtn", CellText(screen, 0));
            Assert.DoesNotContain("enterJHBtn", CellText(screen, 1));
            Assert.Contains("createBtn", CellText(screen, 2));

            // Entering slot 0 switches the current save back and returns to Home with that slot's
            // character name.
            screen = s.Do("click " + Cell + "0/enterJHBtn");
            Assert.Contains("== Home ==", screen);
            Assert.Contains("nameText \"令狐冲\"", screen);
            Assert.Equal(0, PlayerPrefs.GetInt("prefileindex"));

            SaveFiles(s);
            // The slot in use can't be deleted, and its text file stays. Deleting slot 1 removes
            // herotxt1.txt and closes the save list with no waiting panel left behind.
            Assert.Contains("不可删除", s.Do("click " + Cell + "0/delBtn", "click View/Dialog(Clone)/rightBtn"));
            Assert.True(File.Exists("herotxt0.txt"));
            s.Do("click View/Tip(Clone)/sureBtn", "click " + Cell + "1/delBtn");
            screen = s.Do("click View/Dialog(Clone)/rightBtn");
            Assert.Contains("删除成功！", screen);
            Assert.DoesNotContain("Waiting(Clone)", screen);
            Assert.DoesNotContain("SaveFile(Clone)", screen);
            Assert.False(File.Exists("herotxt1.txt"));
            // The settings panel is still open, so its file button alone reopens the list, where
            // cell 1 is empty again.
            screen = s.Do("click View/Tip(Clone)/sureBtn", "click " + Config + "fileBtn");
            Assert.Contains("createBtn", CellText(screen, 1));
            Assert.DoesNotContain("enterJHBtn", CellText(screen, 1));
        }
    }

    [Fact]
    public void EachSaveCellSummarisesItsOwnSlotAndASwitchCarriesTheSave()
    {
        using (Session s = Home())
        {
            // These friends, the store, the occupied place and the 7 gold all go into slot 0
            // before slot 1 is made.
            UtilityFunc.AddFriend(1, "");
            UtilityFunc.AddFriend(4, "");
            UtilityFunc.OpenStore(1);
            UtilityFunc.Occupy(2);
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsGold, 7);
            SaveFiles(s);
            NewSlot(s, 1, "任", "盈盈");
            UtilityFunc.AddFriend(5, "");
            string screen = SaveFiles(s);
            // Each cell reads its own slot. Slot 0 lists 2 friends, 1 store and 1 taken place,
            // while slot 1 lists only its 1 friend and leaves the other parts out.
            Assert.Contains("roleSN \"2个好友 开1个铺子 攻占了1个门派山头\"", CellText(screen, 0));
            Assert.Contains("roleSN \"1个好友 \"", CellText(screen, 1));
            Assert.Equal(1, PlayerPrefs.GetInt("prefileindex"));

            // Switching to slot 0 brings back its gold and its 2 friends, so the stored data
            // follow the slot.
            s.Do("click " + Cell + "0/enterJHBtn");
            Assert.Equal(7, PlayerPrefs.GetInt("playergold"));
            Assert.Equal(2, UtilityFunc.FriendsAll().Count);
            // Deleting slot 1 empties its database; a new character there starts with none of it.
            SaveFiles(s);
            s.Do("click " + Cell + "1/delBtn", "click View/Dialog(Clone)/rightBtn", "click View/Tip(Clone)/sureBtn",
                "click " + Config + "fileBtn");
            NewSlot(s, 1, "东方", "白");
            // FriendsAll gives null, not an empty list, when no friend is stored.
            Assert.Null(UtilityFunc.FriendsAll());
            Assert.Equal(0, PlayerPrefs.GetInt("playergold"));
        }
    }

    [Fact]
    public void DiaryPagesRecordsAndTakesOneNote()
    {
        using (Session s = new Session())
        {
            s.NewCharacter();
            // With no record, the book opens on its cover with the not-yet-recorded text.
            string screen = s.Do("click Controller/recordBtn");
            Assert.Contains("coverImg", screen);
            Assert.Contains("\"尚未记录\"", screen);
            s.Do("click " + Book + "closeBtn");
            UtilityFunc.AddRecord("拜师", "一");
            UtilityFunc.AddRecord("出师", "二");
            // The book opens on the latest record, which has no next button; going back reaches
            // the first record, which has no back button.
            screen = s.Do("click Controller/recordBtn");
            Assert.Contains("eventTitle \"出师\"", screen);
            Assert.DoesNotContain("nextBtn", screen);
            screen = s.Do("click " + Book + "backBtn");
            Assert.Contains("eventTitle \"拜师\"", screen);
            Assert.DoesNotContain("backBtn", screen);

            s.Do("click " + Book + "addSNBtn");
            // An empty note and a 201-character note are both refused; exactly 200 characters is
            // accepted and closes the input panel.
            Assert.Contains("什么都没写", s.Do("click " + Input + "sureBtn"));
            Assert.Contains("不能超过200字", s.Do("type " + Input + "inputField " + new string('字', 201), "click " + Input + "sureBtn"));
            screen = s.Do("type " + Input + "inputField " + new string('字', 200), "click " + Input + "sureBtn");
            Assert.Contains("填写成功！", screen);
            Assert.DoesNotContain("InputSure(Clone)", screen);
            // The page shows the note at once, and the note can't be written a second time.
            Assert.Contains("eventSN \"" + new string('字', 200) + "\"", screen);
            Assert.DoesNotContain("addSNBtn", screen);
            Assert.Contains("eventTitle \"出师\"", s.Do("click " + Book + "nextBtn"));

            // Home's book opens the same way, on the latest record.
            screen = s.Do("click " + Book + "closeBtn", "click Controller/homeBtn", "click Controller/bookBtn");
            Assert.Contains("eventTitle \"出师\"", screen);
            Assert.Contains("eventTitle \"拜师\"", s.Do("click " + Book + "backBtn"));
        }
    }

    [Fact]
    public void HonorsAreLitWhenReachedAndTellTheirRequirement()
    {
        using (Session s = Home())
        {
            // Honor 5's image is lit from the start while honor 1's is not, and tapping an unlit
            // honor tells what it still needs.
            string screen = s.Do("click Controller/honorBtn");
            Assert.Contains("honor5Btn [button] <Images/Btn/honor5>", screen);
            Assert.DoesNotContain("<Images/Btn/honor1>", screen);
            screen = s.Do("click View/Honor(Clone)/honor1Btn");
            Assert.Contains("titleText \"独孤求败\"", screen);
            Assert.Contains("你还需要打败", screen);
            Assert.Contains("你需要闯过所有关卡", s.Do("click View/MessageShow(Clone)/closeBtn", "click View/Honor(Clone)/honor0Btn"));

            // Winning a 1v1 against every role with a level above 0 meets honor 1's requirement,
            // so its image lights once the panel is reopened.
            foreach (Role r in FileC.instance.jsonRoleArr.Where(r => r.level > 0))
                UtilityFunc.RoleFight1v1(r.ids, true);
            screen = s.Do("click View/MessageShow(Clone)/closeBtn", "click View/Honor(Clone)/closeBtn", "click Controller/honorBtn");
            Assert.Contains("honor1Btn [button] <Images/Btn/honor1>", screen);
            Assert.Contains("你已经没有任何对手了！", s.Do("click View/Honor(Clone)/honor1Btn"));
        }
    }

    [Fact]
    public void SoundsPlayOnlyWhileTheirSettingIsOn()
    {
        using (Session s = new Session())
        {
            // Background music plays as soon as the character is made.
            Assert.Contains("bgMusic (playing Sounds/bg)", s.NewCharacter());
            // With game sounds off, opening the delete dialog plays nothing. The left button
            // closes the dialog, and once sounds are back on the same dialog plays its sound.
            s.Do("click Controller/homeBtn", "click Controller/configBtn", "click " + Config + "gameSoundBtn", "click " + Config + "fileBtn");
            Assert.DoesNotContain("gameSound (playing", s.Do("click " + Cell + "0/delBtn"));
            s.Do("click View/Dialog(Clone)/leftBtn", "click " + Config + "gameSoundBtn");
            Assert.Contains("gameSound (playing Sounds/dialog2)", s.Do("click " + Cell + "0/delBtn"));
            // The background switch left off lasts through a relaunch.
            s.Do("click " + Config + "bgSoundBtn");
            Assert.DoesNotContain("bgMusic (playing", s.Relaunch());
        }
    }
}
