/*
 * Runs the new-character screen. Start fills the career dropdown from the career table and wires
 * the buttons, while InitView records the save slot and whether this is the first setup.
 * Confirming validates the names, writes the player's identity and the chosen career's base stats
 * to PlayerPrefs, and saves. It then creates the slot's text file and database and loads the Map
 * scene after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoleSettingPC : MonoBehaviour {

	public Image roleImg;
	public InputField familyNameText;
	public InputField ownNameText;
	public Button maleBtn;
	public Button femaleBtn;
	public Button sureBtn;
	public Button cancelBtn;
	public Dropdown careerList;
	public Image maleChooseImg;
	public Image femaleChooseImg;

	bool isFirstTime;
	int fileIndex;
	int sexValue;
	int careerIndex;

	public void InitView(bool isFirstTimeSetting,int playerFileIndex)
	{
		fileIndex = playerFileIndex;
		isFirstTime = isFirstTimeSetting;
		// First setup hides cancel. Otherwise cancel destroys this panel.
		if (isFirstTimeSetting) {
			cancelBtn.gameObject.SetActive (false);
		}
	}

	// Use this for initialization
	void Start () {
		femaleChooseImg.gameObject.SetActive (false);
		cancelBtn.onClick.AddListener(()=>
			{
				Destroy(this.gameObject);
			});
		// Options are added in table order, so the dropdown index doubles as the career index.
		// careerIndex stays 0, the first career, if the player never changes the selection.
		List<string> careerNames = new List<string> ();
		for(int i =0;i<FileC.instance.jsonCareerArr.Length;i++)
		{
			careerNames.Add (FileC.instance.jsonCareerArr[i].name);
		}
		careerList.ClearOptions ();
		careerList.AddOptions (careerNames);
		careerList.onValueChanged.AddListener(ChooseCareer);
		maleBtn.onClick.AddListener (ChooseMale);
		femaleBtn.onClick.AddListener (ChooseFemale);
		sureBtn.onClick.AddListener (EnterJianghu);
	}

	void ChooseCareer(int careerTypeIndex)
	{
		Debug.Log("career"+careerTypeIndex);
		careerIndex =careerTypeIndex;
	}

	void ChooseMale()
	{
		maleChooseImg.gameObject.SetActive (true);
		femaleChooseImg.gameObject.SetActive (false);
		roleImg.sprite = Resources.Load<Sprite> ("Images/Roles/male");
		sexValue = WORDS.Value_sex_male;
	}

	void ChooseFemale()
	{
		maleChooseImg.gameObject.SetActive (false);
		femaleChooseImg.gameObject.SetActive (true);
		roleImg.sprite = Resources.Load<Sprite> ("Images/Roles/female");
		sexValue = WORDS.Value_sex_female;
	}

	void EnterJianghu()
	{
		// The checks run in order and stop at the first failure, so a three-character family name
		// shows the length tip even when the given name is empty.
		if (familyNameText.text.Length > 2) {
			UtilityFunc.ShowTip ("姓氏太长","小于等于2个字",gameObject.transform);
			return;
		}else if (ownNameText.text.Length > 6) {
			UtilityFunc.ShowTip ("名字太长","小于等于6个字",gameObject.transform);
			return;
		}
		else if (familyNameText.text.Length == 0 || ownNameText.text.Length == 0) {
			UtilityFunc.ShowTip ("请输入姓名","请留下大侠的名字",gameObject.transform);
			return;
		}

		UtilityFunc.WaitingView ("进入中...");


		// When an existing character is replaced, DeletePlayerKey runs before any of the new keys
		// are written.
		if (!isFirstTime) {
			UtilityFunc.DeletePlayerKey ();
		}
		PlayerPrefs.SetInt ("prefileindex", fileIndex);
		PlayerPrefs.SetInt ("playersex", sexValue);
		PlayerPrefs.SetInt ("playercareer", careerIndex); 
		PlayerPrefs.SetString ("playername",familyNameText.text+ownNameText.text);
		PlayerPrefs.SetString ("playerfamilyname",familyNameText.text);
		PlayerPrefs.SetString ("playerownname",ownNameText.text);
		PlayerPrefs.SetInt ("playerlevel", 1);
		// This must follow the playercareer write, because BasicBodyData reads the career index
		// back from PlayerPrefs.
		BasicBodyData ();
		if (PlayerPrefs.GetInt ("firstlaunch") == 0&&isFirstTime) {
			PlayerPrefs.SetInt ("firstlaunch", 1);
		}

		// PlayerPrefs are saved before the text file and database are created for fileIndex.
		PlayerPrefs.Save ();

		UtilityFunc.SaveTxtFile (fileIndex);
		UtilityFunc.CreateDb (fileIndex);
		StartCoroutine (EnterMap ());
	}

	IEnumerator EnterMap()
	{
		yield return new WaitForSeconds (1f);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Map");
	}
	/// <summary>
	/// 人开始的基础属性
	/// </summary>
	void BasicBodyData()
	{
		// Copies the career's base stats into the player keys that RoleFightingPC.InitView reads
		// for the player. No buff percent keys are written here.
		Career career = FileC.instance.jsonCareerArr [PlayerPrefs.GetInt ("playercareer")];
		PlayerPrefs.SetInt ("playerhp", career.hp);
		PlayerPrefs.SetInt ("playermp", career.mp);
		PlayerPrefs.SetInt ("playerattack", career.attack);
		PlayerPrefs.SetInt ("playerdefend", career.defend);
		PlayerPrefs.SetInt ("playeravoid", career.avoid);
		PlayerPrefs.SetInt ("playerhitOk", career.hitOk);
		PlayerPrefs.SetInt ("playerdrugOut", career.drugOut);
		PlayerPrefs.SetInt ("playeruseDrug", career.useDrug);
		PlayerPrefs.SetInt ("playerluck", career.luck);
		PlayerPrefs.SetInt ("playerblood", career.blood);
		PlayerPrefs.SetInt ("playerrebound", career.rebound);
		PlayerPrefs.SetInt ("playergroup",0);

	}
}
