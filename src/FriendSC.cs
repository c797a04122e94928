/*
 * Builds the friends screen. It shows wine and flower counts, a love value and a friend count,
 * names the two friend columns by the player's sex, draws the three team portraits and fills one
 * horizontal list of friend cells per sex. The team buttons write the chosen slot to the
 * PlayerPrefs key "playerteamteamWork", and ShowTeamRole reads that key back to redraw the
 * portraits. The menu buttons switch to other scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FriendSC : MonoBehaviour
{
	public Image teamOneImg;
	public Image teamTwoImg;
	public Image teamThreeImg;
	public Text winNumText;
	public Text flowerNumText;
	public Text loveNumText;
	public Text friendsNumText;

	public Button teamOneBtn;
	public Button teamTwoBtn;
	public Button teamThreeBtn;
	public Text maleCallText;
	public Text femaleCallText;
	public Transform maleContent;
	public Transform femaleContent;
	public RectTransform maleRT;
	public RectTransform femaleRT;
	public Button mapBtn;
	public Button JHBtn;
	public Button homeBtn;
	public Button wuBtn;
	const float roleRectH = 260f;
	const float screenMiniW = 472f;
	const int teamOneIndex = 0;
	const int teamTwoIndex = 1;
	const int teamThreeIndex = 2;
	// Use this for initialization
	void Start()
	{
		InitView();
	}
	void InitView()
	{
		winNumText.text = UtilityFunc.GoodsAmount(WORDS.ID_wine).ToString();
		flowerNumText.text = UtilityFunc.GoodsAmount(WORDS.ID_flower).ToString();
		loveNumText.text = "异性缘：" + PlayerPrefs.GetInt("playerlove");
		// FriendsAll is called twice here, and a null result is shown as zero friends.
		if (UtilityFunc.FriendsAll() != null)
		{
			friendsNumText.text = "好友数：" + UtilityFunc.FriendsAll().Count;
		}
		else
		{
			friendsNumText.text = "好友数：0";
		}
		// Only the male value picks the first pair of labels; any other stored value, including an
		// unset key read as 0 if that differs from male, gets the second pair.
		if (PlayerPrefs.GetInt("playersex") == WORDS.Value_sex_male)//男主
		{
			maleCallText.text = "义气兄弟";
			femaleCallText.text = "红颜知己";
		}
		else//女主
		{
			maleCallText.text = "蓝颜知己";
			femaleCallText.text = "欢乐姐妹";
		}
		// Portraits are drawn from the saved choice before the team listeners exist, so the screen
		// opens in the last layout chosen.
		ShowTeamRole();
		MenuBtnWork();
		teamOneBtn.onClick.AddListener(() =>
		{
			TeamWork(teamOneIndex);
		});
		teamTwoBtn.onClick.AddListener(() =>
		{
			TeamWork(teamTwoIndex);
		});
		teamThreeBtn.onClick.AddListener(() =>
		{
			TeamWork(teamThreeIndex);
		});
		showFriends();
	}
	void showFriends()
	{
		List<DbFriend> girlsL = UtilityFunc.FriendsBySex(WORDS.Value_sex_female);
		List<DbFriend> boysL = UtilityFunc.FriendsBySex(WORDS.Value_sex_male);
		if (girlsL != null)
		{
			Debug.Log("girlssss");
			// The list is one cell width per friend, but never narrower than the minimum: 3
			// friends give 3 × 260 = 780, and 1 friend gives 472 because 260 < 472.
			float girlsRtChangeW = girlsL.Count * roleRectH > screenMiniW ? (girlsL.Count * roleRectH) : screenMiniW;
			// The x offset is half the list width minus half the screen width: 780 wide on a 768
			// screen gives 390 − 384 = 6.
			femaleRT.anchoredPosition = new Vector2(girlsRtChangeW / 2 - UtilityFunc.RealScreenW() / 2, 0);
			// Only the width changes; the height is kept from the current rect.
			femaleRT.sizeDelta = new Vector2(girlsRtChangeW, femaleRT.rect.height);
			for (int i = 0; i < girlsL.Count; i++)
			{
				// One FriendRoleCell prefab is created per friend under the column's content, and
				// each is given that friend's ids.
				Transform cellTrans = UtilityFunc.InitPrefab("Prefabs/FriendRoleCell", femaleContent);
				FriendRoleCellPC cellPC = cellTrans.GetComponent<FriendRoleCellPC>();
				cellPC.InitView(girlsL[i].ids);
			}
		}
		if (boysL != null)
		{
			Debug.Log("boysss");
			float boysRtChangeW = boysL.Count * roleRectH > screenMiniW ? (boysL.Count * roleRectH) : screenMiniW;
			Debug.Log("boocdd:" + boysRtChangeW);
			Debug.Log("screenw:" + UtilityFunc.RealScreenW());
			maleRT.anchoredPosition = new Vector2(boysRtChangeW / 2 - UtilityFunc.RealScreenW() / 2, 0);
			maleRT.sizeDelta = new Vector2(boysRtChangeW, maleRT.rect.height);
			for (int i = 0; i < boysL.Count; i++)
			{
				Transform cellTrans = UtilityFunc.InitPrefab("Prefabs/FriendRoleCell", maleContent);
				FriendRoleCellPC cellPC = cellTrans.GetComponent<FriendRoleCellPC>();
				cellPC.InitView(boysL[i].ids);
			}
		}
	}
	void TeamWork(int teamworkIndex)
	{
		PlayerPrefs.SetInt("playerteamteamWork", teamworkIndex);
		// The choice is saved to disk right away and then redrawn from PlayerPrefs, so the
		// portraits always show what is stored.
		PlayerPrefs.Save();
		ShowTeamRole();
	}
	public void ShowTeamRole()
	{
		// An unset key reads 0, which puts the hero in the first slot; any value other than 0, 1
		// or 2 leaves all three images unchanged.
		int teamWorkIndex = PlayerPrefs.GetInt("playerteamteamWork");
		Sprite heroSp = UtilityFunc.RoleSprite(WORDS.Role_Player_ID);
		// A stored member id of 0 selects the blank image; any other id builds the path from it,
		// so id 5 gives "Images/Roles/role5m".
		string girlvPath = PlayerPrefs.GetInt("playergirlinteam") == 0 ? "Images/Utility/blank" : "Images/Roles/role" + PlayerPrefs.GetInt("playergirlinteam") + "m";
		string boyvPath = PlayerPrefs.GetInt("playerboyinteam") == 0 ? "Images/Utility/blank" : "Images/Roles/role" + PlayerPrefs.GetInt("playerboyinteam") + "m";
		if (teamWorkIndex == teamOneIndex)
		{
			teamOneImg.sprite = heroSp;
			teamTwoImg.sprite = Resources.Load<Sprite>(girlvPath);
			teamThreeImg.sprite = Resources.Load<Sprite>(boyvPath);
		}
		else if (teamWorkIndex == teamTwoIndex)
		{
			teamOneImg.sprite = Resources.Load<Sprite>(girlvPath);
			teamTwoImg.sprite = heroSp;
			teamThreeImg.sprite = Resources.Load<Sprite>(boyvPath);
		}
		else if (teamWorkIndex == teamThreeIndex)
		{
			// When the hero takes slot three, the boy moves to slot one and the girl stays in slot
			// two.
			teamOneImg.sprite = Resources.Load<Sprite>(boyvPath);
			teamTwoImg.sprite = Resources.Load<Sprite>(girlvPath);
			teamThreeImg.sprite = heroSp;
		}
	}

	/// <summary>
	/// Each listener loads its scene by name; InitView adds them once, when the screen starts.
	/// </summary>
	void MenuBtnWork()
	{
		JHBtn.onClick.AddListener(() =>
		{
			SceneManager.LoadScene("Jianghu");
		});
		mapBtn.onClick.AddListener(() =>
		{
			SceneManager.LoadScene("Map");
		});
		wuBtn.onClick.AddListener(() =>
		{
			SceneManager.LoadScene("Wu");
		});
		homeBtn.onClick.AddListener(() =>
		{
			SceneManager.LoadScene("Home");
		});
	}
}
