/*
 * Startup scene. After 0.2 s it reads "firstlaunch": on 0, which is also what an unset key reads,
 * it turns the music settings on and opens role setting with an intro dialog. On any other value
 * it shows a loading view for 2 s and loads Home, but only if FileC's goods, place, role and skill
 * arrays are all loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreLoadSC : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		Debug.Log("PreloadSC");
		StartCoroutine(WaitWork());
	}
	void Test()
	{
		Debug.Log(">>>>>>>>>>> for test <<<<<<<<<<<<<<");
		UtilityFunc.InitPrefab("Prefabs/RoleSetting", GameObject.Find("View").transform);
	}
	IEnumerator WaitWork()
	{
		yield return new WaitForSeconds(0.2f);
		// The same key is checked again in LaunchMainView, and both checks must agree for the
		// right branch to run.
		if (PlayerPrefs.GetInt("firstlaunch") == 0)
		{
			LaunchMainView();
		}
		else
		{
			StartCoroutine(InitGame());
		}
	}
	IEnumerator InitGame()
	{
		LoadingView();
		yield return new WaitForSeconds(2f);
		LaunchMainView();
	}
	void LoadingView()
	{
		UtilityFunc.InitPrefab("Prefabs/Loading", UtilityFunc.TopViewTrans());
	}
	void LaunchMainView()
	{
		Debug.Log("load333");
		if (PlayerPrefs.GetInt("firstlaunch") == 0)
		{
			Debug.Log("load444");
			FirstLaunchUtility();
			Transform roleSettingTrans = UtilityFunc.InitPrefab("Prefabs/RoleSetting", UtilityFunc.TopViewTrans());//置于最上
			RoleSettingPC roleSettingPC = roleSettingTrans.GetComponent<RoleSettingPC>();
			roleSettingPC.InitView(true, WORDS.Playerfile_startIndex);
			// The dialog is created after RoleSetting under the same parent, so it is the later
			// sibling and draws over it.
			Transform showingDialog = UtilityFunc.InitPrefab("Prefabs/ShowDialog", UtilityFunc.TopViewTrans());
			ShowingDialogPC showingDialogPC = showingDialog.GetComponent<ShowingDialogPC>();
			showingDialogPC.InitView(new string[] { "江湖",
			                                  "一个是非之地",
			                                  "这里有名门正派",
			                                  "也有邪门歪道",
			                                  "还有江湖浪子，市井小贩，强盗杀手",
			                                  "而，你又会是谁？！" }, 0f);
			
		}
		else
		{
			Debug.Log("load1555");
			// If any array is null, the error is only logged and the game stays on this scene.
			if (FileC.instance.jsonGoodsArr == null
				|| FileC.instance.jsonPlaceArr == null
				|| FileC.instance.jsonRoleArr == null
				|| FileC.instance.jsonSkillArr == null)
			{
				Debug.Log("文件加载错误");
			}
			else
			{
				SceneManager.LoadScene("Home");
			}
		}
	}
	void FirstLaunchUtility()
	{
		// Both music settings start out on for a new player.
		UtilityFunc.SetBoolValueOfPref("bgmusicon", true);
		UtilityFunc.SetBoolValueOfPref("gamemusicon", true);
		// FileC.Start ran before the setting existed, so the music starts here.
		UtilityFunc.PlayBgMusic(WORDS.RS_Sound_bg);
	}
}
