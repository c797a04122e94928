using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class JianghuSC : MonoBehaviour
{
	public Transform content;
	public RectTransform contentRect;
	public Transform sv;

	public Button mapBtn;
	public Button homeBtn;
	public Button friendBtn;
	public Button wuBtn;
	const float topBarH = 135f;
	// Use this for initialization
	void Start()
	{
		InitView();
	}
	void InitView()
	{
		MenuBtnWork();
		AddChapters();
	}
	void MenuBtnWork()
	{
		mapBtn.onClick.AddListener(() =>
		{
			SceneManager.LoadScene("Map");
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
	void AddChapters()
	{
		int chapterIndex = PlayerPrefs.GetInt("playerTxdyChapter");
		float beDetH = 889f;
		float beCellCG = 10f;
		float beCellW = UtilityFunc.RealScreenW();
		// Cells keep a 768:300 ratio at full screen width, e.g. 768 gives 300 and 1080 gives
		// 421.875.
		float beCellH = beCellW * 300 / 768;
		// The stored chapter index is zero-based, so index 2 with 300-high cells needs 3 × 310 =
		// 930. Only the 13 cells drawn below count.
		float contentBeH = (Mathf.Min(chapterIndex, 12) + 1) * (beCellH + beCellCG);
		//content 矫正
		if (contentBeH > beDetH)
		{
			contentRect.sizeDelta = new Vector2(beCellW, contentBeH);
			// Shifted down by half the extra height, e.g. 889/2 - 930/2 = -20.5, and later
			// positions use the new height.
			contentRect.localPosition = new Vector2(0, beDetH / 2 - contentBeH / 2);
			beDetH = contentBeH;
		}
		// At most 13 entries, indexes 0 to 12, whatever the stored chapter index.
		for (int i = 0; i <= chapterIndex && i <= 12; i++)
		{
			Txdy chapterOne = FileC.instance.jsonTxdyArr[i];
			GameObject aChapterObj = (GameObject)Resources.Load("Prefabs/Chapter");
			Transform Chapter = Instantiate(aChapterObj.transform,
			                                new Vector3(0, 0, 0), Quaternion.identity, content);
			RectTransform Chapter_RT = Chapter.GetComponent<RectTransform>();
			// Uniform scale maps 768 units to the real screen width.
			Chapter_RT.localScale = new Vector3(beCellW / 768, beCellW / 768, 0f);
			// 67.5 equals half of topBarH.
			Chapter_RT.localPosition = new Vector2(0, beDetH / 2 - i * (beCellCG + beCellH) 
			                                       - beCellH / 2 - 67.5f);
			ChapterPC ChapterSC = Chapter.GetComponent<ChapterPC>();
			ChapterSC.InitView(chapterOne.ids);
		}
	}

}
