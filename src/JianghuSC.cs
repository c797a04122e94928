/*
 * Builds the chapter list. After wiring the menu buttons, it creates one Chapter prefab per
 * unlocked chapter from FileC.instance.jsonTxdyArr and stacks them top to bottom in a content rect
 * that grows when they do not fit.
 */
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
		// 889 is the starting content height; it is replaced only when the chapters need more.
		float contentH = 889f;
		float cellGap = 10f;
		float cellW = UtilityFunc.RealScreenW();
		// The cell height keeps a 300:768 ratio to the screen width, so a 768-wide screen gives
		// 300.
		float cellH = cellW * 300 / 768;
		// The stored chapter index is zero-based, so index 2 with 300-high cells needs 3 × 310 =
		// 930. Only the cells drawn below count: at most 13, indexes 0 to 12, whatever the stored
		// chapter index.
		int lastChapter = Mathf.Min(chapterIndex, WORDS.Top_Chapter_ids);
		float neededContentH = (lastChapter + 1) * (cellH + cellGap);
		//content 矫正
		if (neededContentH > contentH)
		{
			// The rect grows and moves down by half the growth: 930 needed against 889 gives y =
			// 444.5 − 465 = −20.5, so the top edge stays in place.
			contentRect.sizeDelta = new Vector2(cellW, neededContentH);
			contentRect.localPosition = new Vector2(0, contentH / 2 - neededContentH / 2);
			contentH = neededContentH;
		}
		for (int i = 0; i <= lastChapter; i++)
		{
			// Index i must exist in jsonTxdyArr for every chapter up to lastChapter.
			Txdy txdy = FileC.instance.jsonTxdyArr[i];
			GameObject chapterPrefab = (GameObject)Resources.Load("Prefabs/Chapter");
			Transform chapterTrans = Instantiate(chapterPrefab.transform,
			                                new Vector3(0, 0, 0), Quaternion.identity, content);
			RectTransform chapterRT = chapterTrans.GetComponent<RectTransform>();
			// The prefab is scaled by the width ratio to 768, with z scale 0.
			chapterRT.localScale = new Vector3(cellW / 768, cellW / 768, 0f);
			// Cell i sits below the top by i steps, half a cell and half the top bar: for height
			// 930, cells 300 high and i = 1, that is 465 − 310 − 150 − 67.5 = −62.5.
			chapterRT.localPosition = new Vector2(0, contentH / 2 - i * (cellGap + cellH) 
			                                       - cellH / 2 - topBarH / 2);
			ChapterPC chapterPC = chapterTrans.GetComponent<ChapterPC>();
			chapterPC.InitView(txdy.ids);
		}
	}

}
