/*
 * Lists skills to equip: the equipped skill first, marked old, then each skill from SkillNotInUse.
 * A negative usingSkillID means none is equipped. When rows of three are taller than 560, the
 * content is grown to fit and moved up by half the excess.
 */
using UnityEngine;
using UnityEngine.UI;


public class SkillDoingPC : MonoBehaviour {
	public Transform content;
	public RectTransform contentRT;
	public Button closeBtn;
	const float basicContentH = 560;
	const float cellSize = 140;

	public void InitView(int usingSkillID){
		Debug.Log ("using:"+usingSkillID);
		int[] notInUseArr = UtilityFunc.SkillNotInUse ();
		if (usingSkillID >= 0) {
			AddCell(usingSkillID , true);
		}
		if (notInUseArr != null) {
			//控制可滑动区域
			// Rows of three, rounded up, counting the equipped skill's cell.
			int cellCount = notInUseArr.Length + (usingSkillID >= 0 ? 1 : 0);
			// Example: 7 cells make (7+2)/3 = 3 rows, 420, so nothing changes. 14 cells make 5
			// rows, 700: the height becomes 700 and the content moves up by 70.
			float totalCellH = cellSize * ((cellCount + 2) / 3);
			if (totalCellH > basicContentH) {
				contentRT.anchoredPosition = new Vector2 (0, (totalCellH - basicContentH) / 2);
				contentRT.sizeDelta = new Vector2 (contentRT.rect.width, totalCellH);
			}

			for (int i=0; i<notInUseArr.Length; i++) {
				AddCell (notInUseArr [i],false);
			}
		}
		closeBtn.onClick.AddListener (() => {
			Destroy(this.gameObject);
		});
	}

	void AddCell(int skillID , bool isOldSkill=false){
		Debug.Log ("add:"+skillID);
		Transform skillTrans = UtilityFunc.InitPrefab ("Prefabs/SkillCell", content);
		SkillCellPC skillCell = skillTrans.GetComponent<SkillCellPC> ();
		skillCell.InitView (skillID , isOldSkill);
	}
}
