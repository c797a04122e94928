/*
 * Sets up the home screen: the portrait and name come from PlayerPrefs, the panel buttons open
 * prefabs on the top view, the book button reuses MapSC.ShowRecord, and the menu buttons load
 * other scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HomeSC : MonoBehaviour
{
	public Image portraitImg;
	public Text nameText;

	public Button configBtn;
	public Button bagBtn;
	public Button bookBtn;
	public Button storeBtn;
	public Button honorBtn;
	public Button mapBtn;
	public Button JHBtn;
	public Button friendBtn;
	public Button wuBtn;
	// Use this for initialization
	void Start()
	{
		InitView();
	}
	void Test()
	{

	}
	void InitView()
	{
		MenuBtnWork();
		// The career-place check comes first, so its portrait replaces the one chosen by sex.
		if (PlayerPrefs.GetInt("playercareerplace") == WORDS.Career_place_shaolin)//特殊肖像
		{
			portraitImg.sprite = UtilityFunc.UtilitySprite("head_male2");
		}
		else
		{
			portraitImg.sprite = UtilityFunc.UtilitySprite(
				 PlayerPrefs.GetInt("playersex") == WORDS.Value_sex_male ? "head_male" : "head_female");
		}
		nameText.text = PlayerPrefs.GetString("playername");
		// Each click creates a new panel instance under TopViewTrans; nothing here checks for an
		// existing one.
		configBtn.onClick.AddListener(() =>
		{
			UtilityFunc.InitPrefab("Prefabs/Config", UtilityFunc.TopViewTrans());
		});
		bagBtn.onClick.AddListener(() =>
		{
			UtilityFunc.InitPrefab("Prefabs/BagView", UtilityFunc.TopViewTrans());
		});
		bookBtn.onClick.AddListener(() =>
		{
			MapSC.ShowRecord();
		});
		storeBtn.onClick.AddListener(() =>
		{
			UtilityFunc.InitPrefab("Prefabs/Store", UtilityFunc.TopViewTrans());
		});
		honorBtn.onClick.AddListener(() =>
		{
			UtilityFunc.InitPrefab("Prefabs/Honor", UtilityFunc.TopViewTrans());
		});
	}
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
		friendBtn.onClick.AddListener(() =>
		{
			SceneManager.LoadScene("Friends");
		});
		wuBtn.onClick.AddListener(() =>
		{ 
			SceneManager.LoadScene("Wu");
		});
	}
}
