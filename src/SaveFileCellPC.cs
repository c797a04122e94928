/*
 * Shows one save slot and acts on it. If the slot's text file exists, the cell reads its JSON to
 * fill in the portrait, name, career and a summary line. If it does not, everything but the create
 * button is hidden. Entering a slot writes the active slot out to its file, clears the player
 * keys, copies the chosen file's entries into PlayerPrefs and loads the Home scene. The
 * PlayerPrefs key "prefileindex" marks the active slot; entering changes it, and deleting is
 * refused for that slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;

public class SaveFileCellPC : MonoBehaviour {
	public Image roleImg;
	public Button delBtn,createBtn,enterJHBtn;
	public Text roleName,roleCareer,roleSN;

	/// <summary>
	/// Keeps the slot index for EnterJH, which is added as a listener with no parameters and so
	/// cannot take the index as an argument.
	/// </summary>
	int ids;

	public void InitView(int fileIndex){
		ids = fileIndex;
		createBtn.onClick.AddListener (() => {
			CreateFile(fileIndex);
		});
		enterJHBtn.onClick.AddListener (EnterJH );
		string filePath = UtilityFunc.TxtPathName (fileIndex);
		if (File.Exists (filePath)) {
			createBtn.gameObject.SetActive (false);
			ShowInfo (fileIndex);
			// The cell for the slot that is already loaded hides its enter button.
			if (PlayerPrefs.GetInt ("prefileindex") == fileIndex) {
				enterJHBtn.gameObject.SetActive (false);
			}
		} else {
			roleImg.gameObject.SetActive (false);
			roleName.gameObject.SetActive (false);
			enterJHBtn.gameObject.SetActive (false);
			delBtn.gameObject.SetActive (false);
			roleCareer.gameObject.SetActive (false);
			roleSN.gameObject.SetActive(false);

		}

		// The prompt uses roleName.text, which ShowInfo fills only when the file exists; for an
		// empty slot the delete button is hidden anyway.
		delBtn.onClick.AddListener (() => {
			UtilityFunc.SureTip(UtilityFunc.TopViewTrans() ,"确定删除？！" ,"确定删除【"+ roleName.text + "】的档案？",()=>{
				DeleteFile(fileIndex);
			});
		});
	}

	void ShowInfo(int fileIndex){
		PrefFile[] prefs = ReadPlayerFile (fileIndex).content;
		// FriendsAll and PlaceAll read the slot in prefileindex, so it points at this cell's slot meanwhile.
		int currentFileIndex = PlayerPrefs.GetInt ("prefileindex");
		PlayerPrefs.SetInt ("prefileindex", fileIndex);
		System.Collections.Generic.List<DbFriend> friends = UtilityFunc.FriendsAll ();
		System.Collections.Generic.List<DbPlace> places = UtilityFunc.PlaceAll ();
		PlayerPrefs.SetInt ("prefileindex", currentFileIndex);

		int occupyCount = 0;
		int openStoreCount = 0;
		string snString = string.Empty;
		// Example: 3 friends, 2 open stores and 1 occupied place give "3个好友 开2个铺子 攻占了1个门派山头". A
		// null list or a zero count leaves its part out.
		if (friends != null) {
			snString = friends.Count + "个好友 ";
		}
		if (places != null) {
			for (int i = 0; i < places.Count; i++) {
				if (places[i].occupy == WORDS.Place_occupy_ok) {
					occupyCount = occupyCount + 1;
				} 
				if (places[i].openStore == WORDS.Place_Open_store_ok) {
					openStoreCount = openStoreCount + 1;
				}
			}
		}
		if (openStoreCount > 0) {
			snString += "开" + openStoreCount + "个铺子 ";
		}
		if (occupyCount > 0) {
			snString += "攻占了" + occupyCount + "个门派山头";
		}
		roleSN.text = snString;

		for(int i=0;i<prefs.Length;i++){
			if (prefs [i].prefKey == "playersex") {
				// The stored sex is parsed as an int; any value other than WORDS.Value_sex_male
				// gets the female head.
				roleImg.sprite = UtilityFunc.UtilitySprite ( int.Parse(prefs [i].prefValue)==WORDS.Value_sex_male ? "head_male" : "head_female");	
			}else if (prefs [i].prefKey == "playername") {
				roleName.text = prefs [i].prefValue;
			}else if(prefs [i].prefKey == "playercareer"){
				// The stored career value is an index into jsonCareerArr.
				roleCareer.text = FileC.instance.jsonCareerArr[int.Parse(prefs[i].prefValue)].name;
			}
		}
	}
	/// <summary>
	/// Reads the whole slot file and deserializes it with JsonUtility; its content array holds key,
	/// value and value-type entries.
	/// </summary>
	JsonPlayerFile ReadPlayerFile(int fileIndex){
		string filePath = UtilityFunc.TxtPathName (fileIndex);
		string json = File.ReadAllText(filePath);
		return JsonUtility.FromJson<JsonPlayerFile>(json);
	}

	void EnterJH(){
		UtilityFunc.WaitingView ("切换中...");
		// The order matters: the active slot is written to its file before the player keys are
		// cleared, so its data is not lost. The new file is loaded next, and prefileindex is
		// updated and saved before the scene loads.
		UtilityFunc.SaveTxtFile (PlayerPrefs.GetInt ("prefileindex"));
		UtilityFunc.DeletePlayerKey ();
		UseNewFile (ids);
		PlayerPrefs.SetInt ("prefileindex", ids);
		PlayerPrefs.Save ();
		SceneManager.LoadScene ("Home");
	}
	void DeleteFile(int fileIndex){
		Debug.Log ("删除文档：" + fileIndex);
		// Deleting the active slot would remove data that PlayerPrefs still holds, so the player
		// must switch to another slot first.
		if (fileIndex == PlayerPrefs.GetInt ("prefileindex")) {
			UtilityFunc.ShowTip ("不可删除", "请先切换到其他存档，再删此！", UtilityFunc.TopViewTrans ());
			return;
		}
		UtilityFunc.WaitingView ("删除中");
		// Removes both the slot's text file and its database data.
		UtilityFunc.DeletePlayerTxtFile(fileIndex);
		UtilityFunc.ClearPlayerDb (fileIndex);
		UtilityFunc.ClearAddThing ();
		UtilityFunc.ShowTip ("删除成功！", "该档案已被删除.", UtilityFunc.TopViewTrans ());
	}
	void CreateFile(int fileIndex){
		Debug.Log ("新建文档：" + fileIndex);
		// Writes the active slot out before the role-setting view opens for the new slot index.
		UtilityFunc.SaveTxtFile (PlayerPrefs.GetInt("prefileindex"));
		Transform roleSettingTrans = UtilityFunc.InitPrefab ("Prefabs/RoleSetting", UtilityFunc.TopViewTrans ());
		RoleSettingPC roleSettingPC = roleSettingTrans.GetComponent<RoleSettingPC> ();
		roleSettingPC.InitView (false,fileIndex);
	}
	void UseNewFile(int fileIndex){
		Debug.Log ("使用新文档：" + fileIndex);
		PrefFile[] prefs = ReadPlayerFile (fileIndex).content;
		for(int i=0;i<prefs.Length;i++){
			PrefFile pref = prefs [i];
			// Type "0" entries are stored as ints and type "1" entries as strings; entries of any
			// other type are skipped. int.Parse throws on a non-numeric value.
			if (pref.valueType == "0") {
				PlayerPrefs.SetInt (pref.prefKey, int.Parse (pref.prefValue));
			} else if (pref.valueType == "1") {
				PlayerPrefs.SetString (pref.prefKey, pref.prefValue);
			}
			Debug.Log ("setKey:" + i);
		}
		PlayerPrefs.Save ();
	}
}
