/*
 * One inventory cell showing an item's image, star background, name and count. A click opens the
 * GoodsDetail prefab under the "View" object unless detail is off or the cell is in choose mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GoodsRectPC : MonoBehaviour, IPointerClickHandler
{
    public int ids;
    public Image bgImg;
    public Image goodsImg;
    public Text goodsNameText;
    public Text goodsNumText;

    private bool chooseRect       = false;
    private bool canShowDetail    = true;
    
    public void InitView(int goodsID, int goodsNum, bool showDetail = true, bool isChooseRect = false)
    {
        ids = goodsID;
        chooseRect = isChooseRect;
        canShowDetail = showDetail;

        Goods goodsRes  = FileC.instance.jsonGoodsArr[goodsID];
        goodsImg.sprite = Resources.Load("Images/Goods/goods" + goodsID + "m", typeof(Sprite)) as Sprite;
        bgImg.sprite    = Resources.Load("Images/Bg/goods" + goodsRes.star + "bg", typeof(Sprite)) as Sprite;
        
        goodsNameText.text = goodsRes.name;
        // The count is hidden for 1 or less.
        goodsNumText.text  = goodsNum > 1? goodsNum.ToString() : string.Empty;
    }

    // ui event
    public void OnPointerClick(PointerEventData eventData)
    {
        // Choose mode wins over canShowDetail: when chooseRect is true a click only logs.
        if (canShowDetail && !chooseRect) 
        {
            ShowGoodsDetail();
        }
        else if (chooseRect)
        {
            Debug.Log("choose rect");
        }
    }

    /// <summary>
    /// Loads the prefab on each click and parents it to the object named "View", which must exist
    /// in the scene.
    /// </summary>
    void ShowGoodsDetail()
    {
        Transform viewTrans = GameObject.Find("View").transform;
        GameObject goodsDetailPrefab = (GameObject)Resources.Load("Prefabs/GoodsDetail");
        Transform detailTrans = Instantiate(goodsDetailPrefab.transform, viewTrans);
        GoodsDetailPC goodsDetail = detailTrans.GetComponent<GoodsDetailPC>();
        goodsDetail.InitView(ids);
    }
}
