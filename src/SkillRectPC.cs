/*
 * Shows a skill icon on a background chosen by the skill's star rating. A click opens a
 * SkillDetail popup under the top view for the same skill ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillRectPC : MonoBehaviour {
	public Image skillImg,skillBgImg;
	public Button SkillBtn;



	// Use this for initialization
	public void InitView( int skillID) {
		skillImg.sprite = UtilityFunc.SkillSprite (skillID);
		skillBgImg.sprite = UtilityFunc.GoodsBg (FileC.instance.jsonSkillArr [skillID].star);

		SkillBtn.onClick.AddListener (() => {
			ShowDetail (skillID);
		});
	}

	void ShowDetail(int skillID){
		Transform skilldetailTrans = UtilityFunc.InitPrefab ("Prefabs/SkillDetail", UtilityFunc.TopViewTrans ());
		SkillDetailPC skillDetail = skilldetailTrans.GetComponent<SkillDetailPC>();
		skillDetail.InitView (skillID);
	}

}
