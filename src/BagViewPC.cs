/*
 * Builds and runs the bag panel. On Start it renames the object, wires the close, sell and four
 * category buttons, shows money and gold from PlayerPrefs, and fills the scroll content with one
 * GoodsRect prefab per entry from UtilityFunc.GoodsAll. A category click goes to ShowGoodsByType,
 * which destroys the current item rects, fetches that category's list, moves the selection marker
 * onto the clicked button and hands the list to AddGoods. AddGoods resizes the content and
 * instantiates the items. preGoodsType holds the category on screen so that a repeated click does
 * nothing, while ReloadBag forces a rebuild of that category and rereads both currencies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class BagViewPC : MonoBehaviour {
        public Button closeBtn;
        public Button sellBtn;
        public Text goldText;
        public Text moneyText;
        public Button typeAllBtn;
        public Button typeEquipBtn;
        public Button typeUtilityBtn;
        public Button typeBookBtn;
        public Transform choosedImage;
        /// <summary>
        /// Path, relative to this object, of the scroll content that holds the item rects; it is
        /// looked up again by Find on every use.
        /// </summary>
        string contentPath = "GoodsSV/Content";
        /// <summary>
        /// Visible height of the bag area, which is also the smallest height the content is given.
        /// </summary>
        float bagContentH = 440;
        string gameObjectName = "BagView";
        /// <summary>
        /// Category on screen: -1 all, 0 equip, 1 book, 2 utility. It starts at -1 because InitView
        /// shows every item, so a first click on the all button returns early.
        /// </summary>
        int preGoodsType = -1;

        void Start() {
                InitView();
        }
        void InitView() {
                UtilityWork();
                AddGoods(UtilityFunc.GoodsAll());
        }
        void AddGoods(List<DbGoods> goodsList) {
                if (goodsList == null) { return; }
                // Four items fill a row, and the integer division runs before the result becomes a
                // float. For example, 9 items give 9/4 = 2 plus 1 for the remainder, so 3 rows and
                // 330 units of height.
                float rowCount = goodsList.Count / 4 + (goodsList.Count % 4 == 0 ? 0 : 1);
                float height = rowCount * 110;
                Debug.Log("height:" + height);
                RectTransform content = gameObject.transform.Find(contentPath).GetComponent<RectTransform>();
                if (height > bagContentH) {
                        Debug.Log("height:" + height);
                        // A list taller than the view is shifted by half the excess. For example,
                        // 5 rows give a height of 550, so y = (440 - 550) / 2 = -55 and the
                        // content height becomes 550.
                        content.anchoredPosition = new Vector2(0, (bagContentH - height) / 2);
                        content.sizeDelta = new Vector2(content.rect.width, height);
                        Debug.Log("anchoredPositionX:" + content.anchoredPosition.x + " content.anchoredPositionY:" + content.anchoredPosition.y);
                } else {
                        // A shorter list puts back the visible height that a longer one enlarged.
                        content.anchoredPosition = new Vector2(0, 0);
                        content.sizeDelta = new Vector2(content.rect.width, bagContentH);
                }
                // New rects are added next to any children already present, so callers that switch
                // lists must destroy the old rects first, as ShowGoodsByType does.
                for (int i = 0; i < goodsList.Count; i++) {
                        DbGoods dbGoods = goodsList[i];
                        InitGoods(dbGoods.ids, dbGoods.num);
                }
        }

        void InitGoods(int goodsID, int num) {
                Transform content = gameObject.transform.Find(contentPath);
                GameObject itemPrefabGO = (GameObject)Resources.Load("Prefabs/GoodsRect");
                Transform goodsRectTrans = Instantiate(itemPrefabGO.transform, content);
                GoodsRectPC goodsRect = goodsRectTrans.GetComponent<GoodsRectPC>();
                // The item rect builds its own display from the goods ID and count. The two flags
                // are passed to it unchanged.
                goodsRect.InitView(goodsID, num, true, false);
        }
        /// <summary>
        /// Runs once from InitView. Each AddListener here adds to the button's existing listeners.
        /// </summary>
        void UtilityWork() {
                gameObject.name = gameObjectName;
                //关闭按钮
                closeBtn.onClick.AddListener(
                        () => {
                                Destroy(gameObject);

                        }
                );
                // PlayerPrefs.GetInt returns 0 for a key that was never set, so a new player sees
                // 0.
                moneyText.text = PlayerPrefs.GetInt("playermoney").ToString();
                goldText.text = PlayerPrefs.GetInt("playergold").ToString();
                //出售按钮
                sellBtn.onClick.AddListener(ShowSellMany);
                //类型按钮
                typeAllBtn.onClick.AddListener(
                        () => {
                                ShowGoodsByType(-1, false);

                        }
                );
                typeEquipBtn.onClick.AddListener(
                        () => {
                                ShowGoodsByType(0, false);

                        }
                );
                typeBookBtn.onClick.AddListener(
                        () => {
                                ShowGoodsByType(1, false);

                        }
                );
                typeUtilityBtn.onClick.AddListener(
                        () => {
                                ShowGoodsByType(2, false);

                        }
                );
        }
        /// <summary>
        /// The sell dialog is parented under the scene object named "View", not under this panel,
        /// so closing the bag does not remove it.
        /// </summary>
        void ShowSellMany() {
                Transform viewTrans = GameObject.Find("View").transform;//得到View对象的transform组件
                GameObject sellManyPrefab = (GameObject)Resources.Load("Prefabs/SellMany");
                Instantiate(sellManyPrefab.transform, viewTrans);
        }
        void ShowGoodsByType(int type, bool mustDo) {
                // Clicking the category already shown is ignored unless mustDo asks for a rebuild.
                if (type == preGoodsType && !mustDo) { return; }
                preGoodsType = type;
                // The array is collected before any new rects exist. Destroy only takes effect at
                // the end of the frame, so only these old rects go, even though they are still
                // children while AddGoods adds the new ones.
                GoodsRectPC[] goodsRects = gameObject.transform.Find(contentPath).GetComponentsInChildren<GoodsRectPC>();
                for (int i = 0; i < goodsRects.Length; i++) {
                        Destroy(goodsRects[i].gameObject);
                }
                List<DbGoods> goodsList = null;
                switch (type) {
                        case -1:
                                goodsList = UtilityFunc.GoodsAll();
                                choosedImage.position = typeAllBtn.transform.position;
                                break;
                        case 0:
                                goodsList = UtilityFunc.GoodsByType(GoodsType.GoodsTypeEquip);
                                choosedImage.position = typeEquipBtn.transform.position;
                                break;
                        case 1:
                                goodsList = UtilityFunc.GoodsByType(GoodsType.GoodsTypeBook);
                                choosedImage.position = typeBookBtn.transform.position;
                                break;
                        case 2:
                                goodsList = UtilityFunc.GoodsByType(GoodsType.GoodsTypeUtility);
                                choosedImage.position = typeUtilityBtn.transform.position;
                                break;
                        // Any other type leaves goodsList null. AddGoods then returns at once, so
                        // the content stays empty, but preGoodsType still records the type.
                        default:
                                break;
                }
                AddGoods(goodsList);

        }

        //被其他地方调用
        public void ReloadBag() {
                // Passing true rebuilds the current category even though it has not changed, so
                // counts altered elsewhere show up. The currency texts are reread for the same
                // reason.
                ShowGoodsByType(preGoodsType, true);
                moneyText.text = PlayerPrefs.GetInt("playermoney").ToString();
                goldText.text = PlayerPrefs.GetInt("playergold").ToString();
        }
}
