/*
 * Drives the wu screen through a Session as a player would, checking both the shown screen text
 * and the saved state behind it. Goods, skills and skill points are granted directly through
 * UtilityFunc once NewCharacter has reached Map. The first test wears and removes a weapon, fills
 * and clears a skill slot, and spends points on a level; the second pushes a skill to its cap and
 * checks the height of a full skill list.
 */
using UnityEngine;
using Xunit;

public class WuTests
{
    /// <summary>
    /// Path prefix of the equipment popup, so the cell and button paths below read relative to it.
    /// </summary>
    const string Doing = "View/EquipDoing(Clone)/";

    [Fact]
    public void EquipmentAndSkillsAreWornUsedAndLevelled()
    {
        using (Session s = new Session())
        {
            s.NewCharacter(career: 0);
            UtilityFunc.ChangeGoods(1, 1);
            UtilityFunc.ChangeGoods(7, 1);
            UtilityFunc.AddSkill(0);
            UtilityFunc.AddSkill(2);
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsWXD, 150);
            // Damage is still the bare career 50 here, since the level and weapon bonuses appear
            // only once a change rebuilds the stats.
            string screen = s.Do("click Controller/wuBtn");
            Assert.Contains("伤害: 50 ", screen);

            // The list holds the weapons, stronger first. Stats are rebuilt on a change: career 50,
            // level 1 adds 4, 木剑 10.
            screen = s.Do("click Controller/weaponBtn");
            Assert.Contains("nameText \"铁剑\"", screen);
            // Cell #1 is 木剑, second behind the stronger 铁剑; wearing it takes the only 木剑 out of
            // the bag, and damage becomes 50 + 4 + 10 = 64.
            screen = s.Do("click " + Doing + "content/EquipCell(Clone)#1/putOnBtn");
            Assert.DoesNotContain("EquipDoing(Clone)", screen);
            Assert.Contains("weaponBtn [button] <Images/Goods/goods1m>", screen);
            Assert.Contains("伤害: 64 ", screen);
            Assert.Equal(0, UtilityFunc.GoodsAmount(1));
            // Taking it off returns it to the bag.
            screen = s.Do("click Controller/weaponBtn");
            Assert.Contains("oldEquipName \"木剑\"", screen);
            screen = s.Do("click " + Doing + "oldEquip/downBtn");
            Assert.Contains("weaponBtn [button] <Images/Utility/blank>", screen);
            // With no weapon the level bonus stays: 50 + 4 = 54.
            Assert.Contains("伤害: 54 ", screen);
            Assert.Equal(1, UtilityFunc.GoodsAmount(1));

            // Equip a skill into the first slot, then unequip it.
            screen = s.Do("click Controller/skill1Btn", "click View/SkillDoing(Clone)/content/SkillCell(Clone)#0/skillBtn");
            Assert.Contains("skill1Text \"太祖长拳\"", screen);
            screen = s.Do("click Controller/skill1Btn");
            Assert.Contains("skillNameText \"【 卸下 】\"", screen);
            // Cell #0 is now the 卸下 entry, so this click clears the slot.
            screen = s.Do("click View/SkillDoing(Clone)/content/SkillCell(Clone)#0/skillBtn");
            Assert.DoesNotContain("skill1Text \"", screen);
            Assert.Null(UtilityFunc.SkillInUse());

            // 罗汉棍法 (star 1) costs 100 points a level: one level up, then too few points.
            screen = s.Do("click Controller/skillContent/SkillRect(Clone)#1/SkillBtn", "click View/SkillDetail(Clone)/upLevelBtn");
            Assert.Contains("\"升级成功！\"", screen);
            Assert.Equal(2, UtilityFunc.PlayerSkillLevel(2));
            // The 150 points less one level's 100 leave 50, short of the next 100.
            Assert.Equal(50, PlayerPrefs.GetInt("playerWXD"));
            screen = s.Do("click View/Tip(Clone)/sureBtn", "click View/SkillDetail(Clone)/upLevelBtn");
            Assert.Contains("\"武学点不够！\"", screen);
            Assert.Equal(2, UtilityFunc.PlayerSkillLevel(2));
        }
    }

    [Fact]
    public void SkillLevelStopsAtItsCap()
    {
        using (Session s = new Session())
        {
            s.NewCharacter();
            UtilityFunc.AddSkill(0);
            s.Do("click Controller/wuBtn", "click Controller/skillContent/SkillRect(Clone)/SkillBtn");
            // A star-0 skill costs nothing and stops at level 6.
            for (int i = 0; i < 5; i++) s.Do("click View/SkillDetail(Clone)/upLevelBtn", "click View/Tip(Clone)/sureBtn");
            Assert.Equal(6, UtilityFunc.PlayerSkillLevel(0));
            string screen = s.Do("click View/SkillDetail(Clone)/upLevelBtn");
            Assert.Contains("\"不可升级\"", screen);
            Assert.Contains("该武学已修炼至最高境界！", screen);
            Assert.Equal(6, UtilityFunc.PlayerSkillLevel(0));

            // One skill in use and twelve others fill five rows of three: 700 high.
            for (int id = 1; id <= 12; id++) UtilityFunc.AddSkill(id);
            UtilityFunc.UseSkill(0, true);
            s.Do("click View/SkillDetail(Clone)/closeBtn", "click Controller/skill1Btn");
            Assert.Equal(700, ((RectTransform)GameObject.Find("View/SkillDoing(Clone)/contentRT").transform).sizeDelta.y);
        }
    }
}
