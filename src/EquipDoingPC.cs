/*
 * Builds a panel for one equipment slot: the item currently worn there, with an unequip button,
 * and a list of goods of that slot's type. The slot's PlayerPrefs key comes from the equipment
 * type and is passed to every list cell and to the unequip handler. Unequipping returns the item
 * to goods, clears the key, refreshes fight data and the controller's views, then destroys the
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using Mono.Data.Sqlite;

public class EquipDoingPC : MonoBehaviour {
	#region Constants

	/// <summary>
	/// Height of one list cell, used to size the content area.
	/// </summary>
	private const float equipCellH = 150f;
	/// <summary>
	/// Content height before it is grown to fit the cells.
	/// </summary>
	private const float oldContentH = 550f;

	#endregion

	#region Components

	public Button closeBtn;
	public Transform content;
	public RectTransform contentRT;
	public Transform oldEquip;
	public Image oldEquipImage;
	public Text oldEquipName;
	public Text oldEquipDes;
	public Text oldEquipProp;
	public Image starImg;
	public Button downBtn;

	#endregion
	public void InitView (EquipType equipType,int equipID) {
		string equipTypeKey = EquipTypeKey (equipType);
		// An ID of 0 means the slot is empty, so the worn-item section is hidden.
		if (equipID == 0) {
			oldEquip.gameObject.SetActive (false);
		} else {
			OldEquipSetting (equipID, equipTypeKey);
		}
		closeBtn.onClick.AddListener (delegate {
			Destroy (this.gameObject);
		});

		List<DbGoods> goods =  UtilityFunc.GoodsByType (GoodsType.GoodsTypeEquip,(int)equipType);

		if (goods == null) {
			return;
		}

		float height = goods.Count * equipCellH;
		// Example: 5 goods give 750 > 550, so the content becomes 750 tall and its y is set to
		// (550 - 750) / 2 = -100.
		if (height > oldContentH) {
			contentRT.anchoredPosition = new Vector2 (0f,(oldContentH - height) / 2);
			contentRT.sizeDelta = new Vector2 (contentRT.rect.width,height);
		}

		foreach (DbGoods goodsData in goods) {
			AddCells (goodsData.ids,goodsData.num,equipTypeKey);
		}

	}

	void AddCells (int equipID, int goodsNum,string equipTypeKeyString) {
		Transform item = UtilityFunc.InitPrefab ("Prefabs/EquipCell",content);
		EquipCellPC equipCell = item.GetComponent<EquipCellPC> ();
		equipCell.InitView (equipID, goodsNum,equipTypeKeyString);
	}

	void OldEquipSetting (int goodsID,string equipTypeKeyString) {
		Goods goods = FileC.instance.jsonGoodsArr [goodsID];
		oldEquipImage.sprite = UtilityFunc.GoodsSprite (goodsID);
		oldEquipName.text = goods.name;
		oldEquipDes.text = goods.des;
		oldEquipProp.text = UtilityFunc.GoodsProp (goodsID); 
		starImg.sprite = UtilityFunc.GoodsBg (goods.star);

		downBtn.onClick.AddListener (delegate {
			Debug.Log ("pudown:" + equipTypeKeyString);
			PutDown (equipTypeKeyString);
		});
	}

	string EquipTypeKey (EquipType equipType) {
		string equipTypeKey = string.Empty;
		switch (equipType) {
		case EquipType.EquipTypeAcc:
			equipTypeKey = "playeracc";
			break;
		case EquipType.EquipTypeHat:
			equipTypeKey = "playerhat";
			break;
		case EquipType.EquipTypeRing:
			equipTypeKey = "playerring";
			break;
		case EquipType.EquipTypeWeapon:
			equipTypeKey = "playerweapon";
			break;
		case EquipType.EquipTypeClothes:
			equipTypeKey = "playerclothes";
			break;
		case EquipType.EquipTypeNecklace:
			equipTypeKey = "playernacklace";
			break;
		}
		return equipTypeKey;
	}

	void PutDown(string equipTypeKey) {
		// A stored 0 means no item is worn, so only a positive ID is handed back with a count of
		// 1.
		int equipID = PlayerPrefs.GetInt (equipTypeKey);
		Debug.Log ("old:" + equipID);
		if (equipID > 0) {
			UtilityFunc.ChangeGoods (equipID, 1);
		}
		// Clearing to 0 makes the next InitView treat this slot as empty.
		PlayerPrefs.SetInt (equipTypeKey, 0);
		PlayerPrefs.Save ();
		RefreshDataAndView ();
		Destroy (this.gameObject);
	}

	void RefreshDataAndView() {
		// Fight data is refreshed before ShowEquips and ShowData so they show the updated values.
		WuSC controller = GameObject.Find ("Controller").GetComponent<WuSC> ();
		//刷新战斗数据
		UtilityFunc.FightDataRefresh ();
		controller.ShowEquips ();
		controller.ShowData ();
	}
}
