/*
 * Builds the befriending panel for one role taken from FileC.instance.jsonRoleArr, and carries out
 * the befriending. InitView works out the wine or flower cost from the role's potential. It fills
 * the labels and ok/wrong icons, and wires the close and befriend buttons. SpecialNeedText checks
 * the role's need code and reports through an out flag whether it is met. When the befriend button
 * is clicked, AddFriend checks the inputs, takes the goods and need costs, applies any reputation
 * penalty, adds the friend, records the event and destroys the panel. Listeners are added on every
 * InitView call, so repeated calls stack them.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 结交面板
/// </summary>
public class ToBeFriendPC : MonoBehaviour
{
    [Header("关闭按键")]
    public Button closeBtn;
    [Header("按键文字：结交谁")]
    public Text titleText;
    [Header("交友物品图:如金钱")]
    public Image sexGoodsImg;
    [Header("交友物品数量")]
    public Text sexGoodsNumText;
    [Header("交友物品是否足够")]
    public Image isGoodsOkImg;
    [Header("交友需求文字")]
    public Text needDesText;
    [Header("交友需求是否达到")]
    public Image isNeedOkImg;
    [Header("警告文字")]
    public Text warningText; //危害声望文字，你即将降低玩家xx声望

    [Header("昵称输入框")]
    public InputField nickNameIF;
    [Header("结交按键")]
    public Button addFriendBtn;


    /// <summary>
    /// 设置视图
    /// </summary>
    /// <param name="roleID">角色ID</param>
    public void InitView(int roleID)
    {
        #region 数据准备
        // roleID is used directly as the index into the role array, so the same id indexes every
        // lookup in this class.
        Role roleTemp = FileC.instance.jsonRoleArr[roleID];
        //需要的金钱
        int sexNeedGoodsNum = SexGoodsNumByPotential(roleTemp.potential);
        // Only the male sex value selects wine. Any other sex value, not just female, falls
        // through to flower.
        int sexNeedGoodsId = roleTemp.sex == WORDS.Value_sex_male ? WORDS.ID_wine : WORDS.ID_flower;
        // This result only drives the icon at open time. The click handler repeats the comparison
        // rather than reusing this flag.
        bool isGoodsOK = UtilityFunc.GoodsAmount(sexNeedGoodsId) >= sexNeedGoodsNum;
        //条件
        bool isNeedOK;
        #endregion

        #region 设置组件
        //按键 关闭销毁
        closeBtn.onClick.AddListener(() => { Destroy(gameObject); });
        //文字 结交谁
        titleText.text = "结交 " + roleTemp.name;
        //威胁文字
        warningText.text = WarningTextByFriend(roleID);
        //组件赋值-->结交消耗的物品相关组件
        sexGoodsImg.sprite = UtilityFunc.GoodsSprite(sexNeedGoodsId);
        sexGoodsNumText.text = sexNeedGoodsNum.ToString();
        // The icons are loaded by name, "ok2" for a met condition and "wrong2" otherwise; the need
        // icon below uses the same pair.
        isGoodsOkImg.sprite = UtilityFunc.UtilitySprite(isGoodsOK ? "ok2" : "wrong2");
        //组件赋值-->特殊要求相关组件
        needDesText.text = SpecialNeedText(roleID, out isNeedOK);
        Debug.Log("isOk:" + isNeedOK);
        isNeedOkImg.sprite = UtilityFunc.UtilitySprite(isNeedOK ? "ok2" : "wrong2");
        #endregion


        //结交按键功能
        addFriendBtn.onClick.AddListener(() =>
            {
                // The goods amount is read again when the button is clicked. isNeedOK keeps the
                // value captured when the panel was set up, so the need is not re-evaluated.
                AddFriend(roleID, isNeedOK && UtilityFunc.GoodsAmount(sexNeedGoodsId) >= sexNeedGoodsNum);
            }
        );


    }

    /// <summary>
    /// 结交可能影响的声望提示增加
    /// </summary>
    /// <param name="roleID">角色ID</param>
    /// <returns></returns>
    private string WarningTextByFriend(int roleID)
    {
        string warningString = string.Empty;
        Role roleTemp = FileC.instance.jsonRoleArr[roleID];
        // A conflict exists for group 2 with career 5, or group 1 with career 6. Otherwise the
        // empty string leaves the warning label blank.
        if ((roleTemp.group == 2 && PlayerPrefs.GetInt("playercareer") == 5) || (roleTemp.group == 1 && PlayerPrefs.GetInt("playercareer") == 6))
        {
            warningString = "正邪不两立,若结交将降低1万声望！";
        }
        return warningString;
    }

    /// <summary>
    /// 结交可能影响的声望增加
    /// </summary>
    private void WarningWorkWithFriend(int roleID)
    {
        Role roleTemp = FileC.instance.jsonRoleArr[roleID];
        // Uses the same condition as WarningTextByFriend, so the warning shown matches the 10000
        // reputation deducted here.
        if ((roleTemp.group == 2 && PlayerPrefs.GetInt("playercareer") == 5) || (roleTemp.group == 1 && PlayerPrefs.GetInt("playercareer") == 6))
        {
            UtilityFunc.ChangeHonor(-10000);
        }
    }
    /// <summary>
    /// 加好友
    /// </summary>
    /// <param name="roleID"></param>
    /// <param name="isOK"></param>
    private void AddFriend(int roleID, bool isOK)
    {
        #region 是否能加好友
        // isOK combines the need flag from setup with the click-time goods check, so either
        // failing shows the same tip.
        if (!isOK)
        {
            UtilityFunc.ShowTip("不可交友", "条件尚未满足！", UtilityFunc.TopViewTrans());
            return;
        }

        else if (nickNameIF.text.Length > 8)
        {
            // Up to 8 characters are accepted and 9 are rejected. Length counts UTF-16 units, not
            // displayed glyphs.
            UtilityFunc.ShowTip("名字太长", "请填写小于8个字！", UtilityFunc.TopViewTrans());
            return;
        }

        #endregion

        #region 交友相关处理

        //角色
        Role roleTemp = FileC.instance.jsonRoleArr[roleID];
        //性别对应物品
        int needGoodsNum = SexGoodsNumByPotential(roleTemp.potential);
        int needGoodsId = roleTemp.sex == WORDS.Value_sex_male ? WORDS.ID_wine : WORDS.ID_flower;
        //去掉交友物品
        UtilityFunc.ChangeGoods(needGoodsId, -needGoodsNum);
        //结交需求处理
        switch (roleTemp.need)
        {
            // Only need codes 1 and 4 cost currency here, matching the ingot and copper checks in
            // SpecialNeedText. Other positive codes cost nothing beyond the wine or flower.
            case 1: UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsGold, -roleTemp.needNum); break;
            case 4: UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, -roleTemp.needNum); break;
            default: break;
        }
        // A negative need encodes a goods id as -need; those goods are paid like needs 1 and 4.
        if (roleTemp.need < 0)
        {
            UtilityFunc.ChangeGoods(-roleTemp.need, -roleTemp.needNum);
        }
        //声望威胁处理
        WarningWorkWithFriend(roleID);
        //加好友
        UtilityFunc.AddFriend(roleID, nickNameIF.text.Length == 0 ? "null" : nickNameIF.text);
        // The record title uses the role name, and the body comes from BeFriendDes.
        UtilityFunc.ShowAndAddRecord("结交" + FileC.instance.jsonRoleArr[roleID].name, BeFriendDes(roleID), string.Empty);
        #endregion
        //销毁
        Destroy(gameObject);
    }
    /// <summary>
    /// 结交描述
    /// </summary>
    /// <param name="roleID"></param>
    /// <returns></returns>
    private string BeFriendDes(int roleID)
    {
        string desString = string.Empty;
        Role roleTemp = FileC.instance.jsonRoleArr[roleID];
        int playerSex = PlayerPrefs.GetInt("playersex");
        // Players of a different sex become confidants. For the same sex the role's sex selects
        // brothers or sisters. A same-sex value that is neither male nor female returns the empty
        // string.
        if (playerSex != roleTemp.sex)
        {
            desString = "茫茫人海，" + roleTemp.name + "与你相遇，结为知己，从此江湖不再寂寞。";
        }
        else if (roleTemp.sex == WORDS.Value_sex_male)
        {
            desString = "你与" + roleTemp.name + "结为异姓兄弟，把酒言欢，共闯江湖。";
        }
        else if (roleTemp.sex == WORDS.Value_sex_female)
        {
            desString = "你与" + roleTemp.name + "义结金兰，从此以后你们就是好姐妹啦。";
        }
        return desString;
    }

    /// <summary>
    /// 结交特殊要求
    /// </summary>
    /// <returns></returns>
    private string SpecialNeedText(int roleID, out bool isOK)
    {
        // Every requirement text starts with the "2." prefix, and isOK stays false unless a branch
        // sets it.
        string needString = "2.";
        isOK = false;

        Role roleTemp = FileC.instance.jsonRoleArr[roleID];
        DbRole dbRoleTemp = UtilityFunc.DbRoleByID(roleID);
        var friendList = UtilityFunc.FriendsAll();
        switch (roleTemp.need)
        {

            case 1:
                needString += "需要 元宝 " + roleTemp.needNum;
                // The ingot balance is read as goods id -2. Case 4 reads copper as id -1.
                if (roleTemp.needNum <= UtilityFunc.GoodsAmount(-2)) { isOK = true; }
                break;
            case 2:
                if (dbRoleTemp != null)
                {
                    // A null record means no fight has been stored with this role. Any recorded
                    // win or loss meets the "spar with me" need.
                    if (dbRoleTemp.win > 0 || dbRoleTemp.lose > 0) { isOK = true; }
                }
                needString += "来来来，咱们比划比划！";
                break;
            case 3:
                if (dbRoleTemp != null && dbRoleTemp.win > 0) { isOK = true; }
                needString += "你得胜过我！";
                break;
            case 4:
                needString += "需要 铜币 X" + roleTemp.needNum;
                if (roleTemp.needNum <= UtilityFunc.GoodsAmount(-1)) { isOK = true; }
                break;
            case 5:
                // Met only when FriendsAll returns null itself.
                if (friendList == null) { isOK = true; }
                needString += "你只能有我一个朋友！就是这样。";
                break;
            case 6:
                if (roleTemp.needNum == PlayerPrefs.GetInt("playersex")) { isOK = true; }
                needString += "只结交" + (roleTemp.needNum == WORDS.Value_sex_male ? "男性" : "女性") + "做朋友。";
                break;
            case 7:
                if (roleTemp.needNum <= PlayerPrefs.GetInt("playerlove")) { isOK = true; }
                needString += "需要异性缘：" + roleTemp.needNum;
                break;
            case 8:
                if (UtilityFunc.FriendByID(roleTemp.needNum) != null) { isOK = true; }
                // needNum is used here as a role index for both the friend lookup and the
                // displayed name.
                needString += "需要拥有伙伴:" + FileC.instance.jsonRoleArr[roleTemp.needNum].name;
                break;
            case 9:
                if (UtilityFunc.FriendByID(roleTemp.needNum) == null) { isOK = true; }
                needString += "不能拥有伙伴:" + FileC.instance.jsonRoleArr[roleTemp.needNum].name;
                break;
            // Code 10 adds no text and leaves isOK false, so the need is never met.
            case 10:
                break;
            case 11:
                if (PlayerPrefs.GetInt("playerhonor") >= roleTemp.needNum) { isOK = true; }
                needString += "需要声望达到：" + roleTemp.needNum;
                break;
            case 12:
                if (PlayerPrefs.GetInt("playerlevel") >= roleTemp.needNum) { isOK = true; }
                needString += "需要等级达到：" + roleTemp.needNum;
                break;
            case 13:
                if (PlayerPrefs.GetInt("playerdrugOut") >= roleTemp.needNum) { isOK = true; }
                needString += "御毒达到：" + roleTemp.needNum;
                break;
            case 14:
                if (UtilityFunc.SkillByID(roleTemp.needNum) != null) { isOK = true; }
                needString += "学会武学：" + FileC.instance.jsonSkillArr[roleTemp.needNum].name;
                break;
            case 15:
                // The roll happens once per InitView call. The result stays fixed for that panel
                // and can change when the panel is opened again.
                isOK = Yuanfen();
                needString += "无欲无求，一切随缘。";
                break;
            case 16:
                var placeDb = UtilityFunc.PlaceByID(roleTemp.needNum);
                if (placeDb != null && placeDb.openStore == WORDS.Place_Open_store_ok) { isOK = true; }
                needString += "在" + FileC.instance.jsonPlaceArr[roleTemp.needNum].name + "开店。";
                break;
        }
        // Negative codes match no case above and instead name a goods id. For example, need -7
        // with needNum 3 asks for 3 of goods 7.
        if (roleTemp.need < 0)
        {
            int needId = -roleTemp.need;
            if (UtilityFunc.GoodsAmount(needId) >= roleTemp.needNum) { isOK = true; }
            needString += "需要物品 " + FileC.instance.jsonGoodsArr[needId].name + " x" + roleTemp.needNum;
        }
        return needString;
    }

    /// <summary>
    /// 缘分
    /// </summary>
    /// <returns></returns>
    private bool Yuanfen()
    {
        bool isOK = false;
        int playerLuck = PlayerPrefs.GetInt("playerluck");
        // Random.Range with ints excludes the upper bound. With luck 0 the first roll is 0..99,
        // and 80..99 passes, a 20% chance. The second roll is 10..99, so a level-50 player passes
        // on 10..49, 40 of 90 values.
        if (Random.Range(0, 100 + playerLuck) >= 80 && PlayerPrefs.GetInt("playerlevel") > Random.Range(10, 100))
        {
            isOK = true;
        }
        return isOK;
    }

    /// <summary>
    /// 根据资质设置结交消耗
    /// </summary>
    /// <param name="potential">资质</param>
    /// <returns></returns>
    private int SexGoodsNumByPotential(int potential)
    {
        // The cost is p³ + 2p² + 5p + 10. For example, potential 3 gives 27 + 18 + 15 + 10 = 70,
        // and potential 0 gives the minimum of 10.
        return potential * potential * potential + potential * potential * 2 + potential * 5 + 10;
    }

}
