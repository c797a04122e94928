/*
 * Reads each of the eleven JSON data tables from StreamingAssets once, in Awake, and keeps only
 * their content arrays in public fields. Other code reaches them through the static instance,
 * which Awake sets before loading. DontDestroyOnLoad keeps this object, its arrays and its two
 * audio sources across scene loads. Start then hands the background clip to
 * UtilityFunc.PlayBgMusic.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Kept across scenes: loads the data files from StreamingAssets and holds the two audio sources.
/// </summary>
public class FileC : MonoBehaviour
{
	public static FileC instance;

	public AudioSource gameSound;
	public AudioSource bgMusic;

	public Career[] jsonCareerArr;
	public CareerPlace[] jsonCareerPlaceArr;
	public Goods[] jsonGoodsArr;
	public GoodsBtn[] jsonGoodsBtnArr;
	public Place[] jsonPlaceArr;
	public Role[] jsonRoleArr;
	public Skill[] jsonSkillArr;
	public Txdy[] jsonTxdyArr;
	public Character[] jsonCharacterArr;
	public Story[] jsonStoryArr;
	public Honor[] jsonHonorArr;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		// A missing or unreadable file throws here and ends Awake, so the arrays loaded after it
		// stay null.
		jsonCareerArr = Load<JsonCareer>(WORDS.Json_career).content;
		jsonCareerPlaceArr = Load<JsonCareerPlace>(WORDS.Json_careerPlace).content;
		jsonGoodsArr = Load<JsonGoods>(WORDS.Json_goods).content;
		jsonGoodsBtnArr = Load<JsonGoodsBtn>(WORDS.Json_goodsBtn).content;
		jsonPlaceArr = Load<JsonPlace>(WORDS.Json_place).content;
		jsonRoleArr = Load<JsonRole>(WORDS.Json_role).content;
		jsonSkillArr = Load<JsonSkill>(WORDS.Json_skill).content;
		jsonTxdyArr = Load<JsonTxdy>(WORDS.Json_txdy).content;
		jsonCharacterArr = Load<JsonCharater>(WORDS.Json_character).content;
		jsonStoryArr = Load<JsonStory>(WORDS.Json_story).content;
		jsonHonorArr = Load<JsonHonor>(WORDS.Json_honor).content;
	}

	void Start()
	{
		// Plays only while the music setting is on.
		UtilityFunc.PlayBgMusic(WORDS.RS_Sound_bg);
	}

	T Load<T>(string fileName)
	{
		return JsonUtility.FromJson<T>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, fileName)));
	}
}
