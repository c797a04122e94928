/*
 * Grants and displays the rewards for a batch of repeated clears of one challenge chapter.
 * InitView stores the count, runs GoodsByChapter and makes the confirm button close the panel.
 * GoodsByChapter sums experience and WXD points from the chapter fighters' levels and scales them
 * by the count. It then rolls wine, flowers and up to three equipment drops whose star tiers rise
 * with the chapter, and applies each reward through UtilityFunc before filling the texts.
 * GoodsByEnemy is a second reward path that rolls drops per fighter group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SaoDangResultPC : MonoBehaviour {

	public Text titleText;
	public Text flowerNumText;
	public Text winNumText;
	public Text wxdText;
	public Text expText;
	public Text prizeText;
	public Button sureBtn;

	int saoDangTimes;

	public void InitView(int saodangTimes,int chapterID)
	{
		Debug.Log("扫荡："+saodangTimes+"次ID:"+chapterID);
		saoDangTimes = saodangTimes;
		GoodsByChapter (chapterID);
		sureBtn.onClick.AddListener (() => {Destroy(this.gameObject);});
	}

	void GoodsByChapter(int chapterID)
	{
		// tiaozhan.fighters is split into groups, each a list of role IDs, and every fighter in
		// every group counts.
		Txdy tiaozhan = FileC.instance.jsonTxdyArr[chapterID];
		string[] fighters = UtilityFunc.StringToStringArray (tiaozhan.fighters);
		int wxd = 1;
		int exp = 1;

		for (int i = 0; i < fighters.Length; i++) {
			int[] fighterIDs = UtilityFunc.StringToIntArray (fighters [i]);
			for (int ii = 0; ii < fighterIDs.Length; ii++) {
				Role person = FileC.instance.jsonRoleArr [fighterIDs [ii]];

				// The math per fighter is integer: level 7 adds 10*7/2 = 35 exp and 7/10 = 0 WXD,
				// so WXD grows only from level 10 up.
				exp += 10 * person.level / 2;
				wxd += person.level / 10;
			}
		}
		// Totals are scaled by count/10 after summing. Exp 36 over 20 runs gives 72, while over 5
		// runs it gives 18.
		wxd = wxd * saoDangTimes / 10;
		exp = exp * saoDangTimes / 10;
		// Integer Random.Range excludes the upper bound. For 20 runs, Range(1, 6) gives 1 to 5 and
		// the square root adds 4, so the result is 5 to 9.
		int flowerNum = UnityEngine.Random.Range (1, saoDangTimes / 3) + (int)Mathf.Sqrt (saoDangTimes);
		int wineNum = UnityEngine.Random.Range (1, saoDangTimes / 3) + (int)Mathf.Sqrt (saoDangTimes);
		// wineNum goes to good 46 and is shown in winNumText. flowerNum goes to good 47 and is
		// shown in flowerNumText.
		UtilityFunc.ChangeGoods (WORDS.ID_wine, wineNum);
		UtilityFunc.ChangeGoods (WORDS.ID_flower, flowerNum);
		UtilityFunc.AddPlayerExp (exp);
		UtilityFunc.ChangePointGoods (PointGoodsType.PointGoodsWXD,wxd);
			
		// Holds one running total per star 0 to 4, indexed by the goods' star value.
		List<int> countByStar = new List<int>(){0,0,0,0,0};
			
		int randomID0 = -1;
		int randomID1 = -1;
		int randomID2 = -1;
		List<int> star0List = UtilityFunc.EquipByStar(0);
		List<int> star1List = UtilityFunc.EquipByStar(1);
		List<int> star2List = UtilityFunc.EquipByStar(2);
		List<int> star3List = UtilityFunc.EquipByStar(3);
		List<int> star4List = UtilityFunc.EquipByStar(4);
		// The chapter tier picks the star lists for three drop slots. Only in chapters 0 and 1 is
		// the third slot left to chance: it gets a star-1 item when Range(0, 3) returns 1, one
		// time in three, and stays -1 otherwise.
		if (chapterID >= 0 && chapterID <= 1) {
			randomID0 = star0List[UnityEngine.Random.Range (0, star0List.Count)];
			randomID1 = star0List[UnityEngine.Random.Range (0, star0List.Count)];
			if (UnityEngine.Random.Range (0, 3) == 1) {
				randomID2 = star1List[UnityEngine.Random.Range (0, star1List.Count)];
			}

		} else if (chapterID > 1 && chapterID <= 4) {
			randomID0 = star0List[UnityEngine.Random.Range (0, star0List.Count)];
			randomID1 = star1List[UnityEngine.Random.Range (0, star1List.Count)];
			randomID2 = star1List[UnityEngine.Random.Range (0, star1List.Count)];
		} else if (chapterID > 4 && chapterID <= 8) {
			randomID0 = star1List[UnityEngine.Random.Range (0, star1List.Count)];
			randomID1 = star2List[UnityEngine.Random.Range (0, star2List.Count)];
			randomID2 = star3List[UnityEngine.Random.Range (0, star3List.Count)];
		} else if (chapterID > 8 && chapterID <= 10) {
			randomID0 = star2List[UnityEngine.Random.Range (0, star2List.Count)];
			randomID1 = star3List[UnityEngine.Random.Range (0, star3List.Count)];
			randomID2 = star3List[UnityEngine.Random.Range (0, star3List.Count)];
		} else if (chapterID >10) {
			randomID0 = star2List[UnityEngine.Random.Range (0, star2List.Count)];
			randomID1 = star3List[UnityEngine.Random.Range (0, star3List.Count)];
			randomID2 = star4List[UnityEngine.Random.Range (0, star4List.Count)];
		}
			
			string prizeWord = string.Empty;
			if (randomID0 >= 0) {
				Goods prizeGoods = FileC.instance.jsonGoodsArr [randomID0];
				// Each slot's quantity for 20 runs is 20/10 + Range(1, 4), which is 3 to 5. The
				// same goods picked in two slots is granted twice and counted under its star both
				// times.
				int prizeNum = saoDangTimes / 10 + UnityEngine.Random.Range (1, (int)Mathf.Sqrt (saoDangTimes));
				countByStar [prizeGoods.star] += prizeNum;
				UtilityFunc.ChangeGoods (randomID0,prizeNum);
			}

			if (randomID1 >= 0) {
				Goods prizeGoods = FileC.instance.jsonGoodsArr [randomID1];
				int prizeNum = saoDangTimes / 10 + UnityEngine.Random.Range (1, (int)Mathf.Sqrt (saoDangTimes));
				countByStar [prizeGoods.star] += prizeNum;
				UtilityFunc.ChangeGoods (randomID1,prizeNum);
			}
			if (randomID2 >= 0) {
				Goods prizeGoods  = FileC.instance.jsonGoodsArr [randomID2];
				int prizeNum = saoDangTimes / 10 + UnityEngine.Random.Range (1, (int)Mathf.Sqrt (saoDangTimes));
				countByStar [prizeGoods.star] += prizeNum;
				UtilityFunc.ChangeGoods (randomID2,prizeNum);
			}
			// Builds the drop line in star order, with one entry for each star that has a nonzero
			// total.
			for (int i = 0; i < countByStar.Count; i++) {
				if (countByStar [i] > 0) {
					prizeWord += StarEquipName (i) + countByStar [i] + "件；";
				}
			}



		titleText.text = saoDangTimes + "次扫荡完成！";
		flowerNumText.text = flowerNum.ToString ();
		winNumText.text = wineNum.ToString ();
		wxdText.text = wxd.ToString ();
		expText.text = exp.ToString ();
		prizeText.text = prizeWord;
	}
	/// <summary>
	/// Returns the display label for stars 0 to 4, and an empty string for any other star.
	/// </summary>
	string StarEquipName(int star)
	{
		string starName = string.Empty;
		switch (star) {
		case 0:
			starName = "白装";
			break;
		case 1:
			starName =  "绿装";
			break;
		case 2:
			starName =  "蓝装";
			break;
		case 3:
			starName =  "红装";
			break;
		case 4:
			starName =  "橙装";
			break;
		}
		return starName;
	}

	/// <summary>
	/// Rolls drops per fighter group. After summing a group's levels, each of the saoDangTimes runs
	/// has a one-in-three chance of one item from PrizeIDByEnemyData, based on that group's level
	/// sum and top level. The group totals reset before the next group.
	/// </summary>
	void GoodsByEnemy(int chapterIndex)
	{
		Txdy tiaozhan = FileC.instance.jsonTxdyArr[chapterIndex];
		// Experience starts at the chapter index and grows by 10 per fighter level. The flower and
		// wine bonuses grow by 1 for every 20 levels of each fighter.
		int exp = chapterIndex;
		int wxd = 0;
		int fidNum = 0;
		int fwdNum = 0;

		int shuxue0num = 0;
		int shuxue1num = 0;
		int shuxue2num = 0;
		int shuxue3num = 0;
		int shuxue4num = 0;

		int groupLevelSum = 0;
		int topLevel = 0;
		//获取敌方人物总数量
		string[] fighters = UtilityFunc.StringToStringArray (tiaozhan.fighters);
		for (int i = 0; i < fighters.Length; i++) {
			int[] fighterIDs = UtilityFunc.StringToIntArray (fighters [i]);
			for (int ii = 0; ii < fighterIDs.Length; ii++) {
				Role person = FileC.instance.jsonRoleArr [fighterIDs [ii]];

				exp += 10 * person.level;
				wxd += person.level;
				fidNum += person.level / 20;
				fwdNum += person.level / 20;
				groupLevelSum += person.level;
				if (person.level > topLevel) {
					topLevel = person.level;
				}
			}

			for (int to = 0; to < saoDangTimes; to++) {
				if (UnityEngine.Random.Range (0, 3) == 1) {
					int id = UtilityFunc.PrizeIDByEnemyData (groupLevelSum, topLevel);
					UtilityFunc.ChangeGoods (id, 1);
					switch (FileC.instance.jsonGoodsArr [id].star) {
					case 0:
						shuxue0num++;
						break;
					case 1:
						shuxue1num++;
						break;
					case 2:
						shuxue2num++;
						break;
					case 3:
						shuxue3num++;
						break;
					case 4:
						shuxue4num++;
						break;
					}
				}

			}
			groupLevelSum = 0;
			topLevel = 0;

		}

		// flower goes to good 47 and wine to good 46, the same goods as in GoodsByChapter.
		int flower = UnityEngine.Random.Range (0, fidNum / 2) + UnityEngine.Random.Range (1, saoDangTimes);
		int wine = UnityEngine.Random.Range (0, fwdNum / 2) + UnityEngine.Random.Range (1, saoDangTimes);
		// With a count of 8, WXD 30 becomes 30*8/4 = 60 and exp 100 becomes 100*8/3 = 266.
		int wxdNum = wxd*saoDangTimes/4;
		int expPlus = exp*saoDangTimes/3;

		UtilityFunc.ChangeGoods(WORDS.ID_flower,flower);
		UtilityFunc.ChangeGoods(WORDS.ID_wine,wine);
		UtilityFunc.ChangePointGoods (PointGoodsType.PointGoodsWXD,wxdNum);

		flowerNumText.text = flower.ToString();
		winNumText.text = wine.ToString();
		wxdText.text = wxdNum.ToString();
		expText.text = expPlus.ToString();
		titleText.text = saoDangTimes + "次扫荡完成！";
		string prizeWord = string.Empty;

		if (shuxue0num > 0)
			prizeWord += "白装：" + shuxue0num + "; ";
		if (shuxue1num> 0)
			prizeWord += "绿装：" + shuxue1num + "; ";
		if (shuxue2num> 0)
			prizeWord += "蓝装：" + shuxue2num + "; ";
		if (shuxue3num > 0)
			prizeWord += "红装：" + shuxue3num + "; ";
		if (shuxue4num > 0)
			prizeWord += "橙装：" + shuxue4num + "; ";

		prizeText.text = prizeWord;
		// Experience is applied last here, and a true result from AddPlayerExp plays the level-up
		// effect.
		bool levelUp =  UtilityFunc.AddPlayerExp (expPlus);
		if (levelUp) {
			UtilityFunc.LevelUpGif ();
		}
	}
}
