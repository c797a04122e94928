/*
 * Pick-one panel. InitView lists the offered goods ids by name in a dropdown, previews the first
 * item's picture, name and description, and updates the preview whenever the selection changes.
 * Confirming adds one of the selected goods to the inventory and then runs the caller's callback;
 * the close button destroys the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChooseRectPC : MonoBehaviour
{
    public delegate void SureBtnWork();

    public Text desText;
    public Dropdown dropdown;

    public Image goodsImg;
    public Text goodsNameText;
    public Text goodsDesText;
    public Button sureBtn;
    public Button closeBtn;

    /// <summary>
    /// Dropdown index that matches a position in myGoodsArr, because options are added in array
    /// order. It stays 0 until the user changes the selection, which matches the preview set up in
    /// InitView.
    /// </summary>
    int choosedIndex;
    int[] myGoodsArr;

    public void InitView (string desString,int[] goodsArr,SureBtnWork btnWork)
    {
        desText.text = desString;
        myGoodsArr = goodsArr;

        List<string> goodsNames = new List<string>();
        // goodsArr must be non-empty, since the preview below reads element 0.
        for (int i = 0; i < goodsArr.Length; i++)
        {
            goodsNames.Add(FileC.instance.jsonGoodsArr[goodsArr[i]].name);
        }
        // Clearing first drops any prefab options, so dropdown indices line up with goodsArr.
        dropdown.ClearOptions();
        dropdown.AddOptions(goodsNames);
        dropdown.onValueChanged.AddListener(ChooseGoods);

        goodsImg.sprite = UtilityFunc.GoodsSprite(goodsArr[0]);
        goodsNameText.text = FileC.instance.jsonGoodsArr[goodsArr[0]].name;
        goodsDesText.text = FileC.instance.jsonGoodsArr[goodsArr[0]].des;

        sureBtn.onClick.AddListener(delegate()
        {
            // The goods are added before the callback runs, so the callback sees the updated
            // inventory.
            UtilityFunc.ChangeGoods(myGoodsArr[choosedIndex], 1);
            btnWork();
        });
        closeBtn.onClick.AddListener(delegate ()
        {
            Destroy(gameObject);
        });


    }

    void ChooseGoods(int listIndex)
    {
        choosedIndex = listIndex;
        goodsImg.sprite = UtilityFunc.GoodsSprite(myGoodsArr[listIndex]);
        goodsNameText.text = FileC.instance.jsonGoodsArr[myGoodsArr[listIndex]].name;
        goodsDesText.text = FileC.instance.jsonGoodsArr[myGoodsArr[listIndex]].des;
    }
}
