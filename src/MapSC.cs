/*
 * Sets up the map scene. It wires the record button to the static ShowRecord, shows the story
 * button only while stories remain, wires the menu buttons that load other scenes, and turns on
 * flag and store markers for places whose data says so.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MapSC : MonoBehaviour
{
	public Button JHBtn;
	public Button homeBtn;
	public Button friendBtn;
	public Button wuBtn;

	public Button storyBtn;
	public Button recordBtn;
	public Transform placeBtnParent;
	// Use this for initialization
	void Start()
	{
		InitView();
	}
	void InitView()
	{
		recordBtn.onClick.AddListener(ShowRecord);
		MenuBtnWork();
		AboutStory();
		PlaceStoreAndOccupy();
	}
	/// <summary>Also Home's book button: the latest record's page, or the cover and a tip.</summary>
	public static void ShowRecord()
	{
		// The book panel is created before the record lookup, so it opens even when there is no
		// record.
		Transform bookPanel = UtilityFunc.InitPrefab("Prefabs/Book", UtilityFunc.TopViewTrans());
		BookPC bookPC = bookPanel.GetComponent<BookPC>();
		DbRecord record = UtilityFunc.LatestRecord();
		if (record == null)
		{
			bookPC.coverImg.gameObject.SetActive(true);
			UtilityFunc.ShowTipTextNobg("尚未记录");
		}
		else
		{
			bookPC.InitView(record.ids);
		}
	}
	void AboutStory()
	{
		// Once the stored story index reaches the number of loaded stories, the button is hidden;
		// otherwise a click opens StoryDetail for that index, read again at click time.
		if (PlayerPrefs.GetInt("playerstoryindex") >= FileC.instance.jsonStoryArr.Length)
		{
			storyBtn.gameObject.SetActive(false);
		}
		else
		{
			storyBtn.onClick.AddListener(ShowStory);
		}
	}
	void ShowStory()
	{
		int storyIndex = PlayerPrefs.GetInt("playerstoryindex");
		Transform storyDetail = UtilityFunc.InitPrefab("Prefabs/StoryDetail", UtilityFunc.TopViewTrans());
		StoryDetailPC storyDetailPC = storyDetail.GetComponent<StoryDetailPC>();
		storyDetailPC.InitView(storyIndex);
	}
	void MenuBtnWork()
	{
		JHBtn.onClick.AddListener(() =>
		{
			SceneManager.LoadScene("Jianghu");
		});
		homeBtn.onClick.AddListener(() =>
		{
			SceneManager.LoadScene("Home");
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
	void PlaceStoreAndOccupy()
	{
		// Every open store shows the same family name.
		string storeName = PlayerPrefs.GetString("playerfamilyname");
		// Each direct child of placeBtnParent must carry PlaceCellPC; a place with no data is left
		// as the prefab has it.
		foreach (Transform item in placeBtnParent)
		{
			PlaceCellPC placeCell = item.GetComponent<PlaceCellPC>();
			DbPlace placeData = UtilityFunc.PlaceByID(placeCell.placeID);
			if (placeData != null)
			{
				// Markers are only switched on here, never off, so places that do not match keep
				// their prefab state.
				if (placeData.occupy == WORDS.Place_occupy_ok)
				{
					placeCell.flagImg.gameObject.SetActive(true);
				}
				if (placeData.openStore == WORDS.Place_Open_store_ok)
				{
					placeCell.storeImg.gameObject.SetActive(true);
					placeCell.storeNameText.gameObject.SetActive(true);
					placeCell.storeNameText.text = storeName;
				}
			}
		}
	}
}
