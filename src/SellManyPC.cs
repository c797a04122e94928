/*
 * Sells every equipment item of one star tier, 0 to 3, at once. Each button asks for confirmation.
 * On confirm, the panel credits money, zeroes that tier, reloads the bag view, shows the gain and
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SellManyPC : MonoBehaviour {
	public Button whiteBtn,greenBtn,blueBtn,redBtn,closeBtn;

	string bagViewPath = "View/BagView";
	void Start () {
		UtilityWork ();
	}

	void UtilityWork(){
		whiteBtn.onClick.AddListener (() => {
			ShowSureBtn(0);
		});
		greenBtn.onClick.AddListener (() => {
			ShowSureBtn(1);
		});
		blueBtn.onClick.AddListener (() => {
			ShowSureBtn(2);
		});
		redBtn.onClick.AddListener (() => {
			ShowSureBtn(3);
		});

		closeBtn.onClick.AddListener (CloseView);
	}

	void ShowSureBtn(int star){
		// A star outside 0 to 3 returns without a prompt.
		if (star < 0 || star > 3) {
			return;
		}

		string msg = string.Empty;
		switch (star) {
		case 0:
			msg = "卖出所有白色装备？";
			break;
		case 1:
			msg = "卖出所有绿色装备？";
			break;
		case 2:
			msg = "卖出所有蓝色装备？";
			break;
		case 3:
			msg = "卖出所有红色装备？";
			break;
		default:
			break;
		}

		Transform parentTrans = GameObject.Find ("View").transform;
		UtilityFunc.SureTip (parentTrans, msg , "卖装备换铜币" , () => {
			SellEquipByStar(star);
		});
	}

	void SellEquipByStar(int star){
		Debug.Log ("卖出：" + star);
	
		List<DbGoods> list = UtilityFunc.GoodsByStar(GoodsType.GoodsTypeEquip , star);
		// A null list shows a tip. An empty list goes on with a total of 0.
		if (list == null) {
			UtilityFunc.ShowTip("无法卖出", "没有相关物品" ,GameObject.Find("View").transform);
			return;
		}

		int total = 0;
		int itemCount = 0;
		for (int i=0; i<list.Count; i++) {
			itemCount = itemCount + list [i].num;
		}
		// Stack sizes are summed, so the price counts items, not entries. Example: star 2 with
		// stacks of 2 and 3 gives 3 × Equip_perStar_price × 5.
		total = (star + 1) * WORDS.Equip_perStar_price * itemCount;

		UtilityFunc.ChangePointGoods (PointGoodsType.PointGoodsMoney, total);
		UtilityFunc.ChangeEquipToZero (star);

		// A BagView object must exist at this path for the reload.
		GameObject bagViewObj = GameObject.Find(bagViewPath);
		BagViewPC bagPC = bagViewObj.GetComponent<BagViewPC> ();
		bagPC.ReloadBag ();

		UtilityFunc.ShowTipTextNobg ("铜币 +" + total.ToString ());
		Destroy (this.gameObject);
	}

	void CloseView(){
		Destroy (this.gameObject);
	}
}
