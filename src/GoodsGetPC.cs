/*
 * Popup announcing a received item and its count. Negative IDs stand for currency: -2 is 元宝, any
 * other negative is 铜钱, shown on the star-3 background. Sure destroys the popup, and a sound plays
 * on open.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoodsGetPC : MonoBehaviour 
{
    public Image goodsBgImg;
    public Image goodsImg;
    public Text titleText;
    public Text desText;

    public Button sureBtn;

    public void InitView(int goodsID, int goodsNum)
    {
        sureBtn.onClick.AddListener(delegate
        {
            Destroy(this.gameObject);
        });

        // Only IDs >= 0 are looked up in jsonGoodsArr; negative IDs skip the lookup.
        if (goodsID >= 0) 
        {
            Goods goodsRes      = FileC.instance.jsonGoodsArr[goodsID];
            goodsBgImg.sprite   = UtilityFunc.GoodsBg(goodsRes.star);
            goodsImg.sprite     = UtilityFunc.GoodsSprite(goodsID);
            titleText.text      = goodsRes.name + " x" + goodsNum;
            desText.text        = goodsRes.des;
        } 
        else 
        {
            goodsBgImg.sprite   = UtilityFunc.GoodsBg(3);
            // The negative ID is still passed to GoodsSprite for the currency picture.
            goodsImg.sprite     = UtilityFunc.GoodsSprite(goodsID);
            titleText.text      = ((goodsID == -2) ? "元宝" : "铜钱") + " x" + goodsNum;
            desText.text        = "得到一些" + ((goodsID == -2) ? "元宝" : "铜钱") + ".";
        }

        UtilityFunc.PlayGameSound("Sounds/good");
    }
}
