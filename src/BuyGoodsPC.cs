/*
 * Runs a purchase dialog for one goods entry. InitView reads the entry from
 * FileC.instance.jsonGoodsArr, shows the unit price and the player's balance in the currency named
 * by its priceType, and wires the slider, the plus and minus buttons, buy and close. All three
 * count controls write the shared numToBuy and then call RefreshData, which redraws the count and
 * the total. BuyGoods compares the balance with price × count, then either deducts the currency,
 * adds the goods and closes, or shows a shortage tip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class BuyGoodsPC : MonoBehaviour {
        public Image goodsImg;
        public Text goodsNameText;
        public Text needNumText;
        public Text haveNumText;
        public Text buyNumText;
        public Slider buyNumSlider;
        public Button addNumBtn;
        public Button reduceNumBtn;
        public Button buyBtn;
        public Button CloseBtn;
        int ids;
        int price;
        string priceTypeString;//货币文字
        int numToBuy;
        /// <summary>
        /// These bounds apply only to the plus and minus buttons. The slider value is taken as it
        /// is, so its range comes from the slider's own settings.
        /// </summary>
        const int minNum = 1;
        const int maxNum = 100;

        public void InitView(int goodsID) {
                ids = goodsID;
                // goodsID is used directly as the index into the goods array.
                Goods goods = FileC.instance.jsonGoodsArr[ids];
                price = goods.price;
                priceTypeString = UtilityFunc.GoodsPriceTypeName(goodsID);
                // The count starts at 1, but the slider's value is not set here, so it can
                // disagree with numToBuy until it is moved.
                numToBuy = 1;

                goodsImg.sprite = Resources.Load("Images/Goods/goods" + goodsID + "m", typeof(Sprite)) as Sprite;
                goodsNameText.text = goods.name;
                needNumText.text = price + priceTypeString;
                // The balance is read once when the dialog opens and is not refreshed afterwards.
                haveNumText.text = haveNumByType(goods.priceType) + priceTypeString;
                buyNumText.text = "1";
                buyNumSlider.onValueChanged.AddListener(
                        (float num) => {
                                SliderChangeNum();
                        }
                );
                reduceNumBtn.onClick.AddListener(ReduceNum);
                addNumBtn.onClick.AddListener(addNum);
                buyBtn.onClick.AddListener(BuyGoods);
                CloseBtn.onClick.AddListener(
                    () => {
                            Destroy(gameObject);
                    }
           );

        }
        /// <summary>
        /// Gold and money come from PlayerPrefs. Any other price type gives 0, so such goods can be
        /// bought only when the total is 0 or less.
        /// </summary>
        int haveNumByType(PriceType type) {
                int haveNum = 0;
                switch (type) {
                        case PriceType.PriceTypeGold:
                                haveNum = PlayerPrefs.GetInt("playergold");
                                break;
                        case PriceType.PriceTypeMoney:
                                haveNum = PlayerPrefs.GetInt("playermoney");
                                break;
                        default:
                                break;
                }
                return haveNum;
        }
        void SliderChangeNum() {
                // The float value is truncated, so 3.7 becomes 3.
                numToBuy = (int)buyNumSlider.value;
                RefreshData();
        }
        void ReduceNum() {
                if (numToBuy > minNum) {
                        numToBuy--;
                }
                RefreshData();
        }
        void addNum() {
                if (numToBuy < maxNum) {
                        numToBuy++;
                }
                RefreshData();
        }
        void RefreshData() {
                buyNumText.text = numToBuy.ToString();
                // The total is recomputed from the count. For example, 3 × a price of 25 shows 75
                // followed by the currency name.
                needNumText.text = (numToBuy * price) + priceTypeString;
        }
        void BuyGoods() {
                Goods goods = FileC.instance.jsonGoodsArr[ids];
                int needNum = price * numToBuy;
                int haveNum = haveNumByType(goods.priceType);
                // An exactly equal balance is enough. For example, 75 gold buys 3 items at 25.
                if (haveNum >= needNum) {
                        switch (goods.priceType) {
                                case PriceType.PriceTypeGold:
                                        // A negative change deducts the total from the stored
                                        // currency.
                                        UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsGold, -needNum);
                                        break;
                                case PriceType.PriceTypeMoney:
                                        UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, -needNum);
                                        break;
                                default:
                                        break;
                        }
                        // The goods are added only after the currency branch has run. For an
                        // unmatched price type no currency is deducted.
                        UtilityFunc.ChangeGoods(ids, numToBuy);
                        UtilityFunc.ShowTipTextNobg("购买了" + numToBuy + goods.name);
                        Destroy(gameObject);

                }else {
                        // The tip is parented under the scene object named "View" and leaves this
                        // dialog open.
                        UtilityFunc.ShowTip("不可购买", priceTypeString + "不足", GameObject.Find("View").transform);
                }
        }

}
