/*
 * Builds the character screen once its scene starts. The four menu buttons are wired to scene
 * loads and each equipment and skill slot gets a click handler. The screen then draws stats, worn
 * equipment, skills in use and learned skills from PlayerPrefs, FileC's tables and UtilityFunc. It
 * keeps no copy of that state: ShowData, ShowEquips and ShowUsingSkills re-read their sources each
 * time they are called. Clicking a slot opens the EquipDoing or SkillDoing prefab over the top
 * view with that slot's current item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The character screen: the player's data, the six equipment slots, the skills in use and the
/// learned skills.
/// </summary>
public class WuSC : MonoBehaviour
{
	public Button mapBtn;
	public Button homeBtn;
	public Button JHBtn;
	public Button friendBtn;

	public Text nameText;
	public Text levelText;
	public Text careerText;
	public Text dataText;

	// In EquipType order.
	public Button weaponBtn;
	public Button clothesBtn;
	public Button necklaceBtn;
	public Button ringBtn;
	public Button hatBtn;
	public Button accBtn;

	// The fight's skill panel takes four skills.
	public Button skill1Btn;
	public Button skill2Btn;
	public Button skill3Btn;
	public Button skill4Btn;
	public Text skill1Text;
	public Text skill2Text;
	public Text skill3Text;
	public Text skill4Text;

	public Transform skillContent;

	Button[] equipBtns;
	/// <summary>
	/// Index i serves equipBtns, this key array and (EquipType)i alike, so all three must stay in
	/// one order; i = 3 means ringBtn, player_ring and EquipType value 3.
	/// </summary>
	string[] equipKeys = { WORDS.player_weapon, WORDS.player_clothes, WORDS.player_necklace, WORDS.player_ring, WORDS.player_hat, WORDS.player_acc };
	Button[] skillBtns;
	Text[] skillTexts;

	void Start()
	{
		InitView();
	}
	void InitView()
	{
		MenuBtnWork();
		// These arrays read the button fields, which an instance field initializer may not do, so
		// they are built here before the loops use them.
		equipBtns = new Button[] { weaponBtn, clothesBtn, necklaceBtn, ringBtn, hatBtn, accBtn };
		skillBtns = new Button[] { skill1Btn, skill2Btn, skill3Btn, skill4Btn };
		skillTexts = new Text[] { skill1Text, skill2Text, skill3Text, skill4Text };
		// The listeners read the slot at click time, so the Show methods only redraw.
		for (int i = 0; i < equipBtns.Length; i++)
		{
			// The copy gives each listener its own slot; capturing the single loop variable i
			// would leave every button seeing 6 by the time it is clicked.
			EquipType slot = (EquipType)i;
			equipBtns[i].onClick.AddListener(() =>
			{
				ShowEquipDoing(slot);
			});
		}
		for (int i = 0; i < skillBtns.Length; i++)
		{
			int slot = i;
			skillBtns[i].onClick.AddListener(() =>
			{
				ShowSkillDoing(slot);
			});
		}
		ShowData();
		ShowEquips();
		ShowUsingSkills();
		ShowSkills();
	}
	void MenuBtnWork()
	{
		JHBtn.onClick.AddListener(() =>
		{
			SceneManager.LoadScene(WORDS.Scene_Jianghu);
		});
		homeBtn.onClick.AddListener(() =>
		{
			SceneManager.LoadScene(WORDS.Scene_Home);
		});
		friendBtn.onClick.AddListener(() =>
		{
			SceneManager.LoadScene(WORDS.Scene_Friends);
		});
		mapBtn.onClick.AddListener(() =>
		{
			SceneManager.LoadScene(WORDS.Scene_Map);
		});
	}
	public void ShowData()
	{
		int level = PlayerPrefs.GetInt(WORDS.player_level);
		nameText.text = PlayerPrefs.GetString(WORDS.player_name);
		levelText.text = "等级：" + level + " 经验：" + PlayerPrefs.GetInt(WORDS.player_exp) + "/" + UtilityFunc.UpLevelNeedExp(level);
		// GetInt gives 0 for an unset pref, so a save with no career set shows the first career's
		// name.
		careerText.text = FileC.instance.jsonCareerArr[PlayerPrefs.GetInt(WORDS.player_career)].name + " " + UtilityFunc.CareerLevelName();
		dataText.text = "内力: " + PlayerPrefs.GetInt(WORDS.player_hp) + " 气血: " + PlayerPrefs.GetInt(WORDS.player_mp)
			+ "\n伤害: " + PlayerPrefs.GetInt(WORDS.player_attack) + " 防御: " + PlayerPrefs.GetInt(WORDS.player_defend)
			+ " 闪避: " + PlayerPrefs.GetInt(WORDS.player_avoid)
			+ "\n命中: " + PlayerPrefs.GetInt(WORDS.player_hitOk) + " 御毒: " + PlayerPrefs.GetInt(WORDS.player_drugOut)
			+ " 用毒: " + PlayerPrefs.GetInt(WORDS.player_useDrug)
			+ "\n幸运: " + PlayerPrefs.GetInt(WORDS.player_luck) + " 吸血: " + PlayerPrefs.GetInt(WORDS.player_blood)
			+ " 反伤: " + PlayerPrefs.GetInt(WORDS.player_rebound);
	}
	/// <summary>
	/// 0 in a slot's pref means nothing worn, shown blank.
	/// </summary>
	public void ShowEquips()
	{
		for (int i = 0; i < equipBtns.Length; i++)
		{
			// An unset slot key also reads 0, so a new save draws all six slots blank.
			int worn = PlayerPrefs.GetInt(equipKeys[i]);
			equipBtns[i].image.sprite = worn == 0 ? Resources.Load<Sprite>(WORDS.RS_Images_Utility_blank) : UtilityFunc.GoodsSprite(worn);
		}
	}
	public void ShowUsingSkills()
	{
		int[] inUse = UtilityFunc.SkillInUse();
		for (int i = 0; i < skillBtns.Length; i++)
		{
			// SkillInUse may give null or fewer than four ids; with {5, 9} slots 0 and 1 show
			// skills 5 and 9, and slots 2 and 3 turn blank with empty text.
			if (inUse != null && i < inUse.Length)
			{
				skillBtns[i].image.sprite = UtilityFunc.SkillSprite(inUse[i]);
				skillTexts[i].text = FileC.instance.jsonSkillArr[inUse[i]].name;
			}
			else
			{
				skillBtns[i].image.sprite = Resources.Load<Sprite>(WORDS.RS_Images_Utility_blank);
				skillTexts[i].text = string.Empty;
			}
		}
	}
	void ShowSkills()
	{
		int[] learned = UtilityFunc.SkillList();
		if (learned == null)
		{
			return;
		}
		for (int i = 0; i < learned.Length; i++)
		{
			// Each call appends new SkillRect rows under skillContent without clearing old ones;
			// InitView runs ShowSkills once per scene load.
			Transform skillRect = UtilityFunc.InitPrefab(WORDS.RS_Prefabs_SkillRect, skillContent);
			SkillRectPC skillRectPC = skillRect.GetComponent<SkillRectPC>();
			skillRectPC.InitView(learned[i]);
		}
	}
	void ShowEquipDoing(EquipType slot)
	{
		Transform equipDoing = UtilityFunc.InitPrefab(WORDS.RS_Prefabs_EquipDoing, UtilityFunc.TopViewTrans());
		EquipDoingPC equipDoingPC = equipDoing.GetComponent<EquipDoingPC>();
		equipDoingPC.InitView(slot, PlayerPrefs.GetInt(equipKeys[(int)slot]));
	}
	/// <summary>
	/// An empty slot opens the list with -1, so it offers no unequip cell.
	/// </summary>
	void ShowSkillDoing(int slot)
	{
		int[] inUse = UtilityFunc.SkillInUse();
		Transform skillDoing = UtilityFunc.InitPrefab(WORDS.RS_Prefabs_SkillDoing, UtilityFunc.TopViewTrans());
		SkillDoingPC skillDoingPC = skillDoing.GetComponent<SkillDoingPC>();
		skillDoingPC.InitView(inUse != null && slot < inUse.Length ? inUse[slot] : -1);
	}
}
