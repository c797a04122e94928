/*
 * Static helpers for a Unity game that tie together UI popups, audio, data-string parsing, player
 * progression and save slots. Popups are prefabs loaded from Resources and parented under the
 * scene object named View. Sound effects and music go through the two AudioSources on
 * FileC.instance, gated by PlayerPrefs flags. Static game data is read by id from FileC.instance's
 * json arrays, while player progress lives either in PlayerPrefs or in per-slot SQLite tables
 * reached through DbAccess; each database helper opens a connection, runs its query and closes it.
 * Player levelling and heart-skill upgrades call FightDataRefresh to rebuild derived stats, and
 * GoToFight stores the fight context on UtilityC.instance before loading the fight scene.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Mono.Data.Sqlite;
using System.Data;
using UnityEngine.Events;

public class UtilityFunc : MonoBehaviour
{

	public delegate void BtnWork();

	public enum DialogType {
		DialogTypeTip,
		DialogTypeYesNo
	}

	// the id of Good/Money/WXD shoud be undefined
	public static string NullValueOfString(){
		// Returns the sentinel text that data strings use for an undefined value.
		// StringToIntArray, StringTransform and the string-array splitters compare against it and
		// return null instead of parsing.
		return "null";
	}

	//Some functions
	#region Public methods
	public static Transform InitPrefab(string prefabPath,Transform parentTransform)
	{
		// The path is relative to a Resources folder and has no extension. The cast assumes the
		// asset is a GameObject prefab; instantiating its transform yields the clone's transform,
		// already parented under parentTransform.
		GameObject prefab = (GameObject)Resources.Load(prefabPath);
		return Instantiate (prefab.transform, parentTransform);
	}

	public static void ShowMessage(string titleString,string contentString){
		// ShowMessage, ShowGetGoodsView and ShowRoleDetail share one pattern: instantiate a prefab
		// under the top view, fetch its controller component and pass the arguments to InitView.
		// The prefab must carry that component, or GetComponent returns null.
		Transform messageShowTrans = InitPrefab("Prefabs/MessageShow",TopViewTrans());
		MessageShowPC messageShowPC = messageShowTrans.GetComponent<MessageShowPC> ();
		messageShowPC.InitView (titleString, contentString);
	}

	public static void ShowGetGoodsView(int goodsID, int goodsNum){
		Transform goodsGetTrans = InitPrefab("Prefabs/GoodsGet",TopViewTrans());
		GoodsGetPC goodsGetPC = goodsGetTrans.GetComponent<GoodsGetPC> ();
		goodsGetPC.InitView (goodsID, goodsNum);
	}

	public static void ShowRoleDetail(int roleIds){
		Transform roleDetailTrans = InitPrefab("Prefabs/RoleDetail",TopViewTrans());
		RoleDetailPC roleDetailPC = roleDetailTrans.GetComponent<RoleDetailPC> ();
		roleDetailPC.InitView (roleIds);
	}

	public static Transform TopViewTrans(){
		// Looks the object up by name on every call, so the active scene needs an active
		// GameObject named View. The popup helpers that use it parent their prefabs under it.
		return GameObject.Find ("View").transform;
	}

	public static void ShowTipTextNobg(string tipString){
		
		// instanciate label prefab
		GameObject tipTextPrefab = (GameObject)Resources.Load("Prefabs/TimeTipNobg");
		// Loads and instantiates directly instead of calling InitPrefab, with the same result: the
		// label ends up under the View object.
		Transform showTrans = Instantiate (tipTextPrefab.transform, GameObject.Find ("View").transform);
		Text showText = showTrans.GetComponent<Text> ();
		showText.text = tipString;

		// Timeline: the label moves to world y 0 while fading in over 0.3 s, holds for 1 s, then
		// moves to y 1 over 0.5 s while fading out in 0.3 s. The whole run lasts 0.3 + 1 + 0.5 =
		// 1.8 s before the label is destroyed.
		Sequence seq = DOTween.Sequence ();
		seq.Append (showTrans.DOMoveY (0f, 0.3f));
		seq.Join (showText.DOFade (1f, 0.3f));
		//停一会儿
		seq.AppendInterval (1f);
		//移动 淡出
		seq.Append (showTrans.DOMoveY (1f, 0.5f));
		// Join starts the fade together with the preceding move. The next appended step waits for
		// the longer of the two, so the destroy callback runs only after the 0.5 s move ends.
		seq.Join (showText.DOFade (0f, 0.3f));
		// Destroying the label in the sequence callback removes it once the animation ends, so
		// callers need not keep or clean up the instance.
		seq.AppendCallback (() => {
			Destroy(showTrans.gameObject);
		});
	}

	public static void ShowTip(string titleString, string contentString, Transform parentView){
		// Unlike the other popups, the caller chooses the parent. The dialog sound plays right
		// after the view is built.
		Transform tipTrans = InitPrefab("Prefabs/Tip",parentView);
		TipPC tipPC = tipTrans.GetComponent<TipPC> ();
		tipPC.InitView (titleString, contentString);
		PlayGameSound ("Sounds/dialog2");
	}

	public static void ShowTimeTipText(string tipString, float allTime){

		// The duration splits into 20% appearing, 60% holding and 20% leaving. With allTime 2 that
		// is 0.4 s, 1.2 s and 0.4 s, totalling 2 s.
		float appearTime = allTime * 0.2f;
		float stayTime = allTime * 0.6f;
		// instanciate label prefab
		GameObject tipTextPrefab = (GameObject)Resources.Load("Prefabs/TimeTip");
		Transform showTrans = Instantiate (tipTextPrefab.transform, GameObject.Find ("View").transform);
		Text showText = showTrans.GetComponent<Text> ();
		showText.text = tipString;

		Sequence seq = DOTween.Sequence ();
		seq.Append (showTrans.DOMoveY (0f, appearTime));
		seq.Join (showText.DOFade (1f, appearTime));
		//停一会儿
		seq.AppendInterval (stayTime);
		//移动 淡出
		seq.Append (showTrans.DOMoveY (1f, appearTime));
		seq.Join (showText.DOFade (0f, appearTime));
		seq.AppendCallback (() => {
			Destroy(showTrans.gameObject);
		});
	}

	public static void SureTip(Transform parent, string titleString, string contentString, UnityAction funcBtnMethod){
		
		GameObject dialogPrefab = (GameObject)Resources.Load("Prefabs/Dialog");
		// The dialog is placed at world origin with identity rotation and then parented, whereas
		// InitPrefab keeps the prefab's own local placement.
		Transform dialogTransform = Instantiate(dialogPrefab.transform, new Vector3(0, 0, 0), Quaternion.identity, parent);
		DialogPC dialogPC = dialogTransform.GetComponent<DialogPC> ();
		// The UnityAction is wrapped in an anonymous delegate so it matches the callback type that
		// InitView takes. funcBtnMethod runs whenever DialogPC invokes that callback; a null
		// funcBtnMethod throws only at that moment.
		dialogPC.InitView (titleString, contentString,delegate{
			funcBtnMethod();
		});
		PlayGameSound ("Sounds/dialog2");
	}

	public static void PlayGameSound(string soundName){
		// Sound effects play only when the gamemusicon flag reads true. All effects share
		// FileC.instance.gameSound, so starting one replaces any effect still playing on that
		// source.
		if (BoolValueOfPref ("gamemusicon")) {
			AudioSource aud = FileC.instance.gameSound;
			Debug.Log ("playsound:" + soundName);
			// soundName is a full Resources path such as Sounds/dialog2. When no clip exists at
			// that path, Resources.Load returns null and the source is left without a clip.
			aud.clip = (AudioClip)Resources.Load (soundName,typeof(AudioClip));
			aud.loop = false;
			aud.volume = 0.42f;
			aud.Play ();
		}
	}

	public static void PlayBgMusic(string soundNamePath){
		// Background music is gated separately by the bgmusicon flag and uses its own looping
		// source at a fixed volume of 0.2, so effects on gameSound never cut it off.
		if (BoolValueOfPref("bgmusicon")) {
			FileC.instance.bgMusic.clip = (AudioClip)Resources.Load (soundNamePath,typeof(AudioClip));
			FileC.instance.bgMusic.loop = true;
			FileC.instance.bgMusic.volume = 0.2f;
			FileC.instance.bgMusic.Play ();
		}
	}

	public static void PlayGameSoundWithConfig(string soundName,float volume){
		if (BoolValueOfPref ("gamemusicon")) {
			AudioSource aud = FileC.instance.gameSound;
			// No separator is inserted between the folder and the name, so soundName must start
			// with a slash. Passing /upgrade loads Sounds/upgrade, while upgrade would look for
			// Soundsupgrade.
			string path = "Sounds" + soundName;
			aud.clip = (AudioClip)Resources.Load (path,typeof(AudioClip));
			aud.loop = false;
			aud.volume = volume;
			aud.Play ();
		}

	}

	public static int[] StringToIntArray(string stringValue){
		// The comparison is exact, so only the literal sentinel yields null. Any other input is
		// split on the full-width comma (U+FF0C), not the ASCII comma; for example 1，5，9 gives [1,
		// 5, 9]. An empty string or a non-numeric piece makes int.Parse throw.
		if (stringValue == NullValueOfString ()) {
			return null;
		}
		List<int> intList = new List<int> ();
		string[] eachIds = stringValue.Split('，');
		for (int i = 0; i < eachIds.Length; i++) {
			intList.Add (int.Parse (eachIds[i]));
		}
		return intList.ToArray ();
	}

	public static string StringTransform(string oldString){
		// The text is split on '#'. Each piece that is exactly sex is replaced by one of two forms
		// of address chosen from the playersex pref, and the pieces are joined back without the
		// '#' marks. For example, a#sex#b becomes a, then the address, then b.
		if (oldString == NullValueOfString () || oldString == string.Empty) {
			return null;
		}
		string[] splitArr = oldString.Split ('#');
		string resultStr = string.Empty;
		for (int i = 0; i < splitArr.Length; i++) {
			if (splitArr [i] == "sex") {
				splitArr [i] = PlayerPrefs.GetInt ("playersex") == WORDS.Value_sex_male ? "少侠" : "女侠";
			}
			resultStr += splitArr [i];
		}
		return resultStr;
	}

	public static string[] StringToStringArray(string stringValue){
		// Splits on the full-width semicolon (U+FF1B). CareerLevelName uses this for the outer
		// per-sex split and StringToStringArrayByComma for the inner list.
		if (stringValue == NullValueOfString () || stringValue == string.Empty) {
			return null;
		}
		return stringValue.Split('；');
	}
		
	//这里是“，” 而不是 “；”
	public static string[] StringToStringArrayByComma(string stringValue){
		// Follows the same null rules as StringToStringArray but splits on the full-width comma
		// (U+FF0C), the same separator StringToIntArray uses.
		if (stringValue == NullValueOfString () || stringValue == string.Empty) {
			return null;
		}
		return stringValue.Split('，');
	}



	/// <summary>
	/// Booleans are stored as ints using the WORDS.Pref_Bool_True and Pref_Bool_False constants. No
	/// Save call is made here, unlike ChangeHonor and ChangeLove.
	/// </summary>
	public static void SetBoolValueOfPref(string prefKey,bool boolValue){
		if (boolValue) {
			PlayerPrefs.SetInt (prefKey, WORDS.Pref_Bool_True);
		}
		else{
			PlayerPrefs.SetInt (prefKey, WORDS.Pref_Bool_False);
		}
	}

	public static bool BoolValueOfPref(string prefKey){
		// A missing key reads as 0 through PlayerPrefs.GetInt. An unset flag therefore counts as
		// true only if WORDS.Pref_Bool_True equals 0.
		return PlayerPrefs.GetInt (prefKey) == WORDS.Pref_Bool_True;
	}

	public static int[] EnemyTeamSort(string enemiesArrString){
		// Produces exactly ten enemy slots. Shorter lists are padded with 0, which GoToFight and
		// the team arrays treat as an empty slot, and longer lists are cut after the tenth id. For
		// example, 3，7 becomes [3, 7, 0, 0, 0, 0, 0, 0, 0, 0]. The input must not be the null
		// sentinel.
		int[] enemies = StringToIntArray (enemiesArrString);
		List<int> intList = new List<int> ();
		for (int i = 0; i < 10; i++) {
			if (i < enemies.Length) {
				intList.Add (enemies [i]);
			} else {
				intList.Add (0);
			}
		}
		return intList.ToArray ();
	}

	/// <summary>
	/// 按enemisID来生成敌军
	/// </summary>
	/// <param name="enemies">Enemies.</param>
	/// <param name="preBtnGoods">Pre button goods.</param>
	/// <param name="prePlace">Pre place.</param> -2 比武 -1 剧情 >=0 正常 
	/// <param name="preChapter">Pre chapter.</param>
	/// <param name="preLevel">Pre level.</param>
	public static void GoToFight(int[] enemies,int preBtnGoods = -1, int prePlace = -1, int preChapter = -1, int preLevel = -1){
		Debug.Log ("个数:" + enemies.Length);
		// Nothing is changed before this check. A player whose playerquitJH flag is true only sees
		// a tip, and no fight starts.
		if (BoolValueOfPref ("playerquitJH")) {
			ShowTip ("不可打斗", "你已经不问江湖事了！", TopViewTrans ());
			return;
		}
		Debug.Log ("<<<<!!!!!go fight!!!!>>>>");
		// The ids of the male and female companions currently in the team come from PlayerPrefs.
		// Any non-zero enemy id matching either one removes that companion from the team through
		// FriendTeamWork and sets the pre-fight line to the companion's name plus a fixed suffix.
		// If both appear, the one examined last wins.
		int girlFriendID = PlayerPrefs.GetInt("playergirlinteam");
		int boyFriendID = PlayerPrefs.GetInt("playerboyinteam");
		string sayingFight = string.Empty;
		for (int i = 0; i < enemies.Length; i++) {
			if (enemies [i] == girlFriendID && enemies[i] != 0) {
				FriendTeamWork (girlFriendID, false);
				sayingFight = FileC.instance.jsonRoleArr [girlFriendID].name + ":竟与你为敌！";
			}
			if (enemies [i] == boyFriendID && enemies[i] != 0) {
				FriendTeamWork (boyFriendID, false);
				sayingFight = FileC.instance.jsonRoleArr [boyFriendID].name + ":竟与你为敌！";
			}
		}

		// The place's career-place fightSaying is used only when no companion line was set and the
		// fight comes from a normal place (prePlace >= 0). A place whose type2 is negative leaves
		// the line empty.
		if (sayingFight == string.Empty && prePlace >= 0) {
			Place place = FileC.instance.jsonPlaceArr [prePlace];
			if (place.type2 >= 0) {
				CareerPlace careerPlace = FileC.instance.jsonCareerPlaceArr [place.type2];
				sayingFight = careerPlace.fightSaying;
			}
		}
		// The line reaches the fight scene through the fightsaying pref. An empty string is stored
		// when nothing applied, replacing any line left over from an earlier fight.
		PlayerPrefs.SetString ("fightsaying", sayingFight);
		
		// A 1v1 fight uses a ten-slot team holding only the player. Any other origin rebuilds the
		// team through UtilityC.UpdatePlayerTeam.
		if (prePlace == WORDS.Preplace_Fight_1v1) {
			UtilityC.instance.playerTeam = new int[]{ WORDS.Role_Player_ID, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
		}else{
			UtilityC.instance.UpdatePlayerTeam ();
		}
		// The fight context is kept on the UtilityC singleton rather than passed to the scene, so
		// every field is written before LoadScene switches scenes.
		UtilityC.instance.enemyTeam = enemies;
		UtilityC.instance.prePlace = prePlace;
		UtilityC.instance.preChapter = preChapter;
		UtilityC.instance.preLevel = preLevel;
		UtilityC.instance.preBtnGoods = preBtnGoods;
		Debug.Log ("hehe:" + preBtnGoods + prePlace + preChapter + preLevel);
		SceneManager.LoadScene ("Fighting");
	}

	public static void Fight1V1(int enemyID){
		// Builds a ten-slot enemy array with the single enemy first and marks the origin as
		// Preplace_Fight_1v1. This makes GoToFight field a team of only the player.
		GoToFight(new int[]{enemyID,0,0,0,0,0,0,0,0,0},-1,WORDS.Preplace_Fight_1v1,-1,-1);
	}

	public static string CareerLevelName(){
		// The career place's levelName holds the rank names. When it contains a full-width
		// semicolon, the part before it is the male list and the part after it is the female list,
		// each separated by full-width commas. For example, A，B；C，D gives A and B to a male player
		// and C and D otherwise.
		CareerPlace preCareerPlace = FileC.instance.jsonCareerPlaceArr [PlayerPrefs.GetInt ("playercareerplace")];
		string[] levelNamesBySex = StringToStringArray (preCareerPlace.levelName);
		Debug.Log ("a[0]:" + levelNamesBySex [0]);
		string[] careerLevelNameArr;
		if (levelNamesBySex.Length > 1) {
			careerLevelNameArr = PlayerPrefs.GetInt ("playersex") == WORDS.Value_sex_male ? StringToStringArrayByComma(levelNamesBySex [0]) : StringToStringArrayByComma(levelNamesBySex [1]);
		} else {
			careerLevelNameArr = StringToStringArrayByComma (preCareerPlace.levelName);
		}
		Debug.Log (preCareerPlace.levelName);
		Debug.Log ("careerLevel:" + PlayerPrefs.GetInt ("playercareerlevel"));
		// The stored career level is clamped to the last name, so a level beyond the list still
		// returns the top rank instead of indexing out of range.
		int realLevel = PlayerPrefs.GetInt ("playercareerlevel");
		if (realLevel >= careerLevelNameArr.Length) {
			realLevel = careerLevelNameArr.Length - 1;
		}
		return careerLevelNameArr [realLevel];
	}

	public static void WaitingView(string waitDes){
		Transform waitingTrans = InitPrefab ("Prefabs/Waiting", TopViewTrans ());
		WaitingPC waitingPC = waitingTrans.GetComponent<WaitingPC> ();
		waitingPC.InitView (waitDes);
	}

	#endregion

	//修改playerPrefs
	public static void ChangeHonor(int changeNum){
		// Adds changeNum (negative values subtract) and saves at once, with no bounds applied.
		int honor = PlayerPrefs.GetInt ("playerhonor");
		PlayerPrefs.SetInt ("playerhonor", honor + changeNum);
		PlayerPrefs.Save ();
	}

	public static void ChangeLove(int changeNum){
		int love = PlayerPrefs.GetInt ("playerlove");
		PlayerPrefs.SetInt ("playerlove", love + changeNum);
		PlayerPrefs.Save ();
	}


	//子方法，获取图片
	public static Sprite GoodsBg(int star){
		// Loads the background for a star tier; star 2 maps to Images/Bg/goods2bg2. Resources.Load
		// returns null when no such sprite exists.
		return Resources.Load<Sprite> ("Images/Bg/goods" + star + "bg2");
	}

	public static Sprite SkillSprite(int skillID){
		return Resources.Load<Sprite> ("Images/Skill/skill" + skillID + "m");
	}

	public static Sprite GoodsSprite(int goodsID){
		// -2 and -1 are the currency ids that GoodsName and ChangeGoods also special-case. Any
		// other id, including other negatives, goes to Images/Goods/goods{id}m.
		if (goodsID  == -2) {
			return Resources.Load<Sprite> ("Images/Utility/gold");
		} else if (goodsID == -1) {
			return Resources.Load<Sprite> ("Images/Utility/money");
		} else {
			return Resources.Load<Sprite> ("Images/Goods/goods" + goodsID + "m");
		}
	}

	public static Sprite UtilitySprite(string imgName){
		return Resources.Load<Sprite> ("Images/Utility/" + imgName);
	}

	public static Sprite BtnSprite(string imgName){
		return Resources.Load<Sprite> ("Images/Btn/" + imgName);
	}

	public static Sprite BtnGoodsSprite(int ids){
		return Resources.Load<Sprite> ("Images/BtnGoods/goods" + ids + "m");
	}

	public static Sprite RoleSprite(int roleID){
		// The player's portrait depends on current prefs. Players in the career place
		// WORDS.Career_place_shaolin get a dedicated image; otherwise the image follows playersex.
		// Every other role uses Images/Roles/role{id}m.
		if (roleID == WORDS.Role_Player_ID) {
			if (PlayerPrefs.GetInt ("playercareerplace") == WORDS.Career_place_shaolin) {
				return Resources.Load<Sprite> ("Images/Roles/guangtou");
			} else {
				return Resources.Load<Sprite> (PlayerPrefs.GetInt ("playersex") == WORDS.Value_sex_male ? "Images/Roles/male" : "Images/Roles/female");
			}

		} else {
			return Resources.Load<Sprite> ("Images/Roles/role" + roleID + "m");
		}
	}

	//返回goodsID
	public static int PrizeIDByEnemyData(int allLevel, int topLevel){
		int allStar = 0;
		int topStar = 0;
		// allLevel tiers are 1–39 → 0, 40–149 → 1, 150–299 → 2, 300–399 → 3, and 400 and up → 4;
		// values of 0 or below keep star 0. For example, allLevel 200 gives star 2.
		if (allLevel >= 1 && allLevel < 40) {
			allStar = 0;
		} else if (allLevel >= 40 && allLevel < 150) {
			allStar = 1;
		} else if (allLevel >= 150 && allLevel < 300) {
			allStar = 2;
		} else if (allLevel >= 300 && allLevel < 400) {
			allStar = 3;
		} else if (allLevel >= 400){
			allStar = 4;
		}
		List<int> allList = UtilityFunc.EquipByStar (allStar);
		// UnityEngine.Random.Range with ints excludes the upper bound, so the index stays within
		// the list. The list must hold at least one equipment of that star.
		int allLevelGoodsId = allList [UnityEngine.Random.Range (0, allList.Count)];
		// topLevel tiers use upper-inclusive bounds: 1–15 → 0, 16–40 → 1, 41–75 → 2, 76–100 → 3,
		// and above 100 → 4. topLevel 50 gives star 2, and 0 or below keeps star 0.
		if (topLevel > 0 && topLevel <= 15) {
			topStar= 0;
		} else if (topLevel > 15 && topLevel <= 40) {
			topStar= 1;
		} else if (topLevel > 40 && topLevel <= 75) {
			topStar = 2;
		} else if (topLevel > 75 && topLevel <= 100) {
			topStar = 3;
		} else if (topLevel > 100){
			topStar = 4;
		}
		List<int> topList = UtilityFunc.EquipByStar (topStar);
		int topLevelGoodsId = topList [UnityEngine.Random.Range (0, topList.Count)];
		// Range(0, 2) returns 0 or 1 with equal odds, so each of the two random picks is returned
		// half the time.
		return UnityEngine.Random.Range (0, 2) == 1 ? topLevelGoodsId : allLevelGoodsId;
	}

	public static void ClearAddThing(){
		// Finds only active objects carrying the AddThing tag. Unity throws if that tag is not
		// defined in the project's tag list.
		GameObject[] addThings = GameObject.FindGameObjectsWithTag ("AddThing");
		for (int i = 0; i < addThings.Length; i++) {
			Destroy (addThings [i].gameObject);
		}
	}

	public static bool AddCareerExp(int addExp){
		//dealDataLevelUp && update
		int careerLevel = PlayerPrefs.GetInt ("playercareerlevel");
		CareerPlace careerPlace = FileC.instance.jsonCareerPlaceArr [PlayerPrefs.GetInt ("playercareerplace")];
		string[] levelNamesBySex = StringToStringArray (careerPlace.levelName);
		// The level-name list chosen here sets the cap. With a single list, index 0 is used;
		// otherwise the male/female split from CareerLevelName applies. A career level already at
		// the last name returns false and leaves the stored exp unchanged.
		int sexListIndex = levelNamesBySex.Length == 1 ? 0 : PlayerPrefs.GetInt ("playersex") == WORDS.Value_sex_male ? 0 : 1;
		string[] careerLevelNameArr = StringToStringArrayByComma (levelNamesBySex [sexListIndex]);
		if (careerLevel >= careerLevelNameArr.Length - 1) {
			return false;
		}
		bool isUpGrade = false;
		int careerExp = PlayerPrefs.GetInt ("playercareerexp");
		// Crossing the threshold raises the career level by exactly one and resets exp to 0, so
		// any surplus is discarded. At level 0 (threshold 14) with exp 10, adding 10 gives 20 >
		// 14, so the level becomes 1 and exp 0. A total exactly equal to the threshold is stored
		// without levelling.
		if ((careerExp + addExp) > UpCareerLevelExp (careerLevel)) {
			PlayerPrefs.SetInt ("playercareerexp", 0);
			PlayerPrefs.SetInt ("playercareerlevel", careerLevel + 1);
			isUpGrade = true;
		} else {
			PlayerPrefs.SetInt ("playercareerexp", careerExp + addExp);
		}
		PlayerPrefs.Save ();
		return isUpGrade;
	}

	public static int UpCareerLevelExp(int preLevel){
		// Career exp needed to leave preLevel is 12(L² + 3L + 2) − 10, which equals 12(L+1)(L+2) −
		// 10. Level 0 needs 14, level 1 needs 62 and level 2 needs 134.
		return 12 * (preLevel * preLevel + 3 * preLevel + 2) - 10;
	}

	public static bool AddPlayerExp(int addExp){
		// At or above WORDS.Top_role_level, nothing is stored and false is returned.
		if (PlayerPrefs.GetInt ("playerlevel") >= WORDS.Top_role_level) {
			return false;
		}
		int exp = PlayerPrefs.GetInt ("playerexp");
		bool isLevelUp = false;
		int preLevel = PlayerPrefs.GetInt ("playerlevel");
		// The strict comparison means a total exactly equal to the requirement is stored as exp
		// without levelling. Above it, LevelUpByExp may grant several levels at once; the new
		// level is clamped to Top_role_level and the leftover exp replaces the stored value.
		if ((exp + addExp) > UpLevelNeedExp (preLevel)) {
			int newExp;
			// Example: level 1 with 50 exp gains 150, giving 200. Level 1 costs 66 (134 left,
			// level 2) and level 2 costs 126 (8 left, level 3); level 3 costs 210, so two levels
			// are gained and exp becomes 8.
			int levelUpNum = LevelUpByExp (exp + addExp, preLevel, out newExp);
			int newLevel = (levelUpNum + preLevel) >= WORDS.Top_role_level? WORDS.Top_role_level : (levelUpNum + preLevel);
			PlayerPrefs.SetInt ("playerexp", newExp);
			PlayerPrefs.SetInt ("playerlevel",newLevel );
			isLevelUp = true;
		} else {
			PlayerPrefs.SetInt ("playerexp", exp + addExp);
		}
		PlayerPrefs.Save ();
		if (isLevelUp) {
			// Derived combat stats depend on playerlevel, so they are rebuilt only after a level
			// change has been stored and saved.
			FightDataRefresh ();
		}
		return isLevelUp;
	}

	/// <summary>
	/// Spends exp level by level from preLevel and returns how many levels were paid for; newExp
	/// receives the remainder. If the exp is used up exactly, the loop ends with newExp 0. The
	/// level cap is not applied here; AddPlayerExp clamps the level afterwards.
	/// </summary>
	private static int LevelUpByExp(int exp, int preLevel,out int newExp){
		//return LevelUpNum
		int levelUpNum = 0;
		int leftExp = exp;
		int currentLevel = preLevel;
		newExp = 0;
		// Each step uses >=, so exp exactly matching a level's cost completes that level. The loop
		// relies on every cost being positive, which UpLevelNeedExp gives for levels 0 and up
		// (level 0 costs 30).
		while (leftExp > 0) {
			int needExp = UpLevelNeedExp (currentLevel);
			if (leftExp >= needExp) {
				leftExp -= needExp;
				currentLevel++;
				levelUpNum++;
			} else {
				newExp = leftExp;
				break;
			}
		}
		return levelUpNum;
	}

	public static int UpLevelNeedExp(int preLevel){
		// Player exp needed to leave preLevel is 12(L² + 2L + 5) − 30. Level 0 needs 30, level 1
		// needs 66, level 2 needs 126 and level 3 needs 210.
		return 12 * (preLevel * preLevel + 2 * preLevel + 5) - 30;
	}

	//升级 装备更换后进行调用
	public static void FightDataRefresh(){
		//以职业基础值为准
		Career career = FileC.instance.jsonCareerArr [PlayerPrefs.GetInt ("playercareer")];
		// Stats are rebuilt from the current career's base values rather than adjusted, so
		// repeated calls with the same prefs write the same totals.
		int hp = career.hp;
		int mp = career.mp;
		int attack = career.attack;
		int defend = career.defend;
		int avoid = career.avoid;
		int hitOk = career.hitOk;
		int drugOut = career.drugOut;
		int useDrug = career.useDrug;
		int luck = career.luck;
		int blood = career.blood;
		int rebound = career.rebound;

		//player 等级
		int level = PlayerPrefs.GetInt ("playerlevel");
		int careerLevel = PlayerPrefs.GetInt ("playercareerlevel");
		// Level and career level add fixed increments to four stats. With level 10 and career
		// level 2, hp gains 560 (400 + 160), mp 140, attack 60 and defend 30. The remaining stats
		// come only from career and equipment.
		hp += level * 40 + careerLevel * 80;
		mp += level * 10 + careerLevel * 20;
		attack += level * 4 + careerLevel * 10;
		defend += level * 2 + careerLevel * 5;

		//装备
		Goods[] allGoods = FileC.instance.jsonGoodsArr;
		// Each equipment pref is used directly as an index into jsonGoodsArr, so every slot must
		// always hold a valid goods index. The key playernacklace is spelled exactly as it is
		// stored.
		Goods goodsRing = allGoods [PlayerPrefs.GetInt ("playerring")];
		Goods goodsHat = allGoods [PlayerPrefs.GetInt ("playerhat")];
		Goods goodsClothes = allGoods [PlayerPrefs.GetInt ("playerclothes")];
		Goods goodsNecklace = allGoods [PlayerPrefs.GetInt ("playernacklace")];
		Goods goodsWeapon = allGoods [PlayerPrefs.GetInt ("playerweapon")];
		Goods goodsAcc = allGoods [PlayerPrefs.GetInt ("playeracc")];

		attack += goodsRing.attack + goodsHat.attack + goodsClothes.attack+ goodsNecklace.attack + goodsWeapon.attack + goodsAcc.attack;
		defend += goodsRing.defend + goodsHat.defend + goodsClothes.defend+ goodsNecklace.defend + goodsWeapon.defend + goodsAcc.defend;
		avoid += goodsRing.avoid + goodsHat.avoid + goodsClothes.avoid+ goodsNecklace.avoid + goodsWeapon.avoid + goodsAcc.avoid;
		hitOk += goodsRing.hitOk + goodsHat.hitOk + goodsClothes.hitOk+ goodsNecklace.hitOk + goodsWeapon.hitOk + goodsAcc.hitOk;
		drugOut += goodsRing.drugOut + goodsHat.drugOut + goodsClothes.drugOut+ goodsNecklace.drugOut + goodsWeapon.drugOut + goodsAcc.drugOut;
		useDrug += goodsRing.useDrug + goodsHat.useDrug + goodsClothes.useDrug+ goodsNecklace.useDrug + goodsWeapon.useDrug + goodsAcc.useDrug;
		luck += goodsRing.luck + goodsHat.luck + goodsClothes.luck+ goodsNecklace.luck + goodsWeapon.luck + goodsAcc.luck;
		blood += goodsRing.blood + goodsHat.blood + goodsClothes.blood+ goodsNecklace.blood + goodsWeapon.blood + goodsAcc.blood;
		rebound += goodsRing.rebound + goodsHat.rebound + goodsClothes.rebound+ goodsNecklace.rebound + goodsWeapon.rebound + goodsAcc.rebound;



		// The totals are written without PlayerPrefs.Save. They reach disk on a later Save call or
		// when Unity writes prefs on quit.
		PlayerPrefs.SetInt ("playerhp", hp);
		PlayerPrefs.SetInt ("playermp", mp);
		PlayerPrefs.SetInt ("playerattack", attack);
		PlayerPrefs.SetInt ("playerdefend", defend);
		PlayerPrefs.SetInt ("playeravoid", avoid);
		PlayerPrefs.SetInt ("playerhitOk", hitOk);
		PlayerPrefs.SetInt ("playerdrugOut", drugOut);
		PlayerPrefs.SetInt ("playeruseDrug", useDrug);
		PlayerPrefs.SetInt ("playerluck", luck);
		PlayerPrefs.SetInt ("playerblood", blood);
		PlayerPrefs.SetInt ("playerrebound", rebound);
	}

	public static void DeleteAllChildren(Transform parent){
		// Children are collected first and destroyed afterwards, so the index loop over the
		// parent's children does not depend on destruction. Destroy takes effect at the end of the
		// frame, so childCount is unchanged right after this call.
		List<Transform> childTransList = new List<Transform> ();
		for (int i = 0; i < parent.childCount; i++) {
			childTransList.Add (parent.GetChild (i));
		}
		for (int i = 0; i < childTransList.Count; i++) {
			Destroy (childTransList [i].gameObject);
		}
	}
		

	public static void LevelUpGif(){
		// Plays the upgrade sound, subject to the gamemusicon flag, and adds the BigGif prefab
		// under View.
		PlayGameSound ("Sounds/upgrade");
		InitPrefab ("Prefabs/BigGif",TopViewTrans());
	}

	public static float RealScreenW(){
		// Gives the screen width in units where the screen height equals WORDS.standarHeight,
		// keeping the screen's aspect ratio.
		return Screen.width * WORDS.standarHeight / Screen.height;
	}
		


	//record
	public static DbRecord LatestRecord(){
		// Reads only the first row of the record table ordered by ids; the final flag passed to
		// DbAccess decides which end of the ordering comes first. Returns null when the table is
		// empty.
		DbRecord record = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhereByOrder ("record",new string[]{ "ids" }, new string[]{ ">=" }, new string[]{ "0" },new string[]{ "ids" },false);
		if (sqReader.Read ()) {
			record = new DbRecord ();
			record.ids = sqReader.GetInt32 (sqReader.GetOrdinal ("ids"));
			record.title = sqReader.GetString (sqReader.GetOrdinal ("title"));
			record.des = sqReader.GetString (sqReader.GetOrdinal ("des"));
			record.addSaying = sqReader.GetString (sqReader.GetOrdinal ("addSaying"));
			record.time = sqReader.GetString (sqReader.GetOrdinal ("time"));
		}
		dbAccess.CloseSqlConnection ();
		return record;
	}

	public static DbRecord RecordByID(int recordID){
		// If several rows share the id, the loop keeps the last one read. When no row matches, the
		// result is null.
		DbRecord record = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("record",null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ recordID.ToString() });
		while (sqReader.Read ()) {
			record = new DbRecord ();
			record.ids = sqReader.GetInt32 (sqReader.GetOrdinal ("ids"));
			record.title = sqReader.GetString (sqReader.GetOrdinal ("title"));
			record.des = sqReader.GetString (sqReader.GetOrdinal ("des"));
			record.addSaying = sqReader.GetString (sqReader.GetOrdinal ("addSaying"));
			record.time = sqReader.GetString (sqReader.GetOrdinal ("time"));
		}
		dbAccess.CloseSqlConnection ();
		return record;
	}

	public static void ShowAndAddRecord(string title, string content, string addSaying = ""){
		// The record must be inserted before the book opens, because the book receives
		// LatestRecord().ids, which then refers to the row just added.
		AddRecord (title, content, addSaying);
		Transform bookTrans = InitPrefab("Prefabs/Book",TopViewTrans());
		BookPC bookPC = bookTrans.GetComponent<BookPC> ();
		bookPC.InitView (LatestRecord().ids);
	}

	//转义后的SQL文本
	private static string SqlText(string value){
		// Wraps a value as an SQL string literal. Null becomes '' and each single quote is
		// doubled, so it's becomes 'it''s'. Every caller-supplied text column written in this
		// class goes through this method.
		return "'" + (value ?? string.Empty).Replace ("'", "''") + "'";
	}

	public static void AddRecord(string title, string content, string addSaying = ""){
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		// The new record's id is the current row count, found by walking the whole table. Ids
		// therefore run 0, 1, 2 and so on while rows are only added, and the same count appears in
		// the record's label.
		SqliteDataReader sqReader = dbAccess.ReadFullTable ("record");
		int recordCount = 0;
		while (sqReader.Read ()) {
			recordCount++;
		}
		// The label is the fixed prefix plus the count, followed by the current year written digit
		// by digit, then the month and day in numeral words from NumToChineseInHundred.
		string realTime = "江湖录" + recordCount + " " + NumToChineseSingleWord (System.DateTime.Now.Year) + "年" +
			NumToChineseInHundred (System.DateTime.Now.Month) + "月" +
			NumToChineseInHundred (System.DateTime.Now.Day);
		// Values are positional and follow the record column order from CreateDb: ids, time,
		// title, des, addSaying. The caller's content goes into des. The time label is quoted
		// directly because it is built here.
		dbAccess.InsertInto ("record", new string[] { recordCount.ToString (), "'" + realTime + "'", SqlText (title), SqlText (content), SqlText (addSaying) });
		dbAccess.CloseSqlConnection();
	}

	public static bool AddSayingToRecord(string addSaying, int recordID){
		bool isAdd = false;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("record", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ recordID.ToString() });
		// The update runs once per matching row. isAdd stays false only when no record has that
		// id, and in that case nothing is written.
		while (sqReader.Read ()) {
			isAdd = true;
			dbAccess.UpdateInto ("record", new string[]{ "addSaying" }, new string[]{ SqlText (addSaying) }, "ids", recordID.ToString());
		}
		dbAccess.CloseSqlConnection ();
		return isAdd;
	}

	public static string MonthAndDayByChinese(){
		// Builds only the month and day words; month 3 and day 15 give 三月十五.
		string ret = string.Empty;
		ret += NumToChineseInHundred (System.DateTime.Now.Month);
		ret += "月";
		ret += NumToChineseInHundred (System.DateTime.Now.Day);
		return ret;
	}

	public static string NumToChineseSingleWord(int num){
		// Writes each decimal digit separately, zeros included, so 305 becomes 三零五 rather than a
		// spoken number. This is the year style that AddRecord uses.
		string retStr = string.Empty;
		string numStr = num.ToString ();
		for (int i = 0; i < numStr.Length; i++) {
			int digit = int.Parse(numStr.Substring (i, 1));
			retStr += NumToChineseInTen (digit);
		}
		return retStr;
	}

	private static string NumToChineseInHundred(int num){
		string ret = string.Empty;
		// Values 1–10 map directly. Values 11–99 are built as tens + 十 + ones, dropping a leading
		// 一 for the teens and a trailing 零: 11 → 十一, 20 → 二十, 45 → 四十五. Values of 100 or more, and
		// negatives through NumToChineseInTen's default, return an empty string.
		if (num <= 10) {
			ret = NumToChineseInTen (num);
		} else if (num > 10 && num < 100) {
			int ones = num % 10;
			int tens = num / 10;
			ret = (tens == 1 ? string.Empty : NumToChineseInTen (tens)) + "十" + (ones == 0 ? string.Empty : NumToChineseInTen (ones));
		} 
		return ret;
	}

	private static string NumToChineseInTen(int num){
		// Covers 0 through 10; anything else falls to the default and yields an empty string.
		string ret = string.Empty;
		switch (num) {
		case 0:
			ret = "零";
			break;
		case 1:
			ret = "一";
			break;
		case 2:
			ret = "二";
			break;
		case 3:
			ret = "三";
			break;
		case 4:
			ret = "四";
			break;
		case 5:
			ret = "五";
			break;
		case 6:
			ret = "六";
			break;
		case 7:
			ret = "七";
			break;
		case 8:
			ret = "八";
			break;
		case 9:
			ret = "九";
			break;
		case 10:
			ret = "十";
			break;
		default:
			break;
		}
		return ret;
	}

	//Goods
	public static string GoodsName(int ids){
		string goodsName = string.Empty;
		// Negative ids name the two currencies and the -3 point type. Ids below -3 give an empty
		// name, and non-negative ids index jsonGoodsArr.
		if (ids == -3) {
			goodsName = "武学点";
		} else if (ids == -2) {
			goodsName = "元宝";
		} else if (ids == -1) {
			goodsName = "铜币";
		} else if (ids >= 0) {
			goodsName = FileC.instance.jsonGoodsArr [ids].name;
		}
		return goodsName;
	}

	public static List<DbGoods> GoodsAll(){
		// Lists owned goods with num above 0, ordered by ids. Returns null, not an empty list,
		// when nothing matches, so callers must check for null. The other database list queries in
		// this class behave the same way.
		List<DbGoods> goods = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhereByOrder ("goods", new string[]{ "num" }, new string[]{ ">" }, new string[]{ "0" }, new string[]{ "ids" },true);
		while (sqReader.Read ()) {
			if (goods == null) {
				goods = new List<DbGoods> ();
			}
			DbGoods goodsTemp = new DbGoods();
			goodsTemp.ids = sqReader.GetInt32 (sqReader.GetOrdinal ("ids"));
			goodsTemp.num = sqReader.GetInt32 (sqReader.GetOrdinal ("num"));
			goodsTemp.type = sqReader.GetInt32 (sqReader.GetOrdinal ("type"));
			goodsTemp.type2 = sqReader.GetInt32 (sqReader.GetOrdinal ("type2"));
			goodsTemp.type3 = sqReader.GetInt32 (sqReader.GetOrdinal ("type3"));
			goodsTemp.star = sqReader.GetInt32 (sqReader.GetOrdinal ("star"));
			goods.Add (goodsTemp);
		}
		dbAccess.CloseSqlConnection ();
		return goods;
	}

	//获取Goods的数量
	public static int GoodsAmount(int goodsID){
		int goodsAmount = 0;
		// Gold (-2) and money (-1) come from PlayerPrefs, and other negative ids return 0. For
		// items, the num of the matching row is returned (the last one if duplicates exist), or 0
		// when the item was never owned.
		if (goodsID < 0) {
			if (goodsID == -2) {
				goodsAmount = PlayerPrefs.GetInt ("playergold");
			} else if (goodsID == -1) {
				goodsAmount = PlayerPrefs.GetInt("playermoney");
			}
		} else {
			DbAccess dbAccess = new DbAccess (PreDbPathName());
			SqliteDataReader sqReader = dbAccess.SelectWhereByOrder ("goods", new string[]{ "ids" }, new string[]{ "=" }, new string[]{ goodsID.ToString() }, new string[]{ "ids" },true);
			while (sqReader.Read ()) {
				goodsAmount = sqReader.GetInt32 (sqReader.GetOrdinal ("num"));
			}
			dbAccess.CloseSqlConnection ();
		}
		return goodsAmount;
	}

	public static void ChangeEquipToZero(int star){
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		int typeTemp = (int)GoodsType.GoodsTypeEquip;
		// Sets the count of every equipment row of that star to 0 but keeps the rows. They drop
		// out of the num > 0 queries, and a later ChangeGoods updates them instead of inserting.
		dbAccess.UpdateWhere ("goods",new string[]{"num"},new string[]{"0"},new string[]{"type","star"},new string[]{"=","="},new string[]{typeTemp.ToString(),star.ToString()});
		dbAccess.CloseSqlConnection ();
	}

	/// <summary>
	/// The three GoodsByType overloads and GoodsByStar share one shape. Each filters by type and
	/// optional subtypes, keeps only num &gt; 0, orders by star and maps each row into a DbGoods;
	/// they differ only in their WHERE columns.
	/// </summary>
	public static List<DbGoods> GoodsByType(GoodsType type,int type2,int type3){
		List<DbGoods> goods = null;
		int typeNum = (int)type;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhereByOrder ("goods", new string[]{ "type","type2","type3","num" }, new string[]{ "=","=","=",">" }, new string[]{ typeNum.ToString(),type2.ToString(),type3.ToString(), "0" },new string[]{ "star" },false);
		while (sqReader.Read ()) {
			if (goods == null) {
				goods = new List<DbGoods> ();
			}
			DbGoods goodsTemp = new DbGoods();
			goodsTemp.ids = sqReader.GetInt32 (sqReader.GetOrdinal ("ids"));
			goodsTemp.num = sqReader.GetInt32 (sqReader.GetOrdinal ("num"));
			goodsTemp.type = sqReader.GetInt32 (sqReader.GetOrdinal ("type"));
			goodsTemp.type2 = sqReader.GetInt32 (sqReader.GetOrdinal ("type2"));
			goodsTemp.type3 = sqReader.GetInt32 (sqReader.GetOrdinal ("type3"));
			goodsTemp.star = sqReader.GetInt32 (sqReader.GetOrdinal ("star"));
			goods.Add (goodsTemp);
		}
		dbAccess.CloseSqlConnection ();
		return goods;
	}

	public static List<DbGoods> GoodsByType(GoodsType type,int type2){
		List<DbGoods> goods = null;
		int typeNum = (int)type;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhereByOrder ("goods", new string[]{ "type","type2", "num" }, new string[]{ "=","=", ">" }, new string[]{ typeNum.ToString(),type2.ToString(), "0" },new string[]{ "star" },false);
		while (sqReader.Read ()) {
			if (goods == null) {
				goods = new List<DbGoods> ();
			}
			DbGoods goodsTemp = new DbGoods();
			goodsTemp.ids = sqReader.GetInt32 (sqReader.GetOrdinal ("ids"));
			goodsTemp.num = sqReader.GetInt32 (sqReader.GetOrdinal ("num"));
			goodsTemp.type = sqReader.GetInt32 (sqReader.GetOrdinal ("type"));
			goodsTemp.type2 = sqReader.GetInt32 (sqReader.GetOrdinal ("type2"));
			goodsTemp.type3 = sqReader.GetInt32 (sqReader.GetOrdinal ("type3"));
			goodsTemp.star = sqReader.GetInt32 (sqReader.GetOrdinal ("star"));
			goods.Add (goodsTemp);
		}
		dbAccess.CloseSqlConnection ();
		return goods;
	}

	public static List<DbGoods> GoodsByType(GoodsType type){
		List<DbGoods> goods = null;
		int typeNum = (int)type;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhereByOrder ("goods", new string[]{ "type", "num" }, new string[]{ "=",">" }, new string[]{ typeNum.ToString(),"0" },new string[]{ "star" },false);
		while (sqReader.Read ()) {
			if (goods == null) {
				goods = new List<DbGoods> ();
			}
			DbGoods goodsTemp = new DbGoods();
			goodsTemp.ids = sqReader.GetInt32 (sqReader.GetOrdinal ("ids"));
			goodsTemp.num = sqReader.GetInt32 (sqReader.GetOrdinal ("num"));
			goodsTemp.type = sqReader.GetInt32 (sqReader.GetOrdinal ("type"));
			goodsTemp.type2 = sqReader.GetInt32 (sqReader.GetOrdinal ("type2"));
			goodsTemp.type3 = sqReader.GetInt32 (sqReader.GetOrdinal ("type3"));
			goodsTemp.star = sqReader.GetInt32 (sqReader.GetOrdinal ("star"));
			goods.Add (goodsTemp);
		}
		dbAccess.CloseSqlConnection ();
		return goods;
	}

	public static List<DbGoods> GoodsByStar(GoodsType type,int star){
		List<DbGoods> goods = null;
		int typeNum = (int)type;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhereByOrder ("goods", new string[]{ "type", "star", "num" }, new string[]{ "=", "=", ">" }, new string[]{ typeNum.ToString(), star.ToString(), "0" },new string[]{ "star" },false);
		while (sqReader.Read ()) {
			if (goods == null) {
				goods = new List<DbGoods> ();
			}
			DbGoods goodsTemp = new DbGoods();
			goodsTemp.ids = sqReader.GetInt32 (sqReader.GetOrdinal ("ids"));
			goodsTemp.num = sqReader.GetInt32 (sqReader.GetOrdinal ("num"));
			goodsTemp.type = sqReader.GetInt32 (sqReader.GetOrdinal ("type"));
			goodsTemp.type2 = sqReader.GetInt32 (sqReader.GetOrdinal ("type2"));
			goodsTemp.type3 = sqReader.GetInt32 (sqReader.GetOrdinal ("type3"));
			goodsTemp.star = sqReader.GetInt32 (sqReader.GetOrdinal ("star"));
			goods.Add (goodsTemp);
		}
		dbAccess.CloseSqlConnection ();
		return goods;
	}

	/// <summary>
	/// Builds a stat summary for equipment from its nonzero fields, each labelled and separated by
	/// spaces; a zero attack makes the text start with a space. Books get an empty string. Utility
	/// goods with type2 1 reuse the attack field as the constitution bonus.
	/// </summary>
	public static string GoodsProp(int goodsIds){
		string goodsProp = string.Empty;
		Goods goods = FileC.instance.jsonGoodsArr [goodsIds];
		if (goods.type == GoodsType.GoodsTypeEquip) {
			goodsProp += (goods.attack == 0 ? string.Empty : "伤害：" + goods.attack);
			goodsProp += (goods.defend == 0 ? string.Empty : " 防御：" + goods.defend);
			goodsProp += (goods.avoid == 0 ? string.Empty : " 身法：" + goods.avoid);
			goodsProp += (goods.hitOk == 0 ? string.Empty : " 命中：" + goods.hitOk);
			goodsProp += (goods.drugOut == 0 ? string.Empty : " 御毒：" + goods.drugOut);
			goodsProp += (goods.useDrug == 0 ? string.Empty : " 带毒：" + goods.useDrug);
			goodsProp += (goods.luck == 0 ? string.Empty : " 幸运：" + goods.luck);
			goodsProp += (goods.blood == 0 ? string.Empty : " 吸血：" + goods.blood);
			goodsProp += (goods.rebound == 0 ? string.Empty : " 反伤：" + goods.rebound);
		} else if (goods.type == GoodsType.GoodsTypeBook) {
		} else if (goods.type == GoodsType.GoodsTypeUtility && goods.type2 == 1){
			goodsProp = "体质+" + goods.attack;
		}
		return goodsProp;
	}

	public static string GoodsPriceTypeName(int goodsIds){
		// Defaults to the money label; only PriceTypeGold changes it.
		string priceName = "铜钱";
		Goods goods = FileC.instance.jsonGoodsArr [goodsIds];
		switch (goods.priceType) {
		case PriceType.PriceTypeGold:
			priceName = "元宝";
			break;
		case PriceType.PriceTypeMoney:
			break;
		}
		return priceName;
	}

	public static int GoodsSellPrice(int goodsIds){
		int goodsPrice = 0;
		Goods goods = FileC.instance.jsonGoodsArr [goodsIds];
		if (goods.type == GoodsType.GoodsTypeEquip) {
			// Equipment price depends only on star: (star + 1) × Equip_perStar_price. A star-2
			// item sells for 3 times the per-star price and, in GoodsBuyPrice, costs 6 times.
			// Other goods use their price field for both buying and selling.
			goodsPrice = (goods.star + 1) * WORDS.Equip_perStar_price;
		} else {
			goodsPrice = goods.price;
		}
		return goodsPrice;
	}

	public static int GoodsBuyPrice(int goodsIds){
		int goodsPrice = 0;
		Goods goods = FileC.instance.jsonGoodsArr [goodsIds];
		if (goods.type == GoodsType.GoodsTypeEquip) {
			goodsPrice = (goods.star + 1) * WORDS.Equip_perStar_price * 2;
		} else {
			goodsPrice = goods.price;
		}
		return goodsPrice;
	}

	public static List<int> EquipByStar(int star){
		// Scans the whole static goods table on each call and returns the equipment ids of exactly
		// that star. The list may be empty.
		List<int> list = new List<int> ();
		Goods[] goodsAll = FileC.instance.jsonGoodsArr;
		foreach (Goods goods in goodsAll) {
			if (goods.type == GoodsType.GoodsTypeEquip && goods.star == star) {
				list.Add (goods.ids);
			}
		}
		return list;

	}

	public static bool ChangeGoods(int goodsID,int changeNum){
		bool isEnough = true;
		// Negative ids route to PlayerPrefs counters: -2 gold, -1 money and -3 the WXD points.
		// These always report true because ChangePointGoods applies the change with no balance
		// check. Other negative ids change nothing and also return true.
		if (goodsID < 0) {
			if (goodsID == -2) {
				ChangePointGoods (PointGoodsType.PointGoodsGold, changeNum);
			} else if (goodsID == -1) {
				ChangePointGoods (PointGoodsType.PointGoodsMoney, changeNum);
			} else if (goodsID == -3) {
				ChangePointGoods (PointGoodsType.PointGoodsWXD, changeNum);
			}
			return isEnough;
		}
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		int goodsNum = 0;
		SqliteDataReader sqReader = dbAccess.SelectWhere ("goods", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ goodsID.ToString() });
		// For an owned item, the new count is stored only if it stays at or above 0. For example,
		// owning 3 and changing by -5 returns false and leaves 3. A count that reaches 0 keeps its
		// row, which the num > 0 queries then skip.
		if (sqReader.Read ()) {
			Debug.Log ("已经拥有！");
			goodsNum = sqReader.GetInt32 (sqReader.GetOrdinal ("num")) + changeNum;
			if (goodsNum >= 0) {
				dbAccess.UpdateInto ("goods", new string[]{ "num" }, new string[]{goodsNum.ToString()}, "ids", goodsID.ToString());
			} else {
				isEnough = false;
			}
		} else {
			Debug.Log ("xinzeng！");
			Goods needGoods = FileC.instance.jsonGoodsArr [goodsID];
			int type = (int)needGoods.type;
			// A new row takes its type, subtypes and star from the static goods entry, in the
			// goods column order from CreateDb. A negative change for an item never owned returns
			// false, while a change of 0 inserts a row with num 0.
			if (changeNum >= 0) {
				dbAccess.InsertInto("goods",new string[]{goodsID.ToString(),changeNum.ToString(),type.ToString(),needGoods.type2.ToString(),needGoods.type3.ToString(),needGoods.star.ToString()});
			} else {
				isEnough = false;
			}
		}
		dbAccess.CloseSqlConnection ();
		return isEnough;
	}

	// ! method for pointGoodsChange

	public static void ChangePointGoods(PointGoodsType pointGoodsType,int changeNum){
		// Maps the point type to its pref key, then adds changeNum and saves. The result can go
		// below 0, so callers that spend points should check the balance first.
		string pointGoodsKey = string.Empty;
		switch (pointGoodsType) {

		case PointGoodsType.PointGoodsGold:
			pointGoodsKey = "playergold";
			break;
		case PointGoodsType.PointGoodsMoney:
			pointGoodsKey = "playermoney";
			break;
		case PointGoodsType.PointGoodsWXD:
			pointGoodsKey = "playerWXD";
			break;
		default:
			break;
		}
		int preNum = PlayerPrefs.GetInt (pointGoodsKey);
		PlayerPrefs.SetInt (pointGoodsKey, preNum + changeNum);
		PlayerPrefs.Save ();
	}


	//skill 及其子方法
	public static int[] SkillList(){
		// Returns the ids of every learned skill, or null when the skill table is empty.
		// SkillInUse and SkillNotInUse do the same, filtered by the use column being above 0 or
		// equal to 0.
		int[] skillIds = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.ReadFullTable ("skill");
		List<int> ids = null;
		while (sqReader.Read ()) {
			if (ids == null) {
				ids = new List<int> ();
			}
			ids.Add (sqReader.GetInt32 (sqReader.GetOrdinal ("ids")));
		}
		if (ids != null) {
			skillIds = ids.ToArray ();
		}
		dbAccess.CloseSqlConnection ();
		return skillIds;
	}

	public static int[] SkillInUse(){
		int[] skillIds = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("skill",null, new string[]{ "use" }, new string[]{ ">" }, new string[]{ "0" });
		List<int> ids = null;
		while (sqReader.Read ()) {
			if (ids == null) {
				ids = new List<int> ();
			}
			ids.Add (sqReader.GetInt32 (sqReader.GetOrdinal ("ids")));
		}
		if (ids != null) {
			skillIds = ids.ToArray ();
		}
		dbAccess.CloseSqlConnection ();
		return skillIds;
	}
		
	public static int[] SkillNotInUse(){
		int[] skillIds = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("skill",null, new string[]{ "use" }, new string[]{ "=" }, new string[]{ "0" });
		List<int> ids = null;
		while (sqReader.Read ()) {
			if (ids == null) {
				ids = new List<int> ();
			}
			ids.Add (sqReader.GetInt32 (sqReader.GetOrdinal ("ids")));
		}
		if (ids != null) {
			skillIds = ids.ToArray ();
		}
		dbAccess.CloseSqlConnection ();
		return skillIds;
	}

	public static DbSkill SkillByID(int skillID){
		// Maps the skill row to a DbSkill, or returns null when the skill has not been learned.
		DbSkill skill = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("skill", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ skillID.ToString() });
		if (sqReader.Read ()) {
			skill = new DbSkill ();
			skill.ids = sqReader.GetInt32 (sqReader.GetOrdinal ("ids"));
			skill.level = sqReader.GetInt32 (sqReader.GetOrdinal ("level"));
			skill.star = sqReader.GetInt32 (sqReader.GetOrdinal ("star"));
			skill.type = sqReader.GetInt32 (sqReader.GetOrdinal ("type"));
			skill.type2 = sqReader.GetInt32 (sqReader.GetOrdinal ("type2"));
			skill.use = sqReader.GetInt32 (sqReader.GetOrdinal ("use"));
		}
		dbAccess.CloseSqlConnection ();
		return skill;
	}

	public static void UpSkillLevel(int skillID){
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("skill", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ skillID.ToString() });
		// The static skill entry supplies type, type2 and star for a first insert. A learned skill
		// rises one level; an unlearned one is inserted at level 1 and not in use, in the skill
		// column order from CreateDb.
		Skill skillTemp = FileC.instance.jsonSkillArr [skillID];
		if (sqReader.Read ()) {
			int preLevel = sqReader.GetInt32 (sqReader.GetOrdinal ("level"));
			int newLevel = preLevel + 1;
			dbAccess.UpdateWhere ("skill",new string[]{ "level" }, new string[]{ newLevel.ToString() }, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ skillID.ToString() });
		} else {
			int type = (int)skillTemp.type;
			int type2 = (int)skillTemp.type2;
			dbAccess.InsertInto ("skill", new string[]{ skillID.ToString(), "1", type.ToString(), type2.ToString(), skillTemp.star.ToString(), "0" });
		}
		dbAccess.CloseSqlConnection ();
		// Runs after the connection is closed: heart-type skills trigger FightDataRefresh, and
		// other skill types leave the derived player stats untouched.
		if (skillTemp.type == SkillType.SkillTypeHeart) {
			FightDataRefresh ();
		}
	}

	public static void UseSkill(int skillID, bool use){
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("skill", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ skillID.ToString() });
		// Only an existing skill row is updated; using a skill that was never learned changes
		// nothing.
		if (sqReader.Read ()) {
			dbAccess.UpdateWhere ("skill",new string[]{ "use" }, new string[]{ (use ? 1 : 0).ToString() }, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ skillID.ToString() });
		} 
		dbAccess.CloseSqlConnection ();
	}

	public static void SaveTxtFile(int playerFileIndex){
		// Serialises the listed player prefs to JSON and overwrites the slot's text file;
		// File.WriteAllText creates the file if needed.
		string json = PrefAllJson ();
		string fullPath = TxtPathName (playerFileIndex);
		File.WriteAllText (fullPath, json);
	}

	//因为是通过前后对应读取的，所以不会出现不一致的情况
	private static string PrefAllJson(){
		// The output is an object with a version string and a content array holding one object per
		// pref, each with prefKey, prefValue and valueType, all as strings. Each value is read as
		// an int or a string according to the type code that follows its key in PrefKeyArr.
		string json = "{\"version\":\""+ "1" +"\",\"content\":[";
		string[] prefKeyTypes = PrefKeyArr ();
		for (int i = 0; i < prefKeyTypes.Length - 1; i+=2) {
			string valueType = prefKeyTypes [i + 1];
			// String values escape backslashes before quotes; doing it the other way round would
			// double the backslash inserted for each quote. Int values need no escaping.
			string prefValue = valueType == "0" ? PlayerPrefs.GetInt (prefKeyTypes [i]).ToString () : PlayerPrefs.GetString (prefKeyTypes [i]).Replace ("\\", "\\\\").Replace ("\"", "\\\"");
			// Int prefs are always written, even when 0. String prefs are written only when
			// non-empty, so an empty string pref is absent from the file.
			if (valueType == "0" || (valueType == "1" && prefValue != string.Empty)) {
				json += "{\"prefKey\":" + "\"" + prefKeyTypes [i] + "\",\"prefValue\":" +"\"" + prefValue +"\",\"valueType\":\""+ valueType + "\"},";
			}
		}
		// Drops the trailing comma after the last object. PrefKeyArr contains int-typed keys, so
		// at least one entry always exists and this cut never removes the opening bracket.
		json = json.Substring (0, json.Length - 1);
		json += "]}";
		return json;
	}

	public static void DeletePlayerKey(){
		// Deletes every key named in PrefKeyArr, stepping over the type codes. Other prefs, such
		// as DB_exist and prefileindex, are kept.
		string[] prefKeyTypes = PrefKeyArr ();
		for (int i = 0; i < prefKeyTypes.Length - 1; i+=2) {
			PlayerPrefs.DeleteKey (prefKeyTypes [i]);
			Debug.Log ("delKey:" + i);
		}
	}

	private static string[] PrefKeyArr(){
		// Alternates key and type code: 0 for int prefs read with GetInt and 1 for string prefs
		// read with GetString. PrefAllJson and DeletePlayerKey walk this array two entries at a
		// time, so its length must stay even and each key must be followed by its code.
		return new string[] {"playerhp","0","playermp","0","playeracc","0","playerexp","0","playerhat","0","playersex","0","playerWXD","0","playerborn","0","playergold","0","playerlove","0","playerluck","0","playername","1","playerring","0","playeravoid","0","playerblood","0","playergroup","0","playerhitOk","0","playerhonor","0","playerlevel","0","playermoney","0","playerattack","0","playercareer","0","playerdefend","0","playerweapon","0","playerclothes","0","playerdrugOut","0","playerquitJH","0","playerrebound","0","playeruseDrug","0","playernacklace","0","playerownname","1","playerteamteamWork","0","playerboyinteam","0","playercareerexp","0","playerfightRound","0","playerfightTimes","0","playerstoryindex","0","playerfamilyname","1","playergirlinteam","0","playerTxdyChapter","0","playercareerlevel","0","playercareerplace","0","playerTxdyChapterLevel","0","playerbuffattackround","0","playerbuffdefendround","0","playerbuffattackpercent","0","playerbuffdefendpercent","0","playeranhaoprize","0"};
	}

	public static void DeletePlayerTxtFile(int playerFileIndex){
		File.Delete (TxtPathName (playerFileIndex));
	}

	public static void ClearPlayerDb(int playerFileIndex){
		// Empties every table of the given slot but keeps the tables and the slot's DB_exist
		// entry, so CreateDb skips that slot afterwards.
		DbAccess dbAccess = new DbAccess (DbPathName(playerFileIndex));
		dbAccess.DeleteContents ("role");
		dbAccess.DeleteContents ("goods");
		dbAccess.DeleteContents ("place");
		dbAccess.DeleteContents ("skill");
		dbAccess.DeleteContents ("friend");
		dbAccess.DeleteContents ("record");
		dbAccess.DeleteContents("goodsPlace");
		dbAccess.CloseSqlConnection ();
	}

	public static void CreateDb(int playerFileIndex){
		Debug.Log ("new db:" + playerFileIndex);
		// Existence is tracked in the DB_exist pref rather than by checking the file, so a slot
		// listed there is never rebuilt here even if its file is gone.
		if (IsDbExist (playerFileIndex)) {
			Debug.Log ("存在返回");
			return;
		}
		Debug.Log ("不存在创建");
		DbAccess dbAccess = new DbAccess (DbPathName(playerFileIndex));
		// The column order here defines the positional values that every InsertInto call in this
		// class must follow. For example, goods rows are inserted as ids, num, type, type2, type3,
		// star.
		dbAccess.CreateTable ("goods", new string[]{ "ids", "num", "type","type2","type3","star"}, new string[]{ "INTEGER","INTEGER","INTEGER","INTEGER","INTEGER","INTEGER" });
		dbAccess.CreateTable ("skill", new string[]{ "ids", "level","type","type2","star","use" }, new string[]{ "INTEGER","INTEGER","INTEGER","INTEGER","INTEGER","INTEGER" });	
		dbAccess.CreateTable ("friend", new string[]{ "ids", "nickName","level","inTeam","state","fightRound" }, new string[]{ "INTEGER","TEXT","INTEGER","INTEGER","INTEGER","INTEGER" });	
		dbAccess.CreateTable ("place", new string[]{ "ids", "openStore","occupy","level" }, new string[]{ "INTEGER","INTEGER","INTEGER","INTEGER" });	
		dbAccess.CreateTable ("goodsPlace", new string[]{ "ids", "level","done" }, new string[]{ "INTEGER","INTEGER","INTEGER" });
		dbAccess.CreateTable ("role", new string[]{ "ids", "win","lose","requestTime" }, new string[]{ "INTEGER","INTEGER","INTEGER","INTEGER" });	
		dbAccess.CreateTable ("record", new string[]{ "ids","time","title","des","addSaying" }, new string[]{ "INTEGER","TEXT","TEXT","TEXT","TEXT" });	
		dbAccess.CloseSqlConnection ();
		// The slot is recorded only after all tables are created and the connection is closed.
		AddDbExist (playerFileIndex);
		Debug.Log ("new bd ok");
	}

	private static void AddDbExist(int fileIndex){
		// Appends the index to a comma-separated list: an empty list becomes 0 for slot 0, and
		// adding slot 2 then gives 0,2. Duplicates are not filtered, but CreateDb calls this only
		// after IsDbExist has returned false.
		string dbExistList = PlayerPrefs.GetString ("DB_exist");
		if (dbExistList == string.Empty) {
			dbExistList += fileIndex;
		} else {
			dbExistList = dbExistList + "," + fileIndex;
		}
		PlayerPrefs.SetString ("DB_exist", dbExistList);
		PlayerPrefs.Save ();
	}

	private static bool IsDbExist(int fileIndex){
		bool isExist = false;
		string existIndex = PlayerPrefs.GetString ("DB_exist");
		if (existIndex == string.Empty) {
			return false;
		}
		// Each listed entry is parsed as an int and compared with fileIndex; the first match ends
		// the scan.
		string[] realIndex = existIndex.Split (new char[]{ ',' });
		for (int i = 0; i < realIndex.Length; i++) {
			if (int.Parse(realIndex [i]) == fileIndex) {
				isExist = true;
				break;
			}
		}
		return isExist;
	}

	//db
	public static string DbPathName(int playerFileIndex){
		// Returns an SQLite connection string, not a bare path. On Android and iOS the file is
		// herodb{index}.db under persistentDataPath, with Android using the URI=file: form. Other
		// platforms use a file name relative to the working directory.
		string connectionString = "data source=herodb" + playerFileIndex + ".db";
		if (Application.platform == RuntimePlatform.Android) {
			connectionString = "URI=file:" + Application.persistentDataPath + "/herodb" + playerFileIndex + ".db";
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			connectionString = "data source=" + Application.persistentDataPath + "/herodb" + playerFileIndex + ".db";
		} 
		return connectionString;
	}

	//txt
	public static string TxtPathName(int playerFileIndex){
		// Unlike DbPathName, this returns a plain file path for the File APIs. Android and iOS
		// both use persistentDataPath, and other platforms use a relative name.
		string txtPath = "herotxt" + playerFileIndex + ".txt";
		if (Application.platform == RuntimePlatform.Android) {
			txtPath = Application.persistentDataPath + "/herotxt" + playerFileIndex + ".txt";
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			txtPath = Application.persistentDataPath + "/herotxt" + playerFileIndex + ".txt";
		}
		Debug.Log ("--------dbpath:" + txtPath);
		return txtPath;
	}

	//preDbPathName
	public static string PreDbPathName(){
		// The current save slot is read from the prefileindex pref on every call, so changing that
		// pref redirects every later helper that uses this path to another slot.
		return DbPathName (PlayerPrefs.GetInt ("prefileindex"));
	}
		

	//Place
	public static List<DbPlace> PlaceAll(){
		// Maps each place row to a DbPlace and returns null when the table is empty.
		List<DbPlace> places = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.ReadFullTable ("place");
		while (sqReader.Read ()) {
			if (places == null) {
				places = new List<DbPlace> ();
			}
			DbPlace placeTemp = new DbPlace();
			placeTemp.ids = sqReader.GetInt32 (sqReader.GetOrdinal ("ids"));
			placeTemp.occupy = sqReader.GetInt32 (sqReader.GetOrdinal ("occupy"));
			placeTemp.openStore = sqReader.GetInt32 (sqReader.GetOrdinal ("openStore"));
			placeTemp.level = sqReader.GetInt32 (sqReader.GetOrdinal ("level"));
			places.Add (placeTemp);
		}
		dbAccess.CloseSqlConnection ();
		return places;
	}

	public static DbPlace PlaceByID(int placeID){
		DbPlace place = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("place", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ placeID.ToString() });
		if (sqReader.Read ()) {
			place = new DbPlace ();
			place.ids = sqReader.GetInt32 (sqReader.GetOrdinal ("ids"));
			place.occupy = sqReader.GetInt32 (sqReader.GetOrdinal ("occupy"));
			place.openStore = sqReader.GetInt32 (sqReader.GetOrdinal ("openStore"));
			place.level = sqReader.GetInt32 (sqReader.GetOrdinal ("level"));
		}
		dbAccess.CloseSqlConnection ();
		return place;
	}

	public static void PlaceAddLevel(int placeIds){
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("place", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ placeIds.ToString() });
		// A known place gains one level. An unknown place gets a new row with the store closed,
		// not occupied and level 1, in the place column order ids, openStore, occupy, level.
		Place placeTemp = FileC.instance.jsonPlaceArr [placeIds];
		if (sqReader.Read ()) {
			int preLevel = sqReader.GetInt32 (sqReader.GetOrdinal ("level"));
			int newLevel = preLevel + 1;
			dbAccess.UpdateInto ("place", new string[]{ "level" }, new string[]{ newLevel.ToString() }, "ids", placeIds.ToString());
		} else {
			dbAccess.InsertInto ("place", new string[]{ placeIds.ToString(), WORDS.Place_Open_store_no.ToString(), WORDS.Place_occupy_no.ToString(), "1"});
		}
		dbAccess.CloseSqlConnection ();
	}
		
	public static void OpenStore(int placeIds){
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("place", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ placeIds.ToString() });
		Place placeTemp = FileC.instance.jsonPlaceArr [placeIds];
		if (sqReader.Read ()) {
			dbAccess.UpdateInto ("place", new string[]{ "openStore" }, new string[]{ WORDS.Place_Open_store_ok.ToString() }, "ids", placeIds.ToString());
		} else {
			// A first insert from OpenStore or Occupy starts at level 0, unlike PlaceAddLevel's 1.
			// Only the column the method is about is set to its ok constant.
			dbAccess.InsertInto ("place", new string[]{ placeIds.ToString(), WORDS.Place_Open_store_ok.ToString(), WORDS.Place_occupy_no.ToString(), "0"});
		}
		dbAccess.CloseSqlConnection ();
	}
		
	public static void Occupy(int placeIds){
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("place", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ placeIds.ToString() });
		Place placeTemp = FileC.instance.jsonPlaceArr [placeIds];
		if (sqReader.Read ()) {
			dbAccess.UpdateInto ("place", new string[]{ "occupy" }, new string[]{ WORDS.Place_occupy_ok.ToString() }, "ids", placeIds.ToString());
		} else {
			dbAccess.InsertInto ("place", new string[]{ placeIds.ToString(), WORDS.Place_Open_store_no.ToString(), WORDS.Place_occupy_ok.ToString() , "0"});
		}
		dbAccess.CloseSqlConnection ();
	}

	//DbRole
	public static List<DbRole> DbRoleAll(){
		List<DbRole> roles = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.ReadFullTable ("role");
		while (sqReader.Read ()) {
			if (roles == null) {
				roles = new List<DbRole> ();
			}
			DbRole roleTemp = new DbRole();
			roleTemp.ids = sqReader.GetInt32 (sqReader.GetOrdinal ("ids"));
			roleTemp.win = sqReader.GetInt32 (sqReader.GetOrdinal ("win"));
			roleTemp.lose = sqReader.GetInt32 (sqReader.GetOrdinal ("lose"));
			roleTemp.requestTime = sqReader.GetInt32 (sqReader.GetOrdinal ("requestTime"));
			roles.Add (roleTemp);
		}
		dbAccess.CloseSqlConnection ();
		return roles;
	}

	public static DbRole DbRoleByID(int roleID){
		DbRole roleTemp = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("role", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ roleID.ToString() });
		if (sqReader.Read ()) {
			roleTemp = new DbRole();
			// The id comes from the argument rather than the row. A role with no row gives null.
			roleTemp.ids = roleID;
			roleTemp.win = sqReader.GetInt32 (sqReader.GetOrdinal ("win"));
			roleTemp.lose = sqReader.GetInt32 (sqReader.GetOrdinal ("lose"));
			roleTemp.requestTime = sqReader.GetInt32 (sqReader.GetOrdinal ("requestTime"));
		}
		dbAccess.CloseSqlConnection ();
		return roleTemp;
	}

	public static void RoleFight1v1(int roleID, bool isRoleWin){
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("role", null, new string[]{ "ids"  }, new string[]{ "=" }, new string[]{ roleID.ToString() });
		if (sqReader.Read ()) {
			int win = sqReader.GetInt32 (sqReader.GetOrdinal ("win"));
			int lose = sqReader.GetInt32 (sqReader.GetOrdinal ("lose"));
			// Only the column matching the outcome is incremented. A first fight creates the row
			// with one win or one loss and requestTime 0, in the order ids, win, lose,
			// requestTime.
			dbAccess.UpdateInto ("role", new string[]{isRoleWin ? "win" : "lose"}, new string[]{ isRoleWin ? (win + 1).ToString() : (lose + 1).ToString()}, "ids", roleID.ToString());
		} else {
			dbAccess.InsertInto ("role", new string[]{ roleID.ToString(), isRoleWin ? "1" : "0", isRoleWin ? "0" : "1", "0"});
		}
		dbAccess.CloseSqlConnection ();
	}

	//GoodsPlace
	public static DbGoodsPlace GoodsPlaceByID(int btnGoodsID){
		DbGoodsPlace goodsPlace = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("goodsPlace", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ btnGoodsID.ToString() });
		if (sqReader.Read ()) {
			goodsPlace = new DbGoodsPlace ();
			goodsPlace.ids = btnGoodsID;
			goodsPlace.level = sqReader.GetInt32 (sqReader.GetOrdinal ("level"));
			goodsPlace.done = sqReader.GetInt32 (sqReader.GetOrdinal ("done"));
		}
		dbAccess.CloseSqlConnection ();
		return goodsPlace;
	}

	public static void GoodsPlaceDone(int goodsPlaceID){
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("goodsPlace", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ goodsPlaceID.ToString() });
		if (sqReader.Read ()) {
			dbAccess.UpdateInto ("goodsPlace", new string[]{ "done" }, new string[]{ "1" }, "ids", goodsPlaceID.ToString());
		} else {
			// The first time a goods place is marked done, its new row gets level 0 and done 1.
			// GoodsPlaceAddLevel instead starts a new row at level 1 with done 0, following the
			// goodsPlace column order ids, level, done.
			dbAccess.InsertInto ("goodsPlace", new string[]{ goodsPlaceID.ToString(), "0", "1"});
		}
		dbAccess.CloseSqlConnection ();
	}

	public static void GoodsPlaceAddLevel(int goodsPlaceID){
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("goodsPlace", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ goodsPlaceID.ToString() });
		if (sqReader.Read ()) {
			int preLevel = sqReader.GetInt32 (sqReader.GetOrdinal ("level"));
			dbAccess.UpdateInto ("goodsPlace", new string[]{ "level" }, new string[]{ (preLevel + 1).ToString() }, "ids", goodsPlaceID.ToString());
		} else {
			dbAccess.InsertInto ("goodsPlace", new string[]{ goodsPlaceID.ToString(), "1","0"});
		}
		dbAccess.CloseSqlConnection ();
	}

	//Friend
	public static void FriendTeamWork(int friendID, bool shouldInTeam){
		//开关队启闭对应的playerPrefs中的变化
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("friend", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ friendID.ToString() });
		if (sqReader.Read ()) {
			// The friend row's inTeam flag changes only if the friend exists, but the team pref is
			// written regardless. The pref slot is chosen by the friend's static sex: male friends
			// use playerboyinteam and others playergirlinteam. Leaving the team stores
			// WORDS.Value_none_inTeam.
			dbAccess.UpdateInto ("friend", new string[]{ "inTeam" }, new string[]{ (shouldInTeam ? 1 : 0).ToString() }, "ids", friendID.ToString());
		} 
		Role friendRole = FileC.instance.jsonRoleArr [friendID];
		PlayerPrefs.SetInt (friendRole.sex == WORDS.Value_sex_male ? "playerboyinteam" : "playergirlinteam", shouldInTeam ? friendID : WORDS.Value_none_inTeam);
		PlayerPrefs.Save ();
		dbAccess.CloseSqlConnection ();
	}

	public static bool BreakFriend(int friendID){
		bool isExist = true;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("friend", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ friendID.ToString() });
		// Returns false when the id is not a friend; otherwise the row is deleted.
		if (sqReader.Read ()) {
			dbAccess.Delete ("friend", new string[] { "ids" }, new string[] { friendID.ToString() });
		} else {
			isExist = false;
		}
		dbAccess.CloseSqlConnection ();
		return isExist;
	}

	public static string RoleFightData(int roleID){
		string dataStr = string.Empty;
		Role roleTemp = FileC.instance.jsonRoleArr [roleID];
		DbFriend friendTemp = FriendByID (roleID);
		// The friend's level decides which figures are shown. Non-friends, and anything shown on
		// the Map scene, use level 0 and so show the role's base stats. For a friend above level
		// 0, each line shows FriendLevelAddProp's value for that stat.
		int level = friendTemp == null ? 0 : friendTemp.level;
		if (SceneManager.GetActiveScene ().name == "Map") {
			level = 0;
		}
		dataStr = "内力: " + (level == 0 ? roleTemp.hp : FriendLevelAddProp(level,roleTemp.potential,PropType.PropTypeHp));
		dataStr += " 气血: " + (level == 0 ? roleTemp.mp : FriendLevelAddProp(level,roleTemp.potential,PropType.PropTypeMp));
		dataStr += "\n伤害: " + (level == 0 ? roleTemp.attack : FriendLevelAddProp(level,roleTemp.potential,PropType.PropTypeAttack));
		dataStr += " 防御: " + (level == 0 ? roleTemp.defend : FriendLevelAddProp(level,roleTemp.potential,PropType.PropTypeDefend));
		dataStr += " 闪避: " + (level == 0 ? roleTemp.avoid : FriendLevelAddProp(level,roleTemp.potential,PropType.PropTypeAvoid));
		dataStr += "\n命中: " + (level == 0 ? roleTemp.hitOk : FriendLevelAddProp(level,roleTemp.potential,PropType.PropTypeHitOk));
		dataStr += " 御毒: " + (level == 0 ? roleTemp.drugOut : FriendLevelAddProp(level,roleTemp.potential,PropType.PropTypeDrugOut));
		dataStr += " 用毒: " + (level == 0 ? roleTemp.useDrug : FriendLevelAddProp(level,roleTemp.potential,PropType.PropTypeUseDrug));
		dataStr += "\n幸运: " + (level == 0 ? roleTemp.luck : FriendLevelAddProp(level,roleTemp.potential,PropType.PropTypeLuck));
		dataStr += " 吸血: " + (level == 0 ? roleTemp.blood : FriendLevelAddProp(level,roleTemp.potential,PropType.PropTypeBlood));
		dataStr += " 反伤: " + (level == 0 ? roleTemp.rebound : FriendLevelAddProp(level,roleTemp.potential,PropType.PropTypeRebound));
		return dataStr;
	}

	public static int FriendLevelAddProp(int friendLevel, int potencial, PropType propType){
		// Returns 0 for levels at or below 0. Example with level 10 and potential 3: hp = 10·35 +
		// 3·10 = 380, mp = 10·8 = 80, attack = 10·4 = 40, and defend = 10·1 = 10, since potential
		// − 2 is 1.
		if (friendLevel <= 0) {
			return 0;
		}
		int resultNum = 0;
		switch (propType) {
		case PropType.PropTypeHp:
			//内力
			resultNum = friendLevel * 35 + potencial * friendLevel;
			break;
		case PropType.PropTypeMp:
			//气血
			resultNum = friendLevel * (5 + potencial);
			break;
		case PropType.PropTypeAttack:
			//伤害
			resultNum = friendLevel * (potencial + 1);
			break;
		// The defence factor never drops below 1, so potential 2 or less still gives friendLevel ×
		// 1.
		case PropType.PropTypeDefend:
			//防御
			resultNum = friendLevel * (potencial - 2 > 0 ? (potencial - 2) : 1);
			break;
		// Integer division runs left to right as (level / 2) / (Top_potencial − potential + 1),
		// truncating at each step. At top potential the divisor is 1, so level 10 gives 5; lower
		// potential shrinks the bonus.
		case PropType.PropTypeAvoid:
			//闪避
			resultNum = friendLevel / 2 / (WORDS.Top_potencial - potencial + 1);
			break;
		case PropType.PropTypeHitOk:
			//命中
			resultNum = friendLevel / 2 / (WORDS.Top_potencial - potencial + 1);
			break;
		// The remaining stats follow the same pattern with 3 or 4 as the first divisor. At top
		// potential, level 10 gives 3 for these three and 2 for blood and rebound.
		case PropType.PropTypeDrugOut:
			//御毒
			resultNum = friendLevel / 3 / (WORDS.Top_potencial - potencial + 1);
			break;
		case PropType.PropTypeUseDrug:
			//带毒
			resultNum = friendLevel / 3 / (WORDS.Top_potencial - potencial + 1);
			break;
		case PropType.PropTypeLuck:
			//幸运
			resultNum = friendLevel / 3 / (WORDS.Top_potencial - potencial + 1);
			break;
		case PropType.PropTypeBlood:
			//吸血
			resultNum = friendLevel / 4 / (WORDS.Top_potencial - potencial + 1);
			break;
		case PropType.PropTypeRebound:
			//反伤
			resultNum = friendLevel / 4 / (WORDS.Top_potencial - potencial + 1);
			break;	
		default:
			break;
		}
		return resultNum;
	}

	public static string RoleCharacter(int roleID){
		string characterNames = string.Empty;
		Role roleTemp = FileC.instance.jsonRoleArr [roleID];
		// The role's character field is a full-width-comma list of character ids. Each id's name
		// is appended with a leading space, so a non-empty result begins with a space.
		int[] characterIds = StringToIntArray (roleTemp.character);
		for (int i = 0; i < characterIds.Length; i++) {
			characterNames += " " + FileC.instance.jsonCharacterArr [characterIds [i]].name;
		}
		return characterNames;
	}

	//方法，连接数据库
	public static void AddFriendNickname(int friendID,string nickname){
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("friend", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ friendID.ToString() });
		if (sqReader.Read ()) {
			// Only an existing friend is renamed; the nickname is quoted through SqlText.
			dbAccess.UpdateInto ("friend", new string[]{ "nickName" }, new string[]{ SqlText (nickname) }, "ids", friendID.ToString());
		}
		dbAccess.CloseSqlConnection ();
	}

	public static bool UpFriendLevel(int friendID){
		bool isOk = true;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("friend", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ friendID.ToString() });
		if (sqReader.Read ()) {
			int preLevel = sqReader.GetInt32 (sqReader.GetOrdinal ("level"));
			int newLevel = preLevel + 1;
			dbAccess.UpdateInto ("friend", new string[]{ "level" }, new string[]{ newLevel.ToString() }, "ids", friendID.ToString());
		} else {
			// False means the role is not a friend and nothing changed. The level rises by one,
			// with no cap applied here.
			isOk = false;
		}
		dbAccess.CloseSqlConnection ();
		return isOk;
	}

	public static int UpFriendNeed(int preLevel){
		// The cost to raise a friend from preLevel is 2L + 1, so level 3 needs 7.
		return preLevel * 2 + 1;
	}

	public static bool AddFriend(int roleID,string nickName){
		bool isOk = true;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("friend", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ roleID.ToString() });
		Role roleTemp = FileC.instance.jsonRoleArr [roleID];
		// A duplicate friend returns false and changes nothing. A new friend starts at level 1,
		// outside the team, with state and fightRound 0, in the friend column order ids, nickName,
		// level, inTeam, state, fightRound.
		if (sqReader.Read ()) {
			Debug.Log ("fuck wrong :add friend repeat!");
			isOk = false;
		} else {
			dbAccess.InsertInto ("friend", new string[] { roleID.ToString(), SqlText (nickName), 1.ToString(), WORDS.Value_none_inTeam.ToString(), 0.ToString(), 0.ToString() });
		}
		dbAccess.CloseSqlConnection();
		return isOk;
	}

	public static List<DbFriend> FriendsBySex(int sex){
		//分两种情况一种：性别符合的情况，一种性别不符合
		List<DbFriend> friends = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		// Reads friends with level above 0 and keeps only those whose static role sex equals sex;
		// the id is read first because the sex check needs it. Returns null when none match.
		SqliteDataReader sqReader = dbAccess.SelectWhere ("friend", null, new string[]{ "level" }, new string[]{ ">" }, new string[]{ "0" });
		while (sqReader.Read ()) {
			DbFriend friend = new DbFriend ();
			friend.ids = sqReader.GetInt32 (sqReader.GetOrdinal ("ids"));
			if (FileC.instance.jsonRoleArr [friend.ids].sex == sex) {
				if (friends == null) {
					friends = new List<DbFriend> ();
				}
				friend.nickName = sqReader.GetString (sqReader.GetOrdinal ("nickName"));
				friend.level = sqReader.GetInt32 (sqReader.GetOrdinal ("level"));
				friend.fightRound = sqReader.GetInt32 (sqReader.GetOrdinal ("fightRound"));
				friend.state = sqReader.GetInt32 (sqReader.GetOrdinal ("state"));
				friend.inTeam = sqReader.GetInt32 (sqReader.GetOrdinal ("inTeam"));
				friends.Add (friend);
			}

		}
		dbAccess.CloseSqlConnection ();
		return friends;
	}

	public static List<DbFriend> FriendsAll(){
		List<DbFriend> friends = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("friend", null, new string[]{ "level" }, new string[]{ ">" }, new string[]{ "0" });
		while (sqReader.Read ()) {
			DbFriend friend = new DbFriend ();			
			friend.ids = sqReader.GetInt32 (sqReader.GetOrdinal ("ids"));
			if (friends == null) {
				friends = new List<DbFriend> ();
			}
			friend.nickName = sqReader.GetString (sqReader.GetOrdinal ("nickName"));
			friend.level = sqReader.GetInt32 (sqReader.GetOrdinal ("level"));
			friend.fightRound = sqReader.GetInt32 (sqReader.GetOrdinal ("fightRound"));
			friend.state = sqReader.GetInt32 (sqReader.GetOrdinal ("state"));
			friend.inTeam = sqReader.GetInt32 (sqReader.GetOrdinal ("inTeam"));
			friends.Add (friend);
		}
		dbAccess.CloseSqlConnection ();
		return friends;
	}

	public static DbFriend FriendByID(int roleID){
		DbFriend friend = null;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("friend", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ roleID.ToString() });
		if (sqReader.Read ()) {
			friend = new DbFriend ();
			friend.ids = roleID;
			friend.nickName = sqReader.GetString (sqReader.GetOrdinal ("nickName"));
			friend.level = sqReader.GetInt32 (sqReader.GetOrdinal ("level"));
			friend.fightRound = sqReader.GetInt32 (sqReader.GetOrdinal ("fightRound"));
			friend.state = sqReader.GetInt32 (sqReader.GetOrdinal ("state"));
			friend.inTeam = sqReader.GetInt32 (sqReader.GetOrdinal ("inTeam"));
		}
		dbAccess.CloseSqlConnection ();
		return friend;
	}
		

	public static bool AddSkill(int skillID){
		bool isOk = true;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("skill", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ skillID.ToString() });
		Skill skillTemp = FileC.instance.jsonSkillArr [skillID];
		// A skill already learned returns false. A new one starts at level 1 and not in use,
		// matching UpSkillLevel's first insert.
		if (sqReader.Read ()) {
			Debug.Log ("fuck wrong :add friend repeat!");
			isOk = false;
		} else {
			int type = (int)skillTemp.type;
			int type2 = (int)skillTemp.type2;
			dbAccess.InsertInto ("skill", new string[]{ skillID.ToString(), 1.ToString(), type.ToString(),type2.ToString(), skillTemp.star.ToString(), "0"});
		}
		dbAccess.CloseSqlConnection();
		return isOk;
	}
		
	public static int PlayerSkillLevel(int skillID){
		int resultLevel = 0;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		SqliteDataReader sqReader = dbAccess.SelectWhere ("skill", null, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ skillID.ToString() });
		// Returns 0 for a skill never learned; otherwise it returns the stored level.
		while (sqReader.Read ()) {
			resultLevel = sqReader.GetInt32 (sqReader.GetOrdinal ("level"));
		}
		dbAccess.CloseSqlConnection ();
		return resultLevel;
	}

	public static int FriendSkillLevel(int friendID,int skillID){
		int level = 0;
		// The friend's level sets the skill level, reduced by the skill's position in the role's
		// full-width-comma skill list: level / Friend_upSkill_Levels − index + 1, capped at
		// Top_skill_level. A skill missing from the list is treated like the first entry (index
		// 0), and later entries can give 0 or less.
		int friendLevel = FriendLevel (friendID);
		Role friend = FileC.instance.jsonRoleArr [friendID];
		int[] skillIds = StringToIntArray (friend.skillList);
		int index = 0;
		for (int i = 0; i < skillIds.Length; i++) {
			if (skillID == skillIds [i]) {
				index = i;
				break;
			}
		}
		level = friendLevel / WORDS.Friend_upSkill_Levels - index + 1;
		if (level > WORDS.Top_skill_level) {
			level = WORDS.Top_skill_level;
		}
		return level;
	}

	public static int EnemySkillLevel(int enemyID, int skillID){
		int level = 0;
		int maxLevel = WORDS.Top_skill_level;
		int everyLevel = 20;
		Role enemy = FileC.instance.jsonRoleArr [enemyID];
		// Depends only on the enemy's static level: every 20 levels add one over a base of 2.
		// Level 45 gives 45 / 20 + 2 = 4, capped at Top_skill_level.
		level = enemy.level / everyLevel + 2;
		if (level > maxLevel) {
			level = maxLevel;
		}
		return level;
	}

	public static int FriendLevel(int roleID){
		int levelNum = 0;
		DbAccess dbAccess = new DbAccess (PreDbPathName());
		// Selects only the level column; a role that is not a friend returns 0.
		SqliteDataReader sqReader = dbAccess.SelectWhere ("friend", new string[] {"level"}, new string[]{ "ids" }, new string[]{ "=" }, new string[]{ roleID.ToString() });
		while (sqReader.Read ()) {
			levelNum = sqReader.GetInt32 (sqReader.GetOrdinal ("level"));
			Debug.Log ("friendsLevel:" + levelNum);
		}
		dbAccess.CloseSqlConnection ();
		return levelNum;
	}

}
