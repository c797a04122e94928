/*
 * Inventory row for one equippable item. InitView shows the item's picture, star background, name,
 * count, description and stats for a given equipment slot key, and the put-on button swaps the
 * item into that slot. Equipping stores the goods id under the slot's PlayerPrefs key, takes one
 * from the inventory, returns any previously equipped item, then refreshes fight data and the WuSC
 * views on the object named Controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipCellPC : MonoBehaviour
{
    public int ids;
    public int num; //数量
    public string equipTypeKey;

    public Button putOnBtn;
    public Image image;
    public Image starImg;
    public Text nameText;
    public Text numText;
    public Text desText;
    public Text propText;

    public void InitView (int goodsID,int goodsNum,string equipTypeKeyString)
    {
        ids = goodsID;
        num = goodsNum;
        equipTypeKey = equipTypeKeyString;
        Goods goods = FileC.instance.jsonGoodsArr[goodsID];
        image.sprite = UtilityFunc.GoodsSprite(goodsID);
        starImg.sprite = UtilityFunc.GoodsBg(goods.star);
        nameText.text = goods.name;
        numText.text = num.ToString();
        desText.text = goods.des;
        propText.text = UtilityFunc.GoodsProp(ids);
        putOnBtn.onClick.AddListener(PutOnEquip);
    }

    void PutOnEquip ()
    {
        int preEquip = PlayerPrefs.GetInt(equipTypeKey);
        PlayerPrefs.SetInt(equipTypeKey, ids);
        PlayerPrefs.Save();
        UtilityFunc.ChangeGoods(ids, -1);
        // A stored value of 0 or below means the slot was empty, so nothing is returned to the
        // inventory.
        if (preEquip > 0)
        {
            UtilityFunc.ChangeGoods(preEquip, 1);
        }
        Debug.Log("jiance ......1");
        RefreshDataAndView();
        Debug.Log("jiance ......2");
        UtilityFunc.ClearAddThing();
        Debug.Log("jiance ......3");
    }

    void RefreshDataAndView ()
    {
        WuSC wusc = GameObject.Find("Controller").GetComponent<WuSC>();
        // Fight data is recalculated before WuSC redraws the equipment and stats.
        UtilityFunc.FightDataRefresh();
        wusc.ShowEquips();
        wusc.ShowData();
    }
}
