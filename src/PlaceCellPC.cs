/*
 * Lets the player open a place's detail panel by clicking its cell, and charges an entry cost
 * first. Start wires the button to SureShowPlaceDetail. That method reads the place record for
 * placeID and, depending on needType, either asks for confirmation or calls ShowDetail directly.
 * ShowDetail checks the player's stock and deducts the cost, and only then spawns the PlaceDetail
 * prefab and passes it placeID. The cost is charged every time the panel is opened.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlaceCellPC : MonoBehaviour {

    public int placeID;
    public Button detailBtn;
    public Image flagImg;
    public Image storeImg;
    public Text storeNameText;
    public Image redImg;

    // Use this for initialization
    void Start () {
        detailBtn.onClick.AddListener(SureShowPlaceDetail);
    }

    /// <summary>
    /// needType selects the currency: -2 uses the gold point goods, -1 the money point goods, 0 is
    /// free, and a positive value is itself a goods ID. A value below -2 matches no branch, so the
    /// click does nothing. The confirmation only states the price; the stock check happens later in
    /// ShowDetail.
    /// </summary>
    void SureShowPlaceDetail()
    {
        Place place = FileC.instance.jsonPlaceArr[placeID];
        if (place.needType == -2)
        {
            UtilityFunc.SureTip(UtilityFunc.TopViewTrans(), place.need + "元宝进入？", "每次进入需要" + place.need + "元宝", ShowDetail);
        }
        else if (place.needType == -1)
        {
            UtilityFunc.SureTip(UtilityFunc.TopViewTrans(), place.need + "铜币进入", "每次进入需要" + place.need + "铜币", ShowDetail);
        }
        else if (place.needType == 0)
        {
            ShowDetail();
        }
        else if (place.needType > 0)
        {
            UtilityFunc.SureTip(UtilityFunc.TopViewTrans(), "使用" + FileC.instance.jsonGoodsArr[place.needType].name + "x" + place.need + "进入", "需要" + FileC.instance.jsonGoodsArr[place.needType].name + "x" + place.need, ShowDetail);
        }
    }

    void ShowDetail()
    {
        Place place = FileC.instance.jsonPlaceArr[placeID];
        // canEnter stays false when the player is short, so nothing is deducted and no panel
        // opens. Example: with needType -1, need 50 and GoodsAmount(-1) of 30, the shortage tip
        // shows and the method returns. With 80 held, 50 is deducted and the panel opens.
        bool canEnter = false;
        if (place.needType == -2)
        {
            if (UtilityFunc.GoodsAmount(-2) < place.need)
            {
                UtilityFunc.ShowTip("元宝不足", "需要 " + place.need, UtilityFunc.TopViewTrans());
            }
            else
            {
                canEnter = true;
                UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsGold, -place.need);
            }
        }
        else if (place.needType == -1)
        {
            if (UtilityFunc.GoodsAmount(-1) < place.need)
            {
                UtilityFunc.ShowTip("铜钱不足", "需要 " + place.need, UtilityFunc.TopViewTrans());
            }
            else
            {
                canEnter = true;
                UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, -place.need);
            }
        }
        else if (place.needType == 0)
        {
            canEnter = true;
        }
        else if (place.needType > 0)
        {
            if (UtilityFunc.GoodsAmount(place.needType) < place.need)
            {
                UtilityFunc.ShowTip(FileC.instance.jsonGoodsArr[place.needType].name + "不足", "需要 " + place.need, UtilityFunc.TopViewTrans());
            }
            else
            {
                canEnter = true;
                UtilityFunc.ChangeGoods(place.needType, -place.need);
            }
        }

        if (!canEnter) { return; }

        Transform transDetail = UtilityFunc.InitPrefab("Prefabs/PlaceDetail", UtilityFunc.TopViewTrans());
        PlaceDetailPC placeDetailPC = transDetail.GetComponent<PlaceDetailPC>();
        placeDetailPC.InitView(placeID);
    }
}
