/*
 * Fills a post-fight result panel with the reward numbers, a win or lose background and sound, and
 * decides whether a next-level button appears. InitView is the only entry point: it writes the
 * texts, wires the back and next buttons, then calls ReduceBuff to count down the stored buff
 * rounds and FriendWork to maybe show a teammate's reaction with a gain or loss. AddGoods can be
 * called on its own to grant an item and add a GoodsRect cell under goodsContent. No state is kept
 * in fields; it is read from PlayerPrefs and the UtilityC and FileC singletons.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FightResultPC : MonoBehaviour
{
    public Text goldText;
    public Text moneyText;
    public Text expText;
    public Text honorText;
    public Text wxdText;
    public Text extraText;
    public Image bgImg;
    public Transform goodsContent;
    public Transform friendDialog;
    public Image friendImg;
    public Image friendGetImg;
    public Text friendGetNumText;
    public Text friendSayingText;

    public Button backBtn;
    public Button nextBtn;

    /// <summary>
    /// Type of the next-level action; InitView attaches it to nextBtn only when the next button
    /// stays visible, and it runs only on click.
    /// </summary>
    public delegate void BtnDoing();

    // state
    public void InitView(bool isEnemyDead,
                         int gold,
                         int money,
                         int exp,
                         int wxd,
                         int honor,
                         string extraString,
                         BtnDoing doNextLevel,
                         bool isFight1v1)
    {
        goldText.text   = gold.ToString();
        moneyText.text  = money.ToString();
        expText.text    = exp.ToString();
        honorText.text  = honor.ToString();
        wxdText.text    = wxd.ToString();
        extraText.text  = extraString;

        bool showNext = false;
        int preChapter  = UtilityC.instance.preChapter;
        int preLevel    = UtilityC.instance.preLevel;

        bgImg.sprite = Resources.Load<Sprite>(isEnemyDead ? "Images/Bg/bg_win2" : "Images/Bg/bg_lose");

        // Short-circuit order matters: jsonTxdyArr is indexed only once preChapter >= 0 holds.
        // Next shows only after a win on a level below the chapter's last fighter index; e.g. with
        // 5 fighters the last index is 4, so levels 0 to 3 offer next and level 4 does not.
        if (preChapter >= 0 &&
            preLevel < (UtilityFunc.StringToStringArray(FileC.instance.jsonTxdyArr[preChapter].fighters).Length - 1) &&
            isEnemyDead)
        {
            showNext = true;
        }

        // 副本的一关一关打，没有nextBtn啊
        if (UtilityC.instance.prePlace == WORDS.Preplace_Fight_1v1)
        {
            showNext = false;
        }

        if (showNext) 
        {
            nextBtn.onClick.AddListener(delegate
            {
                doNextLevel();
            });
        }
        else    // gone the nextBtn
        {
            nextBtn.gameObject.SetActive(false);
            // With next hidden, back moves to world x 0 with its y kept; the two-argument Vector3
            // constructor also sets z to 0.
            backBtn.transform.position = new Vector3(0f, backBtn.transform.position.y);
        }

        // win sound or lose sound
        UtilityFunc.PlayGameSound(isEnemyDead ? "Sounds/win" : "Sounds/lose");

        // btn click
        backBtn.onClick.AddListener(delegate
        {
            // A prePlace of -1 returns to the "Jianghu" scene; any other value loads "Map".
            SceneManager.LoadScene(UtilityC.instance.prePlace == -1 ? "Jianghu" : "Map", LoadSceneMode.Single);
        });

        // reduce player buff
        ReduceBuff();
        FriendWork(isFight1v1, isEnemyDead);
    }

    // buff and friend
    void ReduceBuff()
    {
        int atkRound = PlayerPrefs.GetInt("playerbuffattackround");
        int defRound = PlayerPrefs.GetInt("playerbuffdefendround");

        if (atkRound > 0)
        {
            PlayerPrefs.SetInt("playerbuffattackround", atkRound - 1);
        }

        if (defRound > 0)
        {
            PlayerPrefs.SetInt("playerbuffdefendround", defRound - 1);
        }
    }
    /// <summary>
    /// The reaction is hidden in 1v1, when both team IDs are 0, or on a win when Random.Range(0, 2)
    /// gives 0 (a one-in-two chance, since the int upper bound is exclusive). After a loss with a
    /// teammate it always shows.
    /// </summary>
    void FriendWork(bool is1v1, bool isWin)
    {
        int girlID  = PlayerPrefs.GetInt("playergirlinteam");
        int boyID   = PlayerPrefs.GetInt("playerboyinteam");
        
        if (is1v1         ||
            (boyID == 0 && girlID == 0) ||
            (UnityEngine.Random.Range(0, 2) == 0 && isWin)) 
        {
            friendImg.gameObject.SetActive(false);
            friendDialog.gameObject.SetActive(false);
            return;
        }

        // An even fight count picks the boy and an odd one the girl; the next two lines override
        // this when only one is set, so the chosen ID is nonzero.
        int friendID = ((PlayerPrefs.GetInt("playerfightTimes") % 2 == 0) ? boyID : girlID);

        if (boyID == 0) { friendID = girlID; }
        if (girlID == 0) { friendID = boyID; }
        
        Role roleRes    = FileC.instance.jsonRoleArr[friendID];
        int[] characters  = UtilityFunc.StringToIntArray(roleRes.character);
        // Only the first character entry sets fightGet, so characters must have at least one
        // entry.
        Character firstCharacter   = FileC.instance.jsonCharacterArr[characters[0]];

        // img
        friendImg.sprite = UtilityFunc.RoleSprite(friendID);
        
        // get
        int getNum = 0;
        int sayingIndex = characters[UnityEngine.Random.Range(0, characters.Length)];

        if (isWin)
        {
            // Wins with fightGet >= 0 give 0 to fightGet*200+99, e.g. fightGet 2 gives 0 to 499; a
            // negative fightGet gives a loss, e.g. -2 gives 0 down to -149.
            getNum = (firstCharacter.fightGet >= 0) ? UnityEngine.Random.Range(0, firstCharacter.fightGet * 200 + 100) : -UnityEngine.Random.Range(0, -firstCharacter.fightGet * 50 + 50);
            friendGetImg.sprite = UtilityFunc.UtilitySprite("money");
            friendGetNumText.text = getNum > 0 ? "+" + getNum : getNum.ToString();
            // One time in three the fixed line is shown instead of the randomly chosen character's
            // winSaying.
            friendSayingText.text = UnityEngine.Random.Range(0, 3) == 1 ? "胜了！" : FileC.instance.jsonCharacterArr[sayingIndex].winSaying;
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, getNum);
        } 
        else
        {
            // After a loss, a non-negative fightGet gives one item and a negative one gives
            // 25*fightGet money, e.g. -2 gives -50.
            getNum = (firstCharacter.fightGet >= 0) ? 1 : 25 * firstCharacter.fightGet;

            if (firstCharacter.fightGet >= 0)
            {
                int goodsID = (roleRes.sex == WORDS.Value_sex_male) ? WORDS.ID_wine : WORDS.ID_flower;
                friendGetImg.sprite = UtilityFunc.GoodsSprite(goodsID);
                UtilityFunc.ChangeGoods(goodsID, getNum);
            }
            else
            {
                friendGetImg.sprite = UtilityFunc.UtilitySprite("money");
                UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, getNum);
            }
            
            // Only positive numbers get a "+"; 0 shows "0" and negatives keep their own minus.
            friendGetNumText.text = getNum > 0 ? "+" + getNum : getNum.ToString();
            friendSayingText.text = FileC.instance.jsonCharacterArr[sayingIndex].loseSaying;
        }

        // anim
        Sequence sequence = DOTween.Sequence();

        // Join runs the two moves alongside this fade, so the portrait fades to full alpha while
        // it and the dialog slide to fixed world x positions over the same 0.5s.
        sequence.Append(friendImg.DOFade(1, 0.5f));
        sequence.Join(friendImg.transform.DOMoveX(1.35f, 0.5f));
        sequence.Join(friendDialog.DOMoveX(1.44f, 0.5f));
    }

    /// <summary>
    /// Grants the item, then adds a cell with detail and choose both off, so clicking that cell
    /// does nothing.
    /// </summary>
    public void AddGoods(int goodsID, int goodsNum)
    {
        UtilityFunc.ChangeGoods(goodsID, goodsNum);

        Transform rectObj = UtilityFunc.InitPrefab("Prefabs/GoodsRect", goodsContent);
        GoodsRectPC tGoodsRect = rectObj.GetComponent<GoodsRectPC>();
        tGoodsRect.InitView(goodsID, goodsNum, false, false);
    }
}
