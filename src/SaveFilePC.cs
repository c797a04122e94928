/*
 * Builds the save-slot list, one SaveFileCell per index from Playerfile_startIndex to
 * Playerfile_MaxIndex inclusive. Closing destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveFilePC : MonoBehaviour {
	public Transform content;
	public Button closeBtn;

	void Start () {
		closeBtn.onClick.AddListener (() => {
			Destroy(this.gameObject);
		});
		for(int i=WORDS.Playerfile_startIndex;i<=WORDS.Playerfile_MaxIndex;i++){
			Transform sfTrans = UtilityFunc.InitPrefab("Prefabs/SaveFileCell" , content);
			SaveFileCellPC sfPC = sfTrans.GetComponent<SaveFileCellPC>();
			sfPC.InitView(i);
		}
	}
	
}
