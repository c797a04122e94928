// The start: what the Unity player does with the game's scenes and prefabs, and no more. It
// registers the scene table with the stand-in engine and runs the player from PreLoad, keeping
// the saves in the current directory.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Console.OutputEncoding = new UTF8Encoding(false);
		Console.InputEncoding = new UTF8Encoding(false);
		RegisterScenes();
		Player.Run("PreLoad", Console.In, Console.Out);
	}

	public static void RegisterScenes()
	{
		Player.RegisterScene("PreLoad", () =>
		{
			new GameObject("View");
			GameObject game = new GameObject("Game");
			game.AddComponent<FileC>();
			game.AddComponent<UtilityC>();
			Controller<PreLoadSC>();
		});
		Player.RegisterScene("Home", () => { new GameObject("View"); Controller<HomeSC>(); });
		Player.RegisterScene("Map", () =>
		{
			new GameObject("View");
			MapSC map = Controller<MapSC>();
			Place[] places = FileC.instance.jsonPlaceArr;
			for (int i = 0; i < places.Length; i++)
			{
				GameObject cell = new GameObject(places[i].name);
				cell.transform.SetParent(map.placeBtnParent);
				PlaceCellPC placeCell = cell.AddComponent<PlaceCellPC>();
				placeCell.placeID = i;
				Hide(cell, "flagImg", "storeImg", "storeNameText");
			}
		});
		Player.RegisterScene("Jianghu", () => { new GameObject("View"); Controller<JianghuSC>(); });
		Player.RegisterScene("Friends", () => { new GameObject("View"); Controller<FriendSC>(); });
		Player.RegisterScene("Fighting", () => { new GameObject("View"); Controller<FightingSC>(); });
		Player.RegisterScene("Wu", () => { new GameObject("View"); Controller<WuSC>(); });

		// Prefabs that the code closes with UtilityFunc.ClearAddThing after their action.
		foreach (string prefab in new[] { "Waiting", "InputSure", "ChooseRect", "GoodsDetail", "SkillDoing", "RoleDetail", "SaveFile" })
			Player.RegisterPrefab(prefab, go => go.tag = "AddThing");
		// Parts that a prefab holds hidden until the code shows them.
		Player.RegisterPrefab("Book", go => Hide(go, "coverImg"));
		Player.RegisterPrefab("ContentCell", go => Hide(go, "winImg"));
		Player.RegisterPrefab("PlaceDetail", go =>
		{
			Hide(go, "storyTaskBtn", "noRoleTipText", "noGoodsTipText");
			Nest(go, "storyTaskBtn", "storyBtnText");
			Nest(go, "quitBtn", "quitText");
		});
		Player.RegisterPrefab("SkillPanel", go => Hide(go, "skill1Btn", "skill2Btn", "skill3Btn", "skill4Btn",
			"skill1bgImg", "skill2bgImg", "skill3bgImg", "skill4bgImg"));
		// Parts that a prefab holds inside a panel the code shows or hides as a whole.
		Player.RegisterPrefab("EquipDoing", go =>
		{
			go.tag = "AddThing";
			Nest(go, "oldEquip", "oldEquipImage", "oldEquipName", "oldEquipDes", "oldEquipProp", "starImg", "downBtn");
		});
		Player.RegisterPrefab("FightResult", go => Nest(go, "friendDialog", "friendGetImg", "friendGetNumText", "friendSayingText"));
		// A button wired in the prefab's inspector, and a slider's range as the prefab holds it.
		Player.RegisterPrefab("Store", go => go.transform.Find("closeBtn").GetComponent<Button>().onClick.AddListener(() => UnityEngine.Object.Destroy(go)));
		Player.RegisterPrefab("BuyGoods", go =>
		{
			Slider slider = go.transform.Find("buyNumSlider").GetComponent<Slider>();
			slider.minValue = 1;
			slider.maxValue = 100;
		});
	}

	static T Controller<T>() where T : MonoBehaviour
	{
		return new GameObject("Controller").AddComponent<T>();
	}

	static void Nest(GameObject go, string panel, params string[] parts)
	{
		foreach (string part in parts) go.transform.Find(part).SetParent(go.transform.Find(panel));
	}

	static void Hide(GameObject go, params string[] parts)
	{
		foreach (string part in parts) go.transform.Find(part).gameObject.SetActive(false);
	}
}
