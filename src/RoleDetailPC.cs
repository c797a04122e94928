/*
 * Shows a role's detail panel and the friend actions for that role. InitView stores the role ID in
 * ids, fills the portrait and text, and picks FriendView or NotFriendView. It then wires the tab
 * and action buttons. The friend-only handlers read the saved friend record again through ids.
 * Team changes, leveling, nicknaming and breaking a friendship all go through UtilityFunc, and
 * several of them destroy the panel or reload the Friends scene afterward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
public class RoleDetailPC : MonoBehaviour {

    public Image roleImg;
    public Text nameText;
    public Text desText;
    public Text desAddText;
    public Button friendBtn;
    public Button fightBtn;
    public Button enterTeamBtn;
    public Button nickNameBtn;
    public Button breakFriendBtn;
    public Button desBtn;
    public Button abilityBtn;
    public Button prefBtn;
    public Button closeBtn;
    public Button levelUpBtn;
    public Text levelText;
    public Image needImg;
    public Image haveImg;
    public Text needText;
    public Text haveText;
    public Text needWords;
    public Text haveWords;

    private int ids;

    public void InitView(int roleID)
    {
        ids = roleID;
        DbFriend dbFriend = UtilityFunc.FriendByID(roleID);
        bool isFriend = dbFriend != null;

        Role role = FileC.instance.jsonRoleArr[roleID];
        roleImg.sprite = UtilityFunc.RoleSprite(roleID);
        desText.text = role.des;
        desAddText.text = role.saying;

        // The friend controls appear only inside the Friends scene. A friend viewed from any other
        // scene gets the non-friend layout.
        if (isFriend && SceneManager.GetActiveScene().name == "Friends")
        {
            FriendView();
        }else
        {
            NotFriendView();
        }

        closeBtn.onClick.AddListener(()=>{
            Destroy(this.gameObject);
        });

        // Unlike the initial text, the description tab puts the role's name in front of the
        // saying.
        desBtn.onClick.AddListener(()=> { 
            desText.text = role.des;
            desAddText.text = role.name + ":" + role.saying;
        });

        abilityBtn.onClick.AddListener(() => { 
            desText.text = UtilityFunc.RoleFightData(roleID);
            desAddText.text = "潜力值：" + role.potential + " (" +   PotentialName(role.potential) + ")" ;
        });

        prefBtn.onClick.AddListener(() => { 
            desText.text = UtilityFunc.RoleCharacter(roleID);
            desAddText.text = string.Empty;
        });

        friendBtn.onClick.AddListener(()=> { 
            ToBeFriend(roleID);
        });

        fightBtn.onClick.AddListener(()=> {
            UtilityFunc.Fight1V1(roleID);
        });
    }

    void FriendView() {
        DbFriend friend = UtilityFunc.FriendByID(ids);
        Role role = FileC.instance.jsonRoleArr[ids];
        // The literal string "null" marks a friend without a nickname. Otherwise the nickname is
        // shown with the role name in parentheses, and the nickname button is hidden.
        nameText.text = friend.nickName == "null" ? role.name : friend.nickName + "(" + role.name + ")";
        levelText.color = Color.red;
        levelText.text = friend.level.ToString();
        if (friend.nickName == "null")
        {
            nickNameBtn.onClick.AddListener(()=> {
                AddNickNameView(friend.ids);
            });
        }else
        {
            nickNameBtn.gameObject.SetActive(false);
        }
        levelUpBtn.onClick.AddListener(() => { 
            UpFriendLevel(ids);
        });
        Debug.Log(friend.nickName + friend.ids + ":" + friend.inTeam);
        Debug.Log(friend.inTeam == (int)FriendInTeam.FriendInTeamNot ? "btn_enterTeam" : "btn_outTeam");
        // The team button's sprite and action both follow inTeam as read when the view opened.
        // EnterTeam and OutTeam destroy the panel, so the captured friend record is not used again
        // after a change.
        enterTeamBtn.image.sprite = UtilityFunc.BtnSprite(friend.inTeam == (int)FriendInTeam.FriendInTeamNot ? "btn_enterTeam" : "btn_outTeam");
        enterTeamBtn.onClick.AddListener(()=> {
            if (friend.inTeam == (int)FriendInTeam.FriendInTeamNot)
            {
                EnterTeam();
            }
            else
            {
                OutTeam();
            }
        });
        breakFriendBtn.onClick.AddListener(() => {
            UtilityFunc.SureTip(UtilityFunc.TopViewTrans(), "确认绝交？", "不再拥有此好友，其升级数据归零。", BreakFriend);
        });
        friendBtn.gameObject.SetActive(false);
        // Leveling a friend costs wine for a male role and flowers otherwise. The labels show the
        // amount held and UpFriendNeed for the current level.
        needImg.sprite = UtilityFunc.GoodsSprite(role.sex == WORDS.Value_sex_male ? WORDS.ID_wine : WORDS.ID_flower);
        haveImg.sprite = UtilityFunc.GoodsSprite(role.sex == WORDS.Value_sex_male ? WORDS.ID_wine : WORDS.ID_flower);
        haveText.text = UtilityFunc.GoodsAmount(role.sex == WORDS.Value_sex_male ? WORDS.ID_wine : WORDS.ID_flower).ToString();
        needText.text = UtilityFunc.UpFriendNeed(friend.level).ToString();
    }

    void NotFriendView() {
        Role role = FileC.instance.jsonRoleArr[ids];
        nameText.text = "【" + role.name + "】";
        levelText.text = role.level.ToString();
        // A role whose need is 0 cannot be befriended, so its friend button is hidden.
        if (role.need == 0)
        {
            friendBtn.gameObject.SetActive(false);
        }
        levelUpBtn.gameObject.SetActive(false);
        enterTeamBtn.gameObject.SetActive(false);
        nickNameBtn.gameObject.SetActive(false);
        breakFriendBtn.gameObject.SetActive(false);
        needImg.gameObject.SetActive(false);
        haveImg.gameObject.SetActive(false);
        needText.gameObject.SetActive(false);
        haveText.gameObject.SetActive(false);
        needWords.gameObject.SetActive(false);
        haveWords.gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps potential values 1 to 10 to a label; any other value returns an empty string.
    /// </summary>
    string PotentialName(int potentialIndex) {
        switch (potentialIndex)
        {
            case 1:
                return "无语";
            case 2:
                return "弱鸡";
            case 3:
                return "勉强";
            case 4:
                return "可以";
            case 5:
                return "不错";
            case 6:
                return "好料";
            case 7:
                return "优秀";
            case 8:
                return "骨骼惊奇";
            case 9:
                return "天纵奇才";
            case 10:
                return "不可描述";
        }
        return string.Empty;
    }

    void AddNickNameView(int roleID) {
        Transform inputSure = UtilityFunc.InitPrefab("Prefabs/InputSure", UtilityFunc.TopViewTrans());
        InputSurePC sureView = inputSure.GetComponent<InputSurePC>();
        sureView.InitView("昵称不可以超过8个字。(只有一次机会，以后不可更改)",AddNickName);
    }
    void AddNickName(InputField inputField)
    {
        // Length counts UTF-16 code units, so eight common Chinese characters pass and a ninth is
        // rejected.
        if (inputField.text.Length == 0)
        {
            UtilityFunc.ShowTipTextNobg("请输入昵称！");
            return;
        }
        if (inputField.text.Length > 8)
        {
            UtilityFunc.ShowTipTextNobg("昵称不能超过8个字！");
            return;
        }
        UtilityFunc.AddFriendNickname(ids, inputField.text);
        UtilityFunc.ShowTipTextNobg(inputField.text + " 来啦");
        UtilityFunc.ClearAddThing();
    }
    void BreakFriend() {
        DbFriend friend = UtilityFunc.FriendByID(ids);
        // OutTeam destroys this object, but Unity delays Destroy until the end of the frame, so
        // the rest of this method still runs.
        if (friend.inTeam != (int)FriendInTeam.FriendInTeamNot)
        {
            OutTeam();
        }
        if (UtilityFunc.BreakFriend(ids))
        {
            UtilityFunc.ClearAddThing();
            UtilityFunc.ShowTipTextNobg("已绝交！");
            // Reloading the Friends scene redraws its list without the removed friend.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Friends")
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Friends");
            }
        }else
        {
            UtilityFunc.ShowTipTextNobg("异常，重启游戏试试");
        }
    }
    void EnterTeam() {
        // A slot holds one friend of each sex, so the one already there leaves it.
        int previous = PlayerPrefs.GetInt(FileC.instance.jsonRoleArr[ids].sex == WORDS.Value_sex_male ? "playerboyinteam" : "playergirlinteam");
        // A slot value of 0 means the slot is empty. Otherwise the current holder is taken out
        // before this role is put in.
        if (previous != 0) UtilityFunc.FriendTeamWork(previous, false);
        UtilityFunc.FriendTeamWork(ids, true);
        RefreshTeam();
        UtilityFunc.ShowTipTextNobg("已上阵！");
        Destroy(this.gameObject);
    }
    void OutTeam() {
        UtilityFunc.FriendTeamWork(ids, false);
        RefreshTeam();
        UtilityFunc.ShowTipTextNobg("已下阵！");
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Only the Friends scene is looked up for the Controller whose FriendSC redraws the team.
    /// </summary>
    void RefreshTeam() {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Friends")
        {
            GameObject.Find("Controller").GetComponent<FriendSC>().ShowTeamRole();
        }
    }

    /// <summary>
    /// An existing friend record ends here; otherwise the ToBeFriend prefab takes over.
    /// </summary>
    void ToBeFriend(int roleID) {
        DbFriend friend = UtilityFunc.FriendByID(roleID);
        if (friend != null)
        {
            UtilityFunc.ShowTipTextNobg("已结交！");
            return;
        }
        Transform toBeFriend = UtilityFunc.InitPrefab("Prefabs/ToBeFriend",UtilityFunc.TopViewTrans());
        ToBeFriendPC toBeFriendPC = toBeFriend.GetComponent<ToBeFriendPC>();
        toBeFriendPC.InitView(roleID);
    }

    void UpFriendLevel(int friendID)
    {
        DbFriend friend = UtilityFunc.FriendByID(friendID);
        Role role = FileC.instance.jsonRoleArr[friend.ids];
        // Friends at Top_friend_level or above cannot level any further.
        if (friend.level >= WORDS.Top_friend_level)
        {
            UtilityFunc.ShowTip("已至顶级", "无需再升！", UtilityFunc.TopViewTrans());
            return;
        }
        int needGoodsId = role.sex == WORDS.Value_sex_male ? WORDS.ID_wine : WORDS.ID_flower;
        string goodsName = FileC.instance.jsonGoodsArr[needGoodsId].name;
        int haveHeart = UtilityFunc.GoodsAmount(needGoodsId);
        int needHeart = UtilityFunc.UpFriendNeed(friend.level);
        if (haveHeart < needHeart)
        {
            UtilityFunc.ShowTip(goodsName + "不足", "需要"+needHeart+ goodsName, UtilityFunc.TopViewTrans());
            return;
        }
        // The labels are updated from oldLevel + 1 instead of from the fetched record. Example: at
        // level 2 the cost is UpFriendNeed(2); afterward the labels show level 3 and a cost of
        // UpFriendNeed(3).
        int oldLevel = friend.level;
        UtilityFunc.ChangeGoods(needGoodsId, -needHeart);
        UtilityFunc.UpFriendLevel(friend.ids);
        haveText.text = UtilityFunc.GoodsAmount(needGoodsId).ToString();
        needText.text = UtilityFunc.UpFriendNeed(oldLevel + 1).ToString();
        levelText.text = (oldLevel + 1).ToString();
        UtilityFunc.LevelUpGif();
    }
}
