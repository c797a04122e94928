/*
 * Settings panel. Start reads the game-sound and background-music flags from PlayerPrefs to set
 * each switch sprite and hooks up the buttons. Each toggle flips its flag, saves PlayerPrefs at
 * once and redraws its switch, and the music toggle also starts or stops the background track. Two
 * more buttons open a code-entry prompt that grants a one-time gold reward and a save-file panel,
 * both on the top view.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigPC : MonoBehaviour
{
    public Image gameSoundImg;
    public Image bgSoundImg;
    public Button gameSoundBtn;
    public Button bgSoundBtn;
    public Button fileBtn;
    public Button anhaoBtn;
    public Button closeBtn;


    // Start is called before the first frame update
    void Start()
    {
        bool gamesound = UtilityFunc.BoolValueOfPref("gamemusicon");
        bool bgsound = UtilityFunc.BoolValueOfPref("bgmusicon");
        gameSoundImg.sprite = Resources.Load<Sprite>(gamesound ? "Images/Btn/btn_swith_on" : "Images/Btn/btn_swith_off");
        bgSoundImg.sprite = Resources.Load<Sprite>(bgsound ? "Images/Btn/btn_swith_on" : "Images/Btn/btn_swith_off");
        gameSoundBtn.onClick.AddListener(GameSoundDoing);
        bgSoundBtn.onClick.AddListener(BgSoundDoing);
        closeBtn.onClick.AddListener(delegate() {
            Destroy(gameObject);
        });
        anhaoBtn.onClick.AddListener(AnHaoDoing);
        fileBtn.onClick.AddListener(ShowFile);
    }

    /// <summary>
    /// The sprite is chosen from !sound, the value just written, so the switch shows the new state.
    /// </summary>
    void GameSoundDoing()
    {
        bool sound = UtilityFunc.BoolValueOfPref("gamemusicon");
        UtilityFunc.SetBoolValueOfPref("gamemusicon", !sound);
        PlayerPrefs.Save();
        gameSoundImg.sprite = Resources.Load<Sprite>(!sound ? "Images/Btn/btn_swith_on" : "Images/Btn/btn_swith_off");
    }

    void BgSoundDoing()
    {
        bool sound = UtilityFunc.BoolValueOfPref("bgmusicon");
        UtilityFunc.SetBoolValueOfPref("bgmusicon", !sound);
        PlayerPrefs.Save();
        bgSoundImg.sprite = Resources.Load<Sprite>(!sound ? "Images/Btn/btn_swith_on" : "Images/Btn/btn_swith_off");
        // Turning music on goes through the shared helper, while turning it off stops the bgMusic
        // object held by FileC directly.
        if (!sound)
        {
            UtilityFunc.PlayBgMusic("Sounds/bg");
        }
        else
        {
            FileC.instance.bgMusic.Stop();
        }
    }

    void AnHaoDoing()
    {
        // AnHaoPrize is passed as the callback that receives the prompt's input field.
        Transform inputSureTransform = UtilityFunc.InitPrefab("Prefabs/InputSure", UtilityFunc.TopViewTrans());
        InputSurePC inputSurePC = inputSureTransform.GetComponent<InputSurePC>();
        inputSurePC.InitView("500元宝奖励(每个存档)。在公众号回复 暗号，即可.\n微信公众号：新笑游戏\n新笑游戏是我新创的团队，以前一直一个人做，希望新团队给大家带来更多的快乐，感谢支持。", AnHaoPrize);

    }

    void AnHaoPrize(InputField inputField)
    {
        // A stored flag above 0 marks the reward as already claimed for this save, so it can be
        // taken only once.
        if (PlayerPrefs.GetInt("playeranhaoprize") > 0)
        {
            UtilityFunc.ShowTipTextNobg("你已获取奖励！");
            return;
        }
        // The input must match a fixed code string exactly, including case.
        if (inputField.text == "elberel")
        {
            // The flag is written only on a correct code, so wrong guesses can be retried.
            PlayerPrefs.SetInt("playeranhaoprize", 1);
            UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsGold, 500);
            // -2 is the same code the goods buttons use for gold, so the view shows the gold just
            // added.
            UtilityFunc.ShowGetGoodsView(-2, 500);
        }
        else
        {
            UtilityFunc.ShowTipTextNobg("暗号不对哦！");
        }
    }

    void ShowFile ()
    {
        UtilityFunc.InitPrefab("Prefabs/SaveFile", UtilityFunc.TopViewTrans());
    }
}
