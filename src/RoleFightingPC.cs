/*
 * Holds one combatant's fight stats and drives its on-screen card. InitView fills the base
 * "origin" stats from the player's PlayerPrefs or from the role table, where allies are scaled by
 * friend level, and then sets Hp and Mp to full. Writes to the state properties add
 * RoleFightStatePC icons under this object, but only when none of that type is found, and the
 * round states remove theirs at zero. Hp and Mp writes clamp the value and rescale the bars. Hp
 * reaching zero deactivates the role, after which AddState adds nothing.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class RoleFightingPC : MonoBehaviour {

	public Image roleImg;
	public Text roleName;
	public Transform HPLine;
	public Transform MPLine;

	/// <summary>
	/// 人物状态：sleeping不能动；战术上控制不能动,一般是乱象,druging回合内减血，之后自动清零；
	/// </summary>
	/// <value>The sleeping.</value>
	public int Sleeping {
		get{ return sleeping;}
		// The icon check runs before the field changes and looks only at the new value: 0 removes
		// the sleep icon, and any other value adds one if none is showing; Druging and Shield work
		// the same way.
		set
			{CheckStateWithRound(value,AddStateType.AddStateTypeSleep);
				sleeping = value;
			}
	}
	///回合战斗狀態
	public int Druging {
		get{ return druging;}
		set
		{CheckStateWithRound(value,AddStateType.AddStateTypeDrug);
			druging = value;
		}
	}
	public int Shield {
		get{ return shield;}
		set
			{CheckStateWithRound(value,AddStateType.AddStateTypeShield);
			shield = value;
			}
	}
	///战斗状态；
	public int Attack {
		get{ return attack;}
		// The new value is compared with originAttack, not with the previous value. With
		// originAttack 60, setting 70 adds the raise icon and 50 adds the lower icon. Setting 60
		// adds none, and neither does any value while originAttack is 0.
		set {
			//不能简单判断！可能加了buff以后受攻击
			if (originAttack !=0 && value > originAttack) {
				CheckStateNoRound(AddStateType.AddStateTypeAddAttack);
			}
			else if (originAttack !=0 &&value<originAttack) {
				CheckStateNoRound(AddStateType.AddStateTypeReduceAttack);
			}
			attack = value;
		}
	}
	public int Defend {
		get{ return defend;}
		set {
			//不能简单判断！可能加了buff以后受攻击
			if (originDefend !=0 && value > originDefend) {
				CheckStateNoRound(AddStateType.AddStateTypeAddDefend);
			}
			else if(originDefend !=0 && value<originDefend){
				CheckStateNoRound(AddStateType.AddStateTypeReduceDefend);
			}
			defend = value;
		}
	}
	public int Hp {
		get {
			return hp;
		}
		// The value is clamped to 0..originHP before HpChange sees it. With originHP 100, a write
		// of -5 stores 0 and kills the role, and a write of 130 stores 100.
		set {
			//修改值﹑校正值﹑改变医护条
			if (value < 0) {
				hp=0;
			}
			else if(value>originHP)
			{
				hp = originHP;
			}
			else
			{
				hp = value;
			}
			HpChange(hp);
		}
	}
	public int Mp {
		get {
			return mp;
		}
		set {
			//修改值﹑校正值﹑改变医护条
			if (value < 0) {
				mp=0;
			}
			else if(value>originMp)
			{
				mp = originMp;
			}
			else
			{
				mp = value;
			}
			MpChange(mp);
		}
	}
	public int drugHP;
	public int reduceAttackedHP;
	//战术：影响头像显示，谁轮到了谁显亮；
	public int ids;
	public int standPosition;
	//人物性别男0，女1
	public int sex;
	//玩家加入、基地NPC、敌人npc
	public RoleType type;
	//阵营
	public int group;
	//本person遍有的几个kongfu；
	public int[] skillList;
	//躲闪
	public int avoid;
	//命中
	public int hitOk;
	//药效（上药恢复系数）
	public int drugOut;
	//会不会使用药物
	public int useDrug;
	//运气
	public int luck;
	//中毒系数
	public int blood;
	//反弹
	public int rebound;
	//原始数据，人物加上buffer的实际属性；
	public int originHP;
	public int originMp;
	public int originAttack;
	public int originDefend;
	/// <summary>
	/// These are the backing fields for the properties above. Writing them directly skips the icon
	/// checks and the bar updates.
	/// </summary>
	int sleeping;
	int druging;
	int shield;
	int attack;
	int defend;
	int hp;
	int mp;



	public void InitView(int roleID, bool isEnemy,int standPoint)
	{
		roleImg.sprite = UtilityFunc.RoleSprite (roleID);
		ids = roleID;
		// The player's name comes from PlayerPrefs. Any other role uses the table name, which an
		// ally's nickname may replace below.
		roleName.text = roleID == WORDS.Role_Player_ID ? PlayerPrefs.GetString("playername")  : FileC.instance.jsonRoleArr [roleID].name;
		standPosition = standPoint;

		if (roleID == WORDS.Role_Player_ID) {
			type = RoleType.RoleTyePlayer;
			sex = PlayerPrefs.GetInt ("playersex");
			group = PlayerPrefs.GetInt ("playergroup");
			skillList = UtilityFunc.SkillInUse ();
			originHP = PlayerPrefs.GetInt("playerhp");
			originMp = PlayerPrefs.GetInt("playermp");
			// The saved base attack is raised by a whole-number percent using integer division:
			// base 33 with 10 percent gives 33*110/100 = 36.
			originAttack=PlayerPrefs.GetInt("playerattack")*(100+PlayerPrefs.GetInt("playerbuffattackpercent"))/100;
			originDefend=PlayerPrefs.GetInt("playerdefend")*(100+PlayerPrefs.GetInt("playerbuffdefendpercent"))/100;
			avoid = PlayerPrefs.GetInt("playeravoid");
			hitOk =PlayerPrefs.GetInt("playerhitOk");
			drugOut = PlayerPrefs.GetInt("playerdrugOut");
			useDrug = PlayerPrefs.GetInt("playeruseDrug");
			luck = PlayerPrefs.GetInt("playerluck");
			blood= PlayerPrefs.GetInt("playerblood");
			rebound = PlayerPrefs.GetInt("playerrebound");

		} else {
			// Enemies take the table stats as they are. Allies get each stat from
			// FriendLevelAddProp using their friend level and potential, and enemies are given
			// friend level 0.
			Role roleData = FileC.instance.jsonRoleArr[roleID];
			type =  (isEnemy)? RoleType.RoleTyeEnemy:RoleType.RoleTyeFriend;
			if (!isEnemy) {
				DbFriend dbFriend = UtilityFunc.FriendByID (roleID);
				// A stored nickname equal to the text "null" keeps the table name.
				if (dbFriend.nickName != "null") {
					roleName.text = dbFriend.nickName;
				}
			}

			sex = roleData.sex;
			group = roleData.group;
			skillList = UtilityFunc.StringToIntArray (roleData.skillList);
			int friendLevel =  (isEnemy)?0:UtilityFunc.FriendLevel(roleID);
			originHP = (isEnemy)?roleData.hp:UtilityFunc.FriendLevelAddProp(friendLevel,roleData.potential,PropType.PropTypeHp);
			originMp = (isEnemy)?roleData.mp:UtilityFunc.FriendLevelAddProp(friendLevel,roleData.potential,PropType.PropTypeMp);
			originAttack=(isEnemy)?roleData.attack:UtilityFunc.FriendLevelAddProp(friendLevel,roleData.potential,PropType.PropTypeAttack);
			originDefend=(isEnemy)?roleData.defend:UtilityFunc.FriendLevelAddProp(friendLevel,roleData.potential,PropType.PropTypeDefend);
			avoid = (isEnemy)?roleData.avoid:UtilityFunc.FriendLevelAddProp(friendLevel,roleData.potential,PropType.PropTypeAvoid);
			hitOk =(isEnemy)?roleData.hitOk:UtilityFunc.FriendLevelAddProp(friendLevel,roleData.potential,PropType.PropTypeHitOk);
			drugOut = (isEnemy)?roleData.drugOut:UtilityFunc.FriendLevelAddProp(friendLevel,roleData.potential,PropType.PropTypeDrugOut);
			useDrug = (isEnemy)?roleData.useDrug:UtilityFunc.FriendLevelAddProp(friendLevel,roleData.potential,PropType.PropTypeUseDrug);
			luck = (isEnemy)?roleData.luck:UtilityFunc.FriendLevelAddProp(friendLevel,roleData.potential,PropType.PropTypeLuck);
			blood = (isEnemy)?roleData.blood:UtilityFunc.FriendLevelAddProp(friendLevel,roleData.potential,PropType.PropTypeBlood);
			rebound = (isEnemy)?roleData.rebound:UtilityFunc.FriendLevelAddProp(friendLevel,roleData.potential,PropType.PropTypeRebound);
		}
		// Hp and Mp go through their setters so the bars start full; an originHP of 0 sends the
		// role straight to DeadWork.
		Hp = originHP;
		Mp = originMp;
		// These are set through the fields, not the setters, so no buff icon check runs during
		// setup.
		attack = originAttack;
		defend = originDefend;
	}

	/// <summary>
	/// Adds an icon of checkType unless a found child icon already has that type. This method
	/// itself never removes an icon.
	/// </summary>
	void CheckStateNoRound(AddStateType checkType)
	{
		bool hasStateIcon = false;
		RoleFightStatePC[] stateGifs = transform.GetComponentsInChildren<RoleFightStatePC> ();
		foreach (RoleFightStatePC stateGif in stateGifs) {
			if (stateGif.stateType == checkType) {
				hasStateIcon = true;
			}
		}
		if (!hasStateIcon) {
			AddState (checkType);
		}
	}
	/// <summary>
	/// A value of zero destroys every found icon of checkType under this role. A nonzero value adds
	/// one only if none of that type is found.
	/// </summary>
	void CheckStateWithRound(int newValue,AddStateType checkType)
	{
		if (newValue == 0) {
			RoleFightStatePC[] stateGifs = transform.GetComponentsInChildren<RoleFightStatePC> ();
			foreach (RoleFightStatePC stateGif in stateGifs) {
				if (stateGif.stateType == checkType) {
					// Destroy takes effect at the end of the frame, so the icon is hidden now and a
					// nonzero set in the same frame adds a new one.
					stateGif.gameObject.SetActive (false);
					Destroy (stateGif.gameObject);
				}
			}
		} else {
			bool hasStateIcon = false;
			RoleFightStatePC[] stateGifs = transform.GetComponentsInChildren<RoleFightStatePC> ();
			foreach (RoleFightStatePC stateGif in stateGifs) {
				if (stateGif.stateType == checkType) {
					hasStateIcon = true;
				}
			}
			if (!hasStateIcon) {
				AddState (checkType);
			}
		}
	}
	/// <summary>
	/// Returns early for an inactive role, such as one after DeadWork. Otherwise it instantiates
	/// the state prefab as a child and tells it which state to show.
	/// </summary>
	void AddState(AddStateType addStateType)
	{
		if (!gameObject.activeSelf) {
			return;
		}
		Transform stateTrans = UtilityFunc.InitPrefab("Prefabs/RoleFightState",this.gameObject.transform);
		RoleFightStatePC rolefightState = stateTrans.GetComponent<RoleFightStatePC> ();
		//传入攻击者造成的状态
		rolefightState.InitView(addStateType);
	}


	public void ShowChooseOutline()
	{
	}

	void HpChange(int newHp)
	{
		if (newHp == 0) {
			DeadWork ();
		} else {
			// The bar width is the share of full health: 25 of 100 HP scales it to 0.25.
			HPLine.localScale = new Vector3 (newHp*1.0f / originHP, 1, 1);
		}
	}
	void MpChange(int newMp)
	{
		// At zero or below the bar is hidden instead of scaled, and shown again above zero.
		if (newMp <= 0) {
			MPLine.gameObject.SetActive(false);
		} else {
			MPLine.gameObject.SetActive(true);
			MPLine.localScale = new Vector3 (newMp*1.0f / originMp, 1, 1);
		}
	}
	void DeadWork()
	{
		Debug.Log (ids+"is dead");
		gameObject.SetActive (false);
	}
}
