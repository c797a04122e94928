/*
 * A popup for one skill that joins the static data in jsonSkillArr with the player's saved level
 * from SkillByID. ShowInfo fills in the level, cost, points held and effect text. UpSkill checks
 * the level cap and the points held, takes the points, raises the level, then calls ShowInfo again
 * to refresh the view. The cost and the cap both follow from the skill's star rating.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillDetailPC : MonoBehaviour {
	public Image skillImg;
	public Text nameText , levelText , desText , preLevelText , upNeedText , haveText , nextLevelText;
	public Button closeBtn, upLevelBtn;



	public void InitView(int skillID){
		Skill skill = FileC.instance.jsonSkillArr [skillID];
		DbSkill dbSkill = UtilityFunc.SkillByID (skillID);
		skillImg.sprite = UtilityFunc.SkillSprite (skillID);
		nameText.text = skill.name;
		desText.text = skill.des;
		ShowInfo (skillID);

		upLevelBtn.onClick.AddListener (()=>{
			UpSkill(skillID);
		});
		closeBtn.onClick.AddListener (() => {
			Destroy(this.gameObject);
		});
	}

	void ShowInfo(int skillID){
		Skill skill = FileC.instance.jsonSkillArr [skillID];
		DbSkill dbSkill = UtilityFunc.SkillByID (skillID);
		levelText.text = dbSkill.level.ToString();
		upNeedText.text = UpNeedWxd (dbSkill.level, skill.star) + "武学点";
		haveText.text = PlayerPrefs.GetInt ("playerWXD") + "武学点";

		preLevelText.text = "当前等级:" + AbilityOfSkill(skillID , dbSkill.level);
		// At the cap, a max-level message replaces the next-level effect.
		nextLevelText.text = dbSkill.level >= TopLevel(skill.star) ? "该武学已修炼至最高境界！" : "下一等级" + AbilityOfSkill (skillID, dbSkill.level + 1);
	}

	void UpSkill(int skillID){
		Skill skill = FileC.instance.jsonSkillArr [skillID];
		DbSkill dbSkill = UtilityFunc.SkillByID (skillID);
		int preLevel = dbSkill.level;

		if (preLevel >= TopLevel (skill.star)) {
			UtilityFunc.ShowTip ("不可升级" , "你已升至最高等级！" , UtilityFunc.TopViewTrans ());
		} else {
			int need = UpNeedWxd (preLevel, skill.star);
			if (PlayerPrefs.GetInt ("playerWXD") >= need) {
				// The points are taken through ChangePointGoods with a negative amount before the
				// level is raised.
				UtilityFunc.ChangePointGoods (PointGoodsType.PointGoodsWXD, -need);
				UtilityFunc.UpSkillLevel (skillID);
				UtilityFunc.ShowTip ("升级成功！", "已升至" + (preLevel + 1) + "级。" , UtilityFunc.TopViewTrans());
				ShowInfo (skillID);
			} else {
				UtilityFunc.ShowTip ("武学点不够！", "总共需要" + need + "武学点." , UtilityFunc.TopViewTrans());
			}
		}
	}

	int UpNeedWxd(int preLevel , int skillStar){
		// Example: star 2 at level 3 costs 6 × WXD_need_per_level. At level 0 the cost would be 0.
		return skillStar * WORDS.WXD_need_per_level * preLevel;
	}

	int TopLevel(int star){
		// Star 1 caps at level 10 and star 3 at 18.
		return star * 4 + 6;
	}

	string AbilityOfSkill(int skillID , int level){
		string str = string.Empty;
		Skill skill = FileC.instance.jsonSkillArr [skillID];
		switch (skill.fightType) {
		case SkillFightType.SkillAddMp:
			// Percentage effects use basic + add × (level − 1), so level 1 shows basic. Example:
			// basic 10, add 2, level 4 gives 16%. Round counts use basic + level/3 in integer
			// division, so level 5 adds 1.
			str = "使友方增加" + (skill.basic + skill.add *(level -1)) + "%内力。";
			break;
		case SkillFightType.SkillFTDrug:
			str = "使敌方中毒" + (skill.basic + level/3) + "回合。";
			break;
		case SkillFightType.SkillFTAddHP:
			str = "使好友增加" + (skill.basic + skill.add *(level -1)) + "%气血。";
			break;
		case SkillFightType.SkillFTSleep:
			str = "使敌方眩晕" + (skill.basic + level/3) + "回合。";
			break;
		case SkillFightType.SkillSpecial:
			str = "...";
			break;
		case SkillFightType.SkillFTAttack:
			str = "对敌方造成" + (skill.basic + skill.add *(level -1)) + "%额外伤害。";
			break;
		case SkillFightType.SkillFTAddDefend:
			str = "使友方增加" + (skill.basic + skill.add *(level -1)) + "%防御。";
			break;
		case SkillFightType.SkillAddAttack:
			str = "使友方增加" + (skill.basic + skill.add *(level -1)) + "%攻击。";
			break;
		case SkillFightType.SkillReduceAttack:
			str = "使敌方降低" + (skill.basic + skill.add *(level -1)) + "%攻击伤害。";
			break;
		case SkillFightType.SkillFTReduceDefend:
			str = "使敌方降低" + (skill.basic + skill.add *(level -1)) + "%防御。";
			break;
		case SkillFightType.SkillFTShield:
			str = "使好友处于刀枪不入状态" + (skill.basic + level/3) + "回合。";
			break;
		default:
			break;
		}
		return str;
	}
}
