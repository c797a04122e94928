/*
 * Drives the detail panel for one place. InitView, called after the prefab is spawned, stores the
 * place ID in ids. It shows or hides actions based on the static place record and the saved
 * DbPlace state, then fills the role and goods strips. Every later handler reads the place again
 * through ids. The buttons lead to separate flows: toggling the quit flag, claiming a story
 * reward, opening a store, attacking the place, and joining the career place tied to it. Player
 * state is read from and written to PlayerPrefs directly and through UtilityFunc.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlaceDetailPC : MonoBehaviour {

    public Image bgImg;
    public Text placeName;
    public Image occupyImg;
    public Image storeImg;
    public Text storeText;
    public Text placeDes;
    public Transform placeRolesContent;
    public Transform placeGoodsContent;
    public RectTransform rolesRT;
    public RectTransform goodsRT;
     
    public Button joinBtn;
    public Button occupyBtn;
    public Button storeBtn;
    public Button storyTaskBtn;
    public Button quitBtn;
    public Text quitText;
    public Text storyBtnText;
    public Text noRoleTipText;
    public Text noGoodsTipText;
    public Button closeBtn;
    /// <summary>
    /// Place ID set by InitView. Every handler indexes jsonPlaceArr with it, so all of them depend
    /// on InitView having run first.
    /// </summary>
    private int ids;
    /// <summary>
    /// Per-cell widths, plus the visible strip widths that AddRoles and AddGoodsBtn use to size and
    /// offset their content.
    /// </summary>
    private float roleW = 200;
    private float goodsW = 150;
    private float roleContentOutW = 400;
    private float goodsContentOutW = 388;

    public void InitView(int placeID)
    {
        Place place = FileC.instance.jsonPlaceArr[placeID];
        ids = placeID;

        // A null DbPlace means there is no saved state for this place, so it counts as neither
        // occupied nor holding a store.
        DbPlace dbPlace = UtilityFunc.PlaceByID(placeID);
        bool occupied = dbPlace != null && dbPlace.occupy != WORDS.Place_occupy_no;
        bool hasStore = dbPlace != null && dbPlace.openStore != WORDS.Place_Open_store_no;
        if (place.canAttack == 0 || occupied)
        {
            occupyBtn.gameObject.SetActive(false);
        }
        if (place.canSelling == 0 || hasStore)
        {
            storeBtn.gameObject.SetActive(false);
        }
        // Joining is hidden when type2 is negative, or when it equals the saved career place,
        // which means the player already belongs there.
        if (place.type2 == PlayerPrefs.GetInt("playercareerplace") || place.type2 < 0)
        {
            joinBtn.gameObject.SetActive(false);
        }
        if (!occupied)
        {
            occupyImg.gameObject.SetActive(false);
        }
        if (!hasStore)
        {
            storeImg.gameObject.SetActive(false);
        }
        else
        {
            storeText.text = PlayerPrefs.GetString("playerfamilyname");
        }

        // Only places of the quit type keep the quit button, and its label flips with the saved
        // quit flag.
        if (place.type == PlaceType.PlaceTypeQuitJH)
        {
            quitBtn.onClick.AddListener(SureQuitJH);
            quitText.text = UtilityFunc.BoolValueOfPref("playerquitJH") ? "重出江湖" : "退隐";
        }else
        {
            quitBtn.gameObject.SetActive(false);
        }

        placeName.text = place.name;
        placeDes.text = place.des;

        // Listeners are added on every InitView call, so calling it twice on one panel would run
        // each handler twice per click.
        joinBtn.onClick.AddListener(JoinCareer);
        occupyBtn.onClick.AddListener(AttackPlace);
        storeBtn.onClick.AddListener(SureOpenStore);

        AboutStory();
        closeBtn.onClick.AddListener(() => { Destroy(this.gameObject); });


        AddRoles();
        AddGoodsBtn();
    }

    /// <summary>
    /// Each path asks for confirmation first. QuitJH and BackJH apply the same Quit_JH_honor amount
    /// with opposite signs and flip the saved flag.
    /// </summary>
    void SureQuitJH()
    {
        if (UtilityFunc.BoolValueOfPref("playerquitJH"))
        {
            UtilityFunc.SureTip(UtilityFunc.TopViewTrans(), "重出江湖？！", "退隐后重出会减" + WORDS.Quit_JH_honor + "点声望！", BackJH);
        }else
        {
            UtilityFunc.SureTip(UtilityFunc.TopViewTrans(), "确定退隐江湖？！", "退隐后，不可战斗，销声匿迹。", QuitJH);
        }
        
    }
    void QuitJH()
    {
        UtilityFunc.SetBoolValueOfPref("playerquitJH", true);
        UtilityFunc.ChangeHonor(WORDS.Quit_JH_honor);
        UtilityFunc.ShowAndAddRecord("退隐江湖", UtilityFunc.MonthAndDayByChinese() + "你退隐江湖.从此不问江湖事，快活似神仙.", string.Empty);
        // Destroying the panel after the change means its quit label is never left showing the old
        // state.
        Destroy(this.gameObject);
    }
    void BackJH()
    {
        UtilityFunc.SetBoolValueOfPref("playerquitJH", false);
        UtilityFunc.ChangeHonor(-WORDS.Quit_JH_honor);
        UtilityFunc.ShowAndAddRecord("重出江湖！", UtilityFunc.MonthAndDayByChinese() + "你重出江湖,看来江湖又要动荡了！", string.Empty);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// The bounds check stops the lookup once the saved story index has passed the last story. The
    /// button appears only when the current story belongs to this place and has taskType 1.
    /// </summary>
    void AboutStory()
    {
        if (PlayerPrefs.GetInt("playerstoryindex") < FileC.instance.jsonStoryArr.Length)
        {
            Story story = FileC.instance.jsonStoryArr[PlayerPrefs.GetInt("playerstoryindex")];
            if (story.place == ids && story.taskType == 1)
            {
                storyTaskBtn.gameObject.SetActive(true);
                storyBtnText.text = story.button;
                storyTaskBtn.onClick.AddListener(StoryPrizeTask);
            }
        }
    }

    void StoryPrizeTask()
    {
        Story story = FileC.instance.jsonStoryArr[PlayerPrefs.GetInt("playerstoryindex")];
        UtilityFunc.ChangeGoods(story.prizeType, story.prizeNum);
        // Progress moves to the story's own ids plus one, not the array index plus one; the two
        // agree only when ids matches the story's position. The panel is destroyed afterward, so
        // the reward button cannot be pressed twice on the same view.
        PlayerPrefs.SetInt("playerstoryindex",story.ids+1);
        PlayerPrefs.Save();
        UtilityFunc.ShowGetGoodsView(story.prizeType, story.prizeNum);
        Destroy(this.gameObject);
    }

    void AddRoles()
    {
        Place place = FileC.instance.jsonPlaceArr[ids];
        // place.role holds role IDs as a string. When it equals the NullValueOfString value, only
        // the empty tip is shown and no cells are built.
        if (place.role == UtilityFunc.NullValueOfString())
        {
            noRoleTipText.gameObject.SetActive(true);
            return;
        }
        int[] roles = UtilityFunc.StringToIntArray(place.role);
        float contentW = roles.Length * roleW;
        Debug.Log("contentX:" + ((contentW / 2f) - (roleContentOutW / 2f)));
        // The strip is widened to fit every cell and shifted by half the difference between its
        // width and the visible width. Example: 3 roles give a width of 600 and an x offset of 300
        // - 200 = 100; 2 roles give 400 and an offset of 0.
        rolesRT.anchoredPosition = new Vector2((contentW / 2f) - (roleContentOutW / 2f), 0);
        rolesRT.sizeDelta = new Vector2(contentW, rolesRT.rect.height);
        for (int i = 0; i < roles.Length; i++)
        {
            Transform transRole = UtilityFunc.InitPrefab("Prefabs/ContentCell", placeRolesContent);
            ContentCellPC roleCell = transRole.GetComponent<ContentCellPC>();
            roleCell.InitView(roles[i]);
        }
    }
    void AddGoodsBtn() {
        Place place = FileC.instance.jsonPlaceArr[ids];
        if (place.goods == UtilityFunc.NullValueOfString())
        {
            noGoodsTipText.gameObject.SetActive(true);
            return;
        }
        int[] goods = UtilityFunc.StringToIntArray(place.goods);
        float contentW = goods.Length * goodsW;
        // Same sizing as AddRoles, using 150-wide cells and a 388 visible width. Example: 4 goods
        // give a width of 600 and an offset of 300 - 194 = 106.
        goodsRT.anchoredPosition = new Vector2((contentW / 2f) - (goodsContentOutW / 2f), 0);
        goodsRT.sizeDelta = new Vector2(contentW, goodsRT.rect.height);
        for (int i = 0; i < goods.Length; i++)
        {
            Transform transGoods = UtilityFunc.InitPrefab("Prefabs/ContentCellGoods", placeGoodsContent);
            ContentCellGoodsPC goodsCell = transGoods.GetComponent<ContentCellGoodsPC>();
            // Goods cells also receive this place's ID along with the goods ID.
            goodsCell.InitView(goods[i],ids);
        }
    }

    void SureOpenStore() {

        // Only a player whose saved career is Seller can continue to OpenStore.
        if (PlayerPrefs.GetInt("playercareer") != (int)CareerType.CareerTypeSeller)
        {
            UtilityFunc.ShowTip("想弃武从商？！", "请先加入某个店铺，烧饼铺豆腐铺等", UtilityFunc.TopViewTrans());
        }else
        {
           OpenStore();
        }
    }

    void OpenStore() {
        DbPlace dbPlace = UtilityFunc.PlaceByID(ids);
        // A store already marked open stops here. A null DbPlace falls through, since nothing has
        // been opened yet.
        if (dbPlace != null && dbPlace.openStore == WORDS.Place_Open_store_ok)
        {
            UtilityFunc.ShowTipTextNobg("你已开业！");
            return;
        }
        Place place = FileC.instance.jsonPlaceArr[ids];
        int money = PlayerPrefs.GetInt("playermoney");
        // The cost scales with canSelling: a place with canSelling 3 costs three times
        // Open_store_money_perStar. It is compared with the saved playermoney value.
        int needMoney = place.canSelling * WORDS.Open_store_money_perStar;
        if (money >= needMoney)
        {
            UtilityFunc.SureTip(UtilityFunc.TopViewTrans(), "确认开设店铺？", "将耗费你" + needMoney + "铜钱", StoreOpenWork);
        }else
        {
            UtilityFunc.ShowTip("铜钱不够", "需要" + needMoney.ToString() + "铜钱", UtilityFunc.TopViewTrans());
        }
    }

    void StoreOpenWork()
    {
        // The confirm callback recomputes cost and rewards from the same canSelling formulas,
        // because only ids carries over from OpenStore. It grants gold, deducts money, adds career
        // exp and then marks the store open through UtilityFunc.OpenStore.
        Place place = FileC.instance.jsonPlaceArr[ids];
        int needMoney = place.canSelling * WORDS.Open_store_money_perStar;
        int addGold = place.canSelling * WORDS.Open_store_getGold_perStar;
        int careerExp =  place.canSelling * WORDS.Open_store_getExp_perStar;
        UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsGold, addGold);
        UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, -needMoney);
        UtilityFunc.AddCareerExp(careerExp);
        UtilityFunc.OpenStore(ids);
        UtilityFunc.ShowTip("开业大吉！", "职业经验+"+ careerExp+ " 元宝+" + addGold, UtilityFunc.TopViewTrans());
        UtilityFunc.ShowAndAddRecord(place.name + " 分店开业", "你在" + place.name + "附近开设了一家分店，这下，附近的人可有口福了。", string.Empty);
    }

    void AttackPlace() {
        Place place = FileC.instance.jsonPlaceArr[ids];
        // The place's level is raised before the fight starts. The fight receives the place's role
        // IDs and this place's ID, and -1 for the other arguments.
        UtilityFunc.PlaceAddLevel(ids);
        int[] rolesID = UtilityFunc.StringToIntArray(place.role);
        UtilityFunc.GoToFight(rolesID, -1, ids, -1, -1);
    }
    void JoinCareer()
    {
      
        Place place = FileC.instance.jsonPlaceArr[ids];
        // type2 indexes jsonCareerPlaceArr directly; the join button is hidden for negative type2,
        // so this handler expects a non-negative value.
        CareerPlace joinPlace = FileC.instance.jsonCareerPlaceArr[place.type2];
        if (PlayerPrefs.GetInt("playercareerplace") == place.type2) {
            UtilityFunc.ShowTipTextNobg("你已加入");
            return;
        }
        int needType = joinPlace.need;
        int needNum = joinPlace.needNum;
        bool canJoin = true;
        string tip = string.Empty;
        // need selects the kind of requirement and needNum its threshold. A need outside 0 to 4
        // matches no case and leaves canJoin true. Example: case 4 with needNum 10 blocks a level
        // 9 player.
        switch (needType)
        {
            //无限制
            case 0:
                break;
            //声望(不能低于)
            case 1:
                // Honor equal to needNum passes both the minimum and maximum checks.
                if (PlayerPrefs.GetInt("playerhonor") < needNum)
                {
                    canJoin = false;
                    tip = "声望太低，必须大于"+needNum;
                }
                break;
            //声望（不能高于）
            case 2:
                if (PlayerPrefs.GetInt("playerhonor") > needNum)
                {
                    canJoin = false;
                    tip = "声望太高，必须低于"+ needNum;
                }
                break;
//性别
            case 3:
                if (needNum != PlayerPrefs.GetInt("playersex")) {
                    canJoin = false;
                    tip = joinPlace.placeName + (needNum == WORDS.Value_sex_female ? "不收男弟子" : "不收女弟子");
                }
                break;
            //等级
            case 4:
                if (PlayerPrefs.GetInt("playerlevel") < needNum)
                {
                    canJoin = false;
                    tip = "等级必须达到"+ needNum + "级。";
                }
                break;
        }
        if (!canJoin)
        {
            UtilityFunc.ShowTip("不可加入！", tip, UtilityFunc.TopViewTrans());
            return;
        }
        // There are three outcomes. A different career goes through ChangeCareerTip's priced
        // confirmation. The same Righter career with a non-zero saved career place asks for
        // confirmation and costs 50000 money and 20000 honor. Anything else joins with no cost.
        if (PlayerPrefs.GetInt("playercareer") != (int)(joinPlace.type))
        {
            ChangeCareerTip(FileC.instance.jsonCareerArr[PlayerPrefs.GetInt("playercareer")],FileC.instance.jsonCareerArr[(int)(joinPlace.type)],joinPlace);
        }else if (joinPlace.type == CareerType.CareerTypeRighter && PlayerPrefs.GetInt("playercareerplace") != 0)
        {
            UtilityFunc.SureTip(UtilityFunc.TopViewTrans(), "你确定要背叛师门？！", "将扣除5万铜币和2万声望", () =>{ 
                JoinCareerDoing(joinPlace,-50000,-20000);
            });
        }else
        {
            JoinCareerDoing(joinPlace);
        }
    }

    void ChangeCareerTip(Career oldCareer, Career newCareer, CareerPlace careerPlace)
    {
        // The defaults charge 10000 money and no honor, and the else-if chain keeps only the first
        // matching case, so the order matters. Example: moving from Kinger to Evil matches the
        // Evil branch, which costs 10000 money and 10000 honor, and never reaches the Kinger text.
        // Only the Evil-to-Righter case pays money instead of charging it.
        string tipContent = "从" + oldCareer.name + "转为" + newCareer.name + "需要1万铜币";
        string tipTitle = "确认转职？";
        int money = -10000;
        int honor = 0;
        if (oldCareer.type == CareerType.CareerTypeEvil && newCareer.type == CareerType.CareerTypeRighter)
        {
            tipTitle = "你确定要改邪归正？";
            tipContent = "你将得到1万铜币的奖励！以及魔教中人的鄙视";
            money = 10000;
        }else if (newCareer.type == CareerType.CareerTypeEvil)
        {
            tipTitle = "你这是要堕入魔道？！";
            tipContent = "将扣除一万铜币和1万声望！";
            honor = -10000;
        }else  if (newCareer.type == CareerType.CareerTypeKiller)
        {
            tipTitle = "杀手这条路可不好走啊！";
            tipContent = "将扣除一万铜币！";
        }else  if (newCareer.type == CareerType.CareerTypeRobber)
        {
            tipTitle = "做强盗？！";
            tipContent = "将扣除一万铜币和5千声望";
            honor = -5000;
        }else  if (oldCareer.type == CareerType.CareerTypeKinger)
        {
            tipTitle = "确定要放弃荣华富贵？！";
            tipContent = "将扣除一万铜币！";
        }else  if (newCareer.type == CareerType.CareerTypeSeller)
        {
            tipTitle = "欢迎回家创业！";
            tipContent = "将扣除1万铜币！";
        }
       
        UtilityFunc.SureTip(UtilityFunc.TopViewTrans(), tipTitle, tipContent, () => {
            JoinCareerDoing(careerPlace,money,honor);
        });
    }

    /// <summary>
    /// Records the new career type and place ID and resets career level and exp to zero, then
    /// applies money and honor. A negative skill means the career place teaches none. The panel
    /// stays open afterward.
    /// </summary>
    void JoinCareerDoing(CareerPlace careerPlace,int addMoney = 0, int addHonor = 0)
    {
        PlayerPrefs.SetInt("playercareer", (int)(careerPlace.type));
        PlayerPrefs.SetInt("playercareerplace", careerPlace.ids);
        PlayerPrefs.SetInt("playercareerlevel", 0);
        PlayerPrefs.SetInt("playercareerexp", 0);
        UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, addMoney);
        UtilityFunc.ChangeHonor(addHonor);
        PlayerPrefs.Save();
        string tip = "要好好努力了！";
        if (careerPlace.skill >= 0)
        {
            UtilityFunc.AddSkill(careerPlace.skill);
            tip = "学会了 " + FileC.instance.jsonSkillArr[careerPlace.skill].name;
        }

        UtilityFunc.ShowTip("加入 " + careerPlace.placeName, tip, UtilityFunc.TopViewTrans());
        

    }
}
