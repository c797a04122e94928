/*
 * Seven achievement buttons. Start swaps the sprite of each reached honor and wires every button
 * to a message with the honor's name and the progress text. ReachHonor both checks a condition and
 * builds that text, so it runs once at start for the sprite and again on each click, reading the
 * current PlayerPrefs, FileC tables and UtilityFunc data lookups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HonorPC : MonoBehaviour 
{
    public Button honor0Btn;
    public Button honor1Btn;
    public Button honor2Btn;
    public Button honor3Btn;
    public Button honor4Btn;
    public Button honor5Btn;
    public Button honor6Btn;

    public Button closeBtn;
    void Start () 
    {
        closeBtn.onClick.AddListener(delegate 
        {
            Destroy(this.gameObject);
        });

        // sprIndex
        string tip;
        if (ReachHonor(0, out tip)) { honor0Btn.image.sprite = UtilityFunc.BtnSprite("honor0"); }
        if (ReachHonor(1, out tip)) { honor1Btn.image.sprite = UtilityFunc.BtnSprite("honor1"); }
        if (ReachHonor(2, out tip)) { honor2Btn.image.sprite = UtilityFunc.BtnSprite("honor2"); }
        if (ReachHonor(3, out tip)) { honor3Btn.image.sprite = UtilityFunc.BtnSprite("honor3"); }
        if (ReachHonor(4, out tip)) { honor4Btn.image.sprite = UtilityFunc.BtnSprite("honor4"); }
        if (ReachHonor(5, out tip)) { honor5Btn.image.sprite = UtilityFunc.BtnSprite("honor5"); }
        if (ReachHonor(6, out tip)) { honor6Btn.image.sprite = UtilityFunc.BtnSprite("honor6"); }

        honor0Btn.onClick.AddListener(delegate { ShowTip(0); });
        honor1Btn.onClick.AddListener(delegate { ShowTip(1); });
        honor2Btn.onClick.AddListener(delegate { ShowTip(2); });
        honor3Btn.onClick.AddListener(delegate { ShowTip(3); });
        honor4Btn.onClick.AddListener(delegate { ShowTip(4); });
        honor5Btn.onClick.AddListener(delegate { ShowTip(5); });
        honor6Btn.onClick.AddListener(delegate { ShowTip(6); });
    }

    void ShowTip(int honorIndex)
    {
        // jsonHonorArr must have entries for indexes 0 to 6.
        string titleTip = FileC.instance.jsonHonorArr[honorIndex].name;
        string contentTip;
        ReachHonor(honorIndex, out contentTip);
        
        UtilityFunc.ShowMessage(titleTip, contentTip);
    }

    bool ReachHonor(int index, out string tipText) 
    {
        bool reached    = false;
        tipText = string.Empty;

        switch (index) 
        {
            case 0:
                // Reached once the saved chapter is at or past the number of chapters.
                if (PlayerPrefs.GetInt("playerTxdyChapter") >= FileC.instance.jsonTxdyArr.Length) 
                {
                    reached = true;
                    tipText = "如此这般，你是无敌的存在嘛。";
                } 
                else {
                    tipText = "你需要闯过所有关卡。";
                }
            break;
            case 1:
                Role[] roleArr  = FileC.instance.jsonRoleArr;
                bool passedAll  = true;
                
                foreach (Role r in roleArr) 
                {
                    // Only roles with level > 0 count; a missing record or zero wins marks the
                    // role unbeaten and appends its name and a comma, e.g. "你还需要打败A,B,这些人。". If no
                    // role has level > 0, passedAll stays true.
                    if (r.level > 0)
                    {
                        DbRole dbRole = UtilityFunc.DbRoleByID(r.ids);
                        if (dbRole == null || dbRole != null && dbRole.win == 0) 
                        {
                            passedAll = false;
                            tipText += r.name + ",";
                        }
                    }
                }

                if (passedAll) 
                {
                    tipText = "你已经没有任何对手了！";
                } 
                else 
                {
                    tipText = "你还需要打败" + tipText + "这些人。";
                }
                reached = passedAll;
            break;
            case 2:
                Place[] placeArr    = FileC.instance.jsonPlaceArr;
                bool occupyAll      = true;

                foreach (Place p in placeArr) 
                {
                    // The same pattern for places with canAttack > 0 whose occupy flag is still
                    // no.
                    if (p.canAttack > 0) 
                    {
                        DbPlace dbPlace = UtilityFunc.PlaceByID(p.ids);
                        if (dbPlace == null || dbPlace != null && dbPlace.occupy == WORDS.Place_occupy_no) 
                        {
                            occupyAll = false;
                            tipText += p.name + ",";
                        }
                    }
                }

                if (occupyAll)
                {
                    tipText = "你已称霸整个武林，所有门派都被你打下。";
                } 
                else 
                {
                    tipText = "你还需要攻打" + tipText + "这些地方。";
                }
                reached = occupyAll;
            break;
            case 3:
                Place[] placeSellingArr  = FileC.instance.jsonPlaceArr;
                bool ableSelling         = true;

                foreach (Place p in placeSellingArr) 
                {
                    // The same pattern for places with canSelling > 0 that have no open store.
                    if (p.canSelling > 0) 
                    {
                        DbPlace dbPlace = UtilityFunc.PlaceByID(p.ids);
                        if (dbPlace == null || dbPlace != null && dbPlace.openStore == WORDS.Place_Open_store_no) 
                        {
                            ableSelling = false;
                            tipText += p.name + ",";
                        }
                    }
                }

                if (ableSelling)
                {
                    tipText = "到处都有你的店铺了，生意遍布大江南北。";
                } 
                else 
                {
                    tipText = "你需要在以下地方开店：" + tipText + "这些地方。";
                }
                reached = ableSelling;
            break;
            case 4:
                List<DbFriend> dbFriendArr = UtilityFunc.FriendsAll();

                // A null list counts as fewer than 10 friends.
                if (dbFriendArr != null && dbFriendArr.Count >= 10) 
                {
                    reached = true;
                    tipText = "你已经有很多好友了。";
                } 
                else 
                {
                    tipText = "你需要结交10个以上的江湖好友。";
                }
            break;
            case 5:
                List<DbFriend> friends = UtilityFunc.FriendsAll();

                // Reached only when FriendsAll returns null; an empty list is not null and does
                // not count.
                if (friends == null) 
                {
                    reached = true;
                    tipText = "孤独，也是一种享受。。。";
                } 
                else 
                {
                    tipText = "你只能一个人闯江湖，没有朋友，没有伙伴，这样真的好嘛？";
                }
            break;
            case 6:
                if (PlayerPrefs.GetInt("playerhonor") >= 100000) 
                {
                    reached = true;
                    tipText = "在江湖中，你已是人人敬仰的大英雄了。";
                } 
                else 
                {
                    tipText = "需要达到10万声望。";
                }
            break;
            // Unknown indexes return false with empty text.
            default:
            break;
        }

        return reached;
    }
}
