using UnityEngine;

/// <summary>
/// Kept across scenes with FileC: the two teams and where the coming fight was started from.
/// </summary>
public class UtilityC : MonoBehaviour
{
	public static UtilityC instance;

	public int[] playerTeam;
	public int[] enemyTeam;
	public int prePlace = -1;
	public int preChapter = -1;
	public int preLevel = -1;
	public int preBtnGoods = -1;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Ten slots, the first three laid out as FriendSC.ShowTeamRole draws them: 0 hero, girl, boy;
	/// 1 girl, hero, boy; 2 boy, girl, hero. The hero is Role_Player_ID, a companion its role id
	/// from the in-team prefs, and an empty slot 0.
	/// </summary>
	public void UpdatePlayerTeam()
	{
		int hero = WORDS.Role_Player_ID;
		int girl = PlayerPrefs.GetInt(WORDS.player_girl_inTeam);
		int boy = PlayerPrefs.GetInt(WORDS.player_boy_inTeam);
		int[] front;
		switch (PlayerPrefs.GetInt(WORDS.player_teamWork))
		{
			case 1:
				front = new int[] { girl, hero, boy };
				break;
			case 2:
				front = new int[] { boy, girl, hero };
				break;
			default:
				front = new int[] { hero, girl, boy };
				break;
		}
		playerTeam = new int[10];
		front.CopyTo(playerTeam, 0);
	}
}
