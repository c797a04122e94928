/*
 * A cell in the skill picker. It shows a skill's sprite and name, or a remove label for the
 * equipped skill. A click equips or unequips the skill, then has the WuSC on "Controller" redraw
 * the equipped skills.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillCellPC : MonoBehaviour {
	public Button skillBtn;
	public Image skillImg;
	public Text skillNameText;

	public void InitView(int skillID,bool isOldSkill=false){
		Debug.Log ("addingcell:"+skillID);
		Skill skill = FileC.instance.jsonSkillArr [skillID];
		skillImg.sprite = UtilityFunc.SkillSprite (skill.ids);
		skillNameText.text = isOldSkill ? "【 卸下 】" : skill.name;

		skillBtn.onClick.AddListener (() => {
			// The equipped skill's cell passes false, so the click removes it; other cells pass
			// true.
			UseSkill(skillID , !isOldSkill);
		});
	}

	void UseSkill(int skillID , bool shouldUse){
		UtilityFunc.UseSkill (skillID , shouldUse);
		RefreshSkill ();
		UtilityFunc.ClearAddThing ();
	}

	void RefreshSkill(){
		WuSC wusc = GameObject.Find ("Controller").GetComponent<WuSC> ();
		wusc.ShowUsingSkills ();
	}
}
