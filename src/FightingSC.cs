/*
 * Runs one turn-based battle scene between a player team and an enemy team, then pays out the
 * result. Start builds both sides from the team arrays in UtilityC, and StartFighting picks the
 * opening side. Each turn sets attackRole and defendRole, then either shows a skill panel to the
 * player or lets EnemyAutoAttack choose. A normal attack or a skill (UseSkill, then SkillWork)
 * ends in the RoundResult coroutine, which waits roundTime and either ends the battle through
 * GameOverView or hands control to NextRound. GameOverView grants rewards, updates PlayerPrefs
 * progress and gives the result dialog NextLevel, which rebuilds the scene for the next level of
 * the chapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FightingSC : MonoBehaviour
{
    /// <summary>
    /// Parent for every role, panel, effect and result dialog made in the battle, so NextLevel can
    /// clear the whole battle by deleting its children.
    /// </summary>
    public Transform fightPlace;
    /// <summary>
    /// Marker that KnowTheDefendRole moves under the current defender.
    /// </summary>
    public Image defenderDownImg;
    /// <summary>
    /// Shows the message stored under the PlayerPrefs key "fightsaying"; Start destroys its
    /// GameObject after three seconds.
    /// </summary>
    public Text sayingText;


    /// <summary>
    /// Acting role and its target for the current turn. Every action, tip and animation method
    /// reads these two fields, so PlayersRound or EnemiesRound must set them before any attack or
    /// skill runs.
    /// </summary>
    private RoleFightingPC attackRole;
    private RoleFightingPC defendRole;
    /// <summary>
    /// Roles in the order AddRole created them, which is ascending stand point; NextRound and
    /// AliveRole depend on that order.
    /// </summary>
    private List<RoleFightingPC> playersList = new List<RoleFightingPC>();
    private List<RoleFightingPC> enemiesList = new List<RoleFightingPC>();

    /// <summary>
    /// Seconds per action: the wait in RoundResult and GentleWork, the skill-name display time, and
    /// the total frame time of the effect animations.
    /// </summary>
    private const float roundTime = 1.5f;
    /// <summary>
    /// Number of turns the player gave up with the gentle button in this battle. It multiplies the
    /// honor reward at a win and is reset by NextLevel.
    /// </summary>
    private int gentleTimes;
    /// <summary>
    /// Counts only the yielded turns where the defender's sex differs from the stored player sex;
    /// at a win it goes to ChangeLove.
    /// </summary>
    private int gentleTimesSex;
    /// <summary>
    /// Number of side switches in this battle, raised by ChangeTeamRound. EnemyAutoAttack uses it
    /// to limit how often enemies try skills.
    /// </summary>
    private int fightRound;

    /// <summary>
    /// The stored message is read, then cleared so it shows only once, and then both teams are
    /// built before the first turn starts.
    /// </summary>
    private void Start()
    {
        Debug.Log(PlayerPrefs.GetString("fightsaying"));
        sayingText.text = PlayerPrefs.GetString("fightsaying");
        PlayerPrefs.SetString("fightsaying", string.Empty);
        // Runs on its own beside the battle, so the message stays visible during the first turns.
        StartCoroutine(RemoveSayingtext());
        InitRoles();
        StartFighting();
    }

    /// <summary>
    /// Waits three seconds and removes the message object. The text is destroyed rather than
    /// hidden, so it cannot be shown again in this scene.
    /// </summary>
    IEnumerator RemoveSayingtext()
    {
        yield return new WaitForSeconds(3f);
        Destroy(sayingText.gameObject);
    }

    /// <summary>
    /// Each array index i becomes stand point i + 1, so an array of up to ten entries fills the
    /// five front slots and then the five back slots that RoleStandPlace lays out.
    /// </summary>
    void InitRoles()
    {
        int[] playerTeam = UtilityC.instance.playerTeam;
        int[] enemyTeam = UtilityC.instance.enemyTeam;
        for (int i = 0; i < playerTeam.Length; i++)
        {
            AddRole(playerTeam[i], false, i + 1);
        }
        for (int i = 0; i < enemyTeam.Length; i++)
        {
            AddRole(enemyTeam[i], true, i + 1);
        }
    }

    /// <summary>
    /// Creates one role from its row in the role table, places it with RoleStandPlace under
    /// fightPlace and appends it to its side's list. Because InitRoles calls this in slot order,
    /// each list stays sorted by stand point.
    /// </summary>
    void AddRole(int roleID, bool isEnemy, int standPoint)
    {
        Role[] jsonRoleArr = FileC.instance.jsonRoleArr;
        // An ID of 0 marks an empty slot: nothing is created, but the slot still uses up its stand
        // point.
        if (roleID == 0)
        {
            return;
        }
        // IDs past the end of the role table are logged and skipped, leaving that slot empty.
        if (roleID >= jsonRoleArr.Length)
        {
            Debug.Log("人物ID溢出");
            return;
        }
        GameObject rolePrefab = Resources.Load<GameObject>("Prefabs/RoleFighting");
        Transform roleTrans = Instantiate(rolePrefab.transform, RoleStandPlace(standPoint, isEnemy),
            Quaternion.identity, fightPlace);
        roleTrans.gameObject.name = "role" + roleID;
        RoleFightingPC roleFightingPc = roleTrans.GetComponent<RoleFightingPC>();
        // InitView gets the stand point as well, and KnowTheDefendRole and NextRound later read it
        // back as standPosition.
        roleFightingPc.InitView(roleID, isEnemy, standPoint);
        if (isEnemy)
        {
            enemiesList.Add(roleFightingPc);
        }
        else
        {
            playersList.Add(roleFightingPc);
        }
        Debug.Log("fightingSC:1");
    }

    /// <summary>
    /// Turns a stand point from 1 to 10 into a world position. Slots 1 to 5 form the front row and
    /// 6 to 10 the back row. In each row the first slot is at the centre, the second one column to
    /// the left, the third one to the right, the fourth two to the left and the fifth two to the
    /// right. Enemies are placed above the middle and players below it.
    /// </summary>
    Vector3 RoleStandPlace(int standPoint, bool isEnemy)
    {
        float realScreenW = UtilityFunc.RealScreenW();
        float columnStep = realScreenW / 5;
        float roleX = 0f;
        float roleY = 0f;
        // Integer division gives row 0 for slots 1 to 5 and row 1 for slots 6 to 10.
        int row = (standPoint - 1) / 5;
        float rowGapY = 50f;
        // Slots 1 and 6 match none of these tests, so they keep roleX = 0, the centre column.
        if (standPoint == 2 || standPoint == 7)
        {
            roleX = -columnStep;
        }
        if (standPoint == 3 || standPoint == 8)
        {
            roleX = columnStep;
        }
        if (standPoint == 4 || standPoint == 9)
        {
            roleX = -2 * columnStep;
        }
        if (standPoint == 5 || standPoint == 10)
        {
            roleX = 2 * columnStep;
        }
        // The row distance is 100 + 50 = 150 units. Front row y = 206, back row y = 356. Example:
        // enemy slot 7 with a real screen width of 1000 gives columnStep 200, roleX -200 and row
        // 1, so the position is (-2, 3.56, 0).
        roleY = 206f + 100f * row + rowGapY * row;
        // Players mirror the same layout below the centre line, so player slot 1 sits at y =
        // -2.06.
        if (!isEnemy)
        {
            roleY = -roleY;
        }
        // Dividing by 100 turns the layout units into world units.
        return new Vector3(roleX / 100f, roleY / 100f, 0f);
    }


    /// <summary>
    /// The side with the higher average avoid moves first. Both averages use integer division, and
    /// a tie goes to the players.
    /// </summary>
    private void StartFighting()
    {
        int playerAvoid = 0, enemyAvoid = 0;
        for (int i = 0; i < playersList.Count; i++)
        {
            playerAvoid += playersList[i].avoid;
        }
        for (int i = 0; i < enemiesList.Count; i++)
        {
            enemyAvoid += enemiesList[i].avoid;
        }
        // Example: player avoids 30 and 25 give 55 / 2 = 27, and a single enemy with avoid 28
        // gives 28, so the enemies open.
        bool isPlayerRound = playerAvoid / playersList.Count >= enemyAvoid / enemiesList.Count;
        if (isPlayerRound)
        {
            Debug.Log("我方先手");
            PlayersRound(0);
        }
        else
        {
            Debug.Log("敌方先手");
            EnemiesRound(0);
        }
    }


    /// <summary>
    /// Starts a player turn: sets the attacker, picks its target and shows the skill panel. The
    /// turn then waits for a button press on that panel.
    /// </summary>
    private void PlayersRound(int roleIndex)
    {
        attackRole = playersList[roleIndex];
        KnowTheDefendRole(true);
        // The panel is rebuilt every turn from this role's own skill list.
        AddSkillPanel(attackRole.skillList);
    }


    /// <summary>
    /// Starts an enemy turn. The action is resolved at once, with no input.
    /// </summary>
    private void EnemiesRound(int roleIndex)
    {
        Debug.Log("敌方回合!");
        attackRole = enemiesList[roleIndex];
        KnowTheDefendRole(false);
        // Every branch of EnemyAutoAttack ends in NormalAttack or UseSkill, and both lead on to
        // RoundResult.
        EnemyAutoAttack();
    }

    /// <summary>
    /// Picks defendRole for the current attacker. A front-row attacker (stand point 1 to 5) whose
    /// facing slot in the opposing team array holds a role ID targets the living opponent at the
    /// same stand point. Otherwise, including every back-row attacker and a facing opponent that is
    /// already dead, it takes the first living opponent in list order from AliveRole.
    /// </summary>
    void KnowTheDefendRole(bool isPlayerRound)
    {
        int attackRoleStandP = attackRole.standPosition;
        bool foundFacingRole = false;
        Debug.Log("FightingSC:standPosition:" + attackRoleStandP);
        Debug.Log("FightingSC:Length:" + UtilityC.instance.enemyTeam.Length);
        if (isPlayerRound)
        {
            // The test reads the configured team array, not the role list, so a slot that was
            // filled at the start still passes after its role has died. The loop below then falls
            // back to AliveRole.
            if (attackRoleStandP <= 5 && UtilityC.instance.enemyTeam[attackRoleStandP - 1] != 0)
            {
                for (int i = 0; i < enemiesList.Count; i++)
                {
                    if (enemiesList[i].standPosition == attackRoleStandP && enemiesList[i].Hp>0)
                    {
                        defendRole = enemiesList[i];
                        foundFacingRole = true;
                        break;
                    }
                }
                if (!foundFacingRole)
                {
                    defendRole = AliveRole(enemiesList);
                }
            }
            else
            {
                // Back-row attackers and empty facing slots never look for a facing opponent.
                defendRole = AliveRole(enemiesList);
            }
        }
        else
        {
            if (attackRoleStandP <= 5 && UtilityC.instance.playerTeam[attackRoleStandP - 1] != 0)
            {
                for (int i = 0; i < playersList.Count; i++)
                {
                    if (playersList[i].standPosition == attackRoleStandP && playersList[i].Hp>0)
                    {
                        defendRole = playersList[i];
                        Debug.Log(defendRole.name);
                        foundFacingRole = true;
                        break;
                    }
                }
                if (!foundFacingRole)
                {
                    defendRole = AliveRole(playersList);
                }
            }
            else
            {
                defendRole = AliveRole(playersList);
            }
        }
        // Places the marker 0.1 world units below the chosen defender so the player can see the
        // target.
        defenderDownImg.gameObject.transform.position = new Vector3(defendRole.gameObject.transform.position.x,
            defendRole.gameObject.transform.position.y - 0.1f);
    }

    /// <summary>
    /// Returns the first role in list order with Hp above zero, or null when none is alive.
    /// </summary>
    RoleFightingPC AliveRole(List<RoleFightingPC> roleList)
    {
        RoleFightingPC aliveRole = null;
        Debug.Log("roles:" + roleList.Count + " Hp:" + roleList[0].Hp);
        for (int i = 0; i < roleList.Count; i++)
        {
            if (roleList[i].Hp > 0)
            {
                aliveRole = roleList[i];
                break;
            }
        }
        return aliveRole;
    }

    /// <summary>
    /// Builds the action panel for a player turn. The normal-attack button runs NormalAttack and
    /// then removes the panel. The gentle button gives up the turn. Each of the first four skill
    /// IDs turns on one skill button with its icon, its name from the skill table and a click
    /// handler. A null list leaves only the normal attack and gentle buttons, and entries after the
    /// fourth are ignored.
    /// </summary>
    void AddSkillPanel(int[] skills)
    {
        Transform skillPanelTrans = UtilityFunc.InitPrefab("Prefabs/SkillPanel", fightPlace);
        SkillPanelPC skillPanelPc = skillPanelTrans.GetComponent<SkillPanelPC>();


        // NormalAttack runs before the panel is destroyed, but the next turn only starts after the
        // RoundResult wait, so the panel is gone by then.
        skillPanelPc.normalAttackBtn.onClick.AddListener(() =>
        {
            NormalAttack();
            Destroy(skillPanelPc.gameObject);
        });
        // GentleWork gets the panel object and destroys it itself.
        skillPanelPc.gentleBtn.onClick.AddListener(() => { GentleWork(skillPanelPc.gameObject); });
        Skill[] jsonSkillArr = FileC.instance.jsonSkillArr;
        if (skills != null)
        {
            for (int i = 0; i < skills.Length; i++)
            {
                Debug.Log("skill " + i + " :" + skills[i]);
                // theSkillID is declared inside the loop, so each lambda below keeps its own ID
                // instead of the last value of i.
                int theSkillID = skills[i];
                Debug.Log("skill " + i + " :" + theSkillID);
                // The button slot follows the skill's index in the list, not its ID: the first
                // entry uses skill1Btn, the second skill2Btn, and so on.
                switch (i)
                {
                    case 0:
                        skillPanelPc.skill1Btn.gameObject.SetActive(true);
                        skillPanelPc.skill1Btn.onClick.AddListener(() => { UseSkill(theSkillID, skillPanelPc.gameObject); });
                        skillPanelPc.skill1bgImg.gameObject.SetActive(true);
                        skillPanelPc.skill1Btn.image.sprite = UtilityFunc.SkillSprite(theSkillID);
                        skillPanelPc.skill1Text.text = jsonSkillArr[theSkillID].name;
                        break;
                    case 1:
                        skillPanelPc.skill2Btn.gameObject.SetActive(true);
                        skillPanelPc.skill2Btn.onClick.AddListener(() => { UseSkill(theSkillID, skillPanelPc.gameObject);});
                        skillPanelPc.skill2bgImg.gameObject.SetActive(true);
                        skillPanelPc.skill2Btn.image.sprite = UtilityFunc.SkillSprite(theSkillID);
                        skillPanelPc.skill2Text.text = jsonSkillArr[theSkillID].name;
                        break;
                    case 2:
                        skillPanelPc.skill3Btn.gameObject.SetActive(true);
                        skillPanelPc.skill3Btn.onClick.AddListener(() => { UseSkill(theSkillID, skillPanelPc.gameObject);});
                        skillPanelPc.skill3bgImg.gameObject.SetActive(true);
                        skillPanelPc.skill3Btn.image.sprite = UtilityFunc.SkillSprite(theSkillID);
                        skillPanelPc.skill3Text.text = jsonSkillArr[theSkillID].name;
                        break;
                    case 3:
                        skillPanelPc.skill4Btn.gameObject.SetActive(true);
                        skillPanelPc.skill4Btn.onClick.AddListener(() => { UseSkill(theSkillID, skillPanelPc.gameObject);});
                        skillPanelPc.skill4bgImg.gameObject.SetActive(true);
                        skillPanelPc.skill4Btn.image.sprite = UtilityFunc.SkillSprite(theSkillID);
                        skillPanelPc.skill4Text.text = jsonSkillArr[theSkillID].name;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Picks the enemy's action. A skill is tried only when fightRound is a multiple of 4 and a
    /// roll passes. The chosen skill is used only if its mp field fits the attacker's Mp and it
    /// does not target allies; in every other case the enemy makes a normal attack.
    /// </summary>
    void EnemyAutoAttack()
    {
        // The integer Range excludes its upper bound, so range is 1 to 4, and range > 2 passes for
        // 3 or 4, which is half the time.
        int range = UnityEngine.Random.Range(1, 5);
        Debug.Log("敌方回合!2:::" + range + " fightround:" + fightRound);
        // fightRound rises on each side switch. When the enemies open, their phases have even
        // values (0, 2, 4, ...) and skills are possible at 0, 4, 8. When the players open, enemy
        // phases normally have odd values and fail this test, unless a side skipped for sleep
        // shifts the parity.
        if (attackRole.skillList != null && fightRound % 4 == 0 && range > 2)
        {
            int[] skills = attackRole.skillList;
            int index = UnityEngine.Random.Range(0, skills.Length);
            int skillId = skills[index];
            Skill skill = FileC.instance.jsonSkillArr[skillId];
            Debug.Log("敌方回合!3");
            // This compares the raw mp field, not the MpNeed total, and SkillWork never charges
            // enemies MP, so the test only limits which skill an enemy may use. Skills that target
            // allies are excluded here, which keeps enemies out of ChooseFriendToUseSkill, a
            // method that only offers player roles.
            if (skill.mp <= attackRole.Mp && !skill.tomate)
            {
                UseSkill(skillId, null);
            }
            else
            {
                NormalAttack();
            }
        }
        else
        {
            Debug.Log("敌方回合!4");
            NormalAttack();
        }
    }

    /// <summary>
    /// Resolves a basic attack on defendRole. The damage comes from HPChangeByNormal, a red tip and
    /// the passive effects follow, then the hit animation, the HP loss, the sound and the round
    /// check.
    /// </summary>
    void NormalAttack()
    {
        // Returns 0 while the defender's shield is up.
        int changeHP = HPChangeByNormal(attackRole, defendRole);
        float positionX = defendRole.transform.position.x;
        float positionY = defendRole.transform.position.y;
        ShowRoleTip("-" + changeHP, Color.red, new Vector3(positionX, positionY));
        // This runs before the HP subtraction below, so lifesteal here is based on the defender's
        // HP before this hit.
        HpChangeByPassive(false);
        int skillID = -1;
        List<RoleFightingPC> beSkilledRoles = new List<RoleFightingPC>();
        beSkilledRoles.Add(defendRole);
        // skillID -1 selects the enemy-hit effect and makes ShowSkillName skip the name banner.
        AnimationOfSkill(skillID, beSkilledRoles);
        defendRole.Hp -= changeHP;
        PlayAttackSound();
        // Every completed action ends here, and the coroutine decides whether the battle goes on.
        StartCoroutine(RoundResult());
    }

    /// <summary>
    /// Checks whether either side is wiped out, waits roundTime so tips and animations can play,
    /// and then ends the battle or passes the turn to the next role on the attacker's side. Both
    /// death checks are taken before the wait, so any change in HP during the wait is ignored.
    /// </summary>
    IEnumerator RoundResult()
    {
        bool isAllPlayerDead=true;
        bool isAllEnemyDead=true;
        for (int i = 0; i < playersList.Count; i++)
        {
            if (playersList[i].Hp > 0)
            {
                isAllPlayerDead = false;
                break;
            }
        }
        for (int i = 0; i < enemiesList.Count; i++)
        {
            if (enemiesList[i].Hp > 0)
            {
                isAllEnemyDead = false;
            }
        }

        // Both sides can be dead at once (for example from rebound or poison), and GameOverView
        // treats that draw as a win because it branches on the enemy flag.
        yield return new WaitForSeconds(roundTime);
        Debug.Log("一次攻击结束！");
        if (isAllEnemyDead || isAllPlayerDead)
        {
            Debug.Log("攻击结束！");
            GameOverView(isAllEnemyDead, isAllPlayerDead);
        }
        else
        {
            // Passes the side and stand point of the role that just acted, so NextRound starts
            // looking after that slot.
            NextRound(attackRole.type == RoleType.RoleTyeEnemy, attackRole.standPosition);
        }
    }

    /// <summary>
    /// Picks the next role on the same side to act. It takes the first role in list order that is
    /// alive and stands at a higher stand point than the one that just acted. List order follows
    /// stand points because AddRole adds roles in slot order. Each candidate scanned has its
    /// shield and sleep counters ticked down; poison ticks when the role acts. A sleeping
    /// candidate is skipped after its tick. When no role qualifies, the other side takes over.
    /// </summary>
    void NextRound(bool isEnemy, int preStandPosition)
    {
        bool roleCanMove = false;
        int roleIndex = 0;
        Debug.Log("Next round：" + fightRound);
        List<RoleFightingPC> roleList = isEnemy ? enemiesList : playersList;
        for (int i = 0; i < roleList.Count; i++)
        {
            RoleFightingPC roleToMove = roleList[i];
            // Only roles at a higher stand point than the last actor qualify, which moves the turn
            // through the side in slot order.
            if (roleToMove.Hp > 0 && roleToMove.standPosition > preStandPosition)
            {
                // A qualifying role loses one shield charge each time it is scanned, even if it
                // turns out to be asleep.
                if (roleToMove.Shield > 0)
                {
                    roleToMove.Shield--;
                }
                // A sleeping role uses one sleep charge and is passed over; the scan goes on to
                // the next slot. Each scan of a sleeping role lowers its count, so a side in which
                // every role is asleep does not stop the battle for good.
                if (roleToMove.Sleeping > 0)
                {
                    roleToMove.Sleeping--;
                }
                else
                {
                    roleIndex = i;
                    roleCanMove = true;
                    break;
                }
            }
        }
        if (roleCanMove)
        {
            if (isEnemy)
            {
                EnemiesRound(roleIndex);
            }
            else
            {
                PlayersRound(roleIndex);
            }
        }
        else
        {
            // No role left on this side: the other side takes over.
            ChangeTeamRound(!isEnemy);
        }
    }

    /// <summary>
    /// Switches sides. The counters were ticked on each role's own turn, so none is ticked here.
    /// It starts the new side from stand point 0 so every position qualifies. fightRound counts
    /// these switches and sets the enemy skill cadence. The persistent playerfightRound total
    /// rises by one on every switch.
    /// </summary>
    void ChangeTeamRound(bool isEnemyRound)
    {
        Debug.Log("change换round啦");
        fightRound++;
        // Roles of the side that just finished are only logged here; nothing in this loop changes
        // them.
        List<RoleFightingPC> roleList = isEnemyRound ? playersList : enemiesList;
        for (int i = 0; i < roleList.Count; i++)
        {
            RoleFightingPC aRole = roleList[i];
            Debug.Log(aRole.name + ":role:" + aRole.Sleeping);
        }
        // A lifetime count of side switches kept in PlayerPrefs, raised by one per switch.
        int totalFightRound = PlayerPrefs.GetInt("playerfightRound");
        PlayerPrefs.SetInt("playerfightRound", totalFightRound + 1);
        // Example: after the last player acts, NextRound(false, ...) finds no one, this method
        // runs with true, and NextRound(true, 0) starts the enemies at their first slot that can
        // act.
        NextRound(isEnemyRound, 0);
    }
    
    /// <summary>
    /// Given to the result dialog as its continue callback. It moves to the next entry in the
    /// chapter's fighter list, builds the enemy team from that entry and rebuilds both sides from
    /// scratch. Everything under fightPlace is deleted and every per-battle counter is reset before
    /// InitRoles and StartFighting run again.
    /// </summary>
    void NextLevel()
    {
        UtilityC.instance.preLevel++;
        int nowLevel = UtilityC.instance.preLevel;
        Txdy nowTxdy = FileC.instance.jsonTxdyArr[UtilityC.instance.preChapter];
        // preLevel was raised above, so this reads the fighter entry of the level now being
        // entered.
        string fighterString = UtilityFunc.StringToStringArray(nowTxdy.fighters)[nowLevel];
        UtilityC.instance.enemyTeam = UtilityFunc.EnemyTeamSort(fighterString);
        // Deleting the children removes the role objects, panels and dialogs at once; the lists
        // are then replaced so no old reference stays.
        UtilityFunc.DeleteAllChildren(fightPlace);
        playersList = null;
        enemiesList = null;
        playersList = new List<RoleFightingPC>();
        enemiesList = new List<RoleFightingPC>();
        attackRole = null;
        defendRole = null;
        fightRound = 0;
        gentleTimes = 0;
        gentleTimesSex = 0;
        // Players are rebuilt from the same playerTeam array, so the fighters start again as new
        // role objects.
        InitRoles();
        StartFighting();
    }

    /// <summary>
    /// Adds a battle entry to the record log when the battle took place at a place (prePlace &gt;
    /// 0). The text is a date prefix, the companions, an attempt phrase, the place name with the
    /// outcome and a closing sentence.
    /// </summary>
    void RecordAttackEvent(bool isWin)
    {
        if (UtilityC.instance.prePlace > 0)
        {
            Place place = FileC.instance.jsonPlaceArr[UtilityC.instance.prePlace];
            DbPlace dbPlace = UtilityFunc.PlaceByID(UtilityC.instance.prePlace);
            // The date comes from MonthAndDayByChinese and is followed by a separator.
            string eventString = UtilityFunc.MonthAndDayByChinese() + ",";
            int girlID = PlayerPrefs.GetInt("playergirlinteam");
            int boyID = PlayerPrefs.GetInt("playerboyinteam");
            // The companion IDs are stored in PlayerPrefs, and 0 means no companion in that slot.
            // With both at 0 a solo phrase is used; otherwise each stored companion's name is
            // listed.
            if (girlID == 0 && boyID == 0)
            {
                eventString += "你单枪匹马，";
            }
            else
            {
                eventString += "你携好友" + (girlID == 0 ? string.Empty : FileC.instance.jsonRoleArr[girlID].name + ",") +
                              (boyID == 0 ? string.Empty : FileC.instance.jsonRoleArr[boyID].name + ",");
            }
            // Only place levels 1 and 3 add an attempt phrase and, further down, a closing
            // sentence; other levels get neither.
            if (dbPlace.level == 1)
            {
                eventString += "第一次";
            }
            else if (dbPlace.level == 3)
            {
                eventString += "第三次";
            }
            string placeName = FileC.instance.jsonPlaceArr[UtilityC.instance.prePlace].name;
            eventString += "去攻打" + placeName + (isWin ? "成功." : "失败.");
            if (dbPlace.level == 1)
            {
                eventString += isWin ? "从此," + placeName + "臣服于你。" : "从此你与" + placeName + "结下梁子。";
            }
            else if (dbPlace.level == 3)
            {
                eventString += isWin ? placeName + "不得不臣服于你。" : "而且" + placeName + "与你结下深仇大恨。";
            }
            // The entry is titled with the place name.
            UtilityFunc.ShowAndAddRecord("攻打" + placeName, eventString, string.Empty);
        }
    }

    /// <summary>
    /// Ends the battle. A loss shows the result dialog with zero rewards and applies the honor
    /// penalty. A win rolls gold, money, experience and item drops, applies honor and career
    /// experience, records progress for the kind of battle that was fought and then shows the
    /// dialog. Every result, win or loss, adds one to the lifetime fight count first, and the gold
    /// roll below depends on it.
    /// </summary>
    void GameOverView(bool isEnemyDead, bool isPlayerDead)
    {
        Debug.Log("game over:" + (isEnemyDead ? "赢了" : "输了"));
        Debug.Log("1");
        // The new total decides the milestone gold bonuses below.
        int fightTimes = PlayerPrefs.GetInt("playerfightTimes") + 1;
        PlayerPrefs.SetInt("playerfightTimes", fightTimes);
        int playerLuck = PlayerPrefs.GetInt("playerluck");
        int totalExp = 0;
        int totalWxd = 0;
        int totalMoney = 0;
        string honorWords = string.Empty;
        int rongYu = 0;
        int maxLevel = 0;
        int totalLevel = 0;
        int getGold = 0;

        // One-on-one fights report the first enemy's ID and the outcome to RoleFight1v1 before the
        // normal result handling.
        if (UtilityC.instance.prePlace == WORDS.Preplace_Fight_1v1)
        {
            UtilityFunc.RoleFight1v1(enemiesList[0].ids, isEnemyDead);
        }
        
        // Loss branch: nothing is won, and it returns before any reward code.
        if (!isEnemyDead)
        {
            Transform resultDlgTrans = UtilityFunc.InitPrefab("Prefabs/FightResult", fightPlace);
            FightResultPC resultPc = resultDlgTrans.GetComponent<FightResultPC>();
            // The -100 honor penalty applies when prePlace is 0 or above; the dialog is still
            // shown when it is negative.
            if (UtilityC.instance.prePlace >= 0)
            {
                rongYu = -100;
                UtilityFunc.ChangeHonor(rongYu);
            }
            resultPc.InitView(false, getGold, totalMoney, totalExp, totalWxd, rongYu, honorWords,
                NextLevel, UtilityC.instance.prePlace==WORDS.Preplace_Fight_1v1);
            // Only place attacks that did not come from a goods button write a loss entry to the
            // record log.
            if (UtilityC.instance.prePlace > 0 && UtilityC.instance.preBtnGoods<0)
            {
                RecordAttackEvent(false);
            }
            return;
        }
        // Base gold is 0, 1 or 2. Milestones add more: a multiple of 9 adds 1, of 99 adds 10 and
        // of 999 adds 100. Example: fight 198 is a multiple of 9 and of 99, so it adds 11. Fight
        // 999 is a multiple of 9 and of 999 but not of 99, so it adds 101.
        getGold = UnityEngine.Random.Range(0, 3);
        getGold += fightTimes % 9 == 0 ? 1 : 0;
        getGold += fightTimes % 99 == 0 ? 10 : 0;
        getGold += fightTimes % 999 == 0 ? 100 : 0;
        // Rewards for each enemy: experience is level × 10, the WXD roll is 15 to 24 and money is
        // level × 2 to 4. Levels are also summed for honor and tracked as a maximum for the item
        // prize.
        for (int i = 0; i < enemiesList.Count; i++)
        {
            int enemyLevel = FileC.instance.jsonRoleArr[enemiesList[i].ids].level;
            totalExp += enemyLevel * 10;
            totalWxd += UnityEngine.Random.Range(15, 25);
            totalMoney += enemyLevel * UnityEngine.Random.Range(2, 5);
            Debug.Log("ids:" + enemiesList[i].ids + " level:" + enemyLevel + " exp:" + totalExp);
            totalLevel += enemyLevel;
            if (enemyLevel > maxLevel)
            {
                maxLevel = enemyLevel;
            }
        }
        UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsMoney, totalMoney);
        UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsWXD, totalWxd);
        UtilityFunc.ChangePointGoods(PointGoodsType.PointGoodsGold, getGold);
        Debug.Log("2");
        // Both gentle counters are capped at 10 before use. Since gentleTimesSex only rises
        // together with gentleTimes, it can never be the larger of the two.
        if (gentleTimes > 0)
        {
            if (gentleTimes > 10)
            {
                gentleTimes = 10;
            }
            if (gentleTimesSex > 10)
            {
                gentleTimesSex = 10;
            }
            UtilityFunc.ChangeLove(gentleTimesSex);
            honorWords = " 让对手" + gentleTimes + "招，声望+" + gentleTimes + "倍";
        }
        Debug.Log("3");
        // Each yielded turn adds one more multiple of the base honor. Example: enemy levels 5 and
        // 7 give totalLevel 12; with 3 yielded turns honor = 12 × 2 × 4 = 96.
        rongYu = totalLevel * 2 * (gentleTimes + 1);
        UtilityFunc.ChangeHonor(rongYu);
        bool playerLvUp = UtilityFunc.AddPlayerExp(totalExp);
        Debug.Log("4");
        // Career experience is totalLevel / 10 with integer division, so a total of 12 gives 1 and
        // a total under 10 gives 0.
        honorWords = CareerExpForWin(totalLevel / 10) + honorWords;
        Transform winDlgTrans = UtilityFunc.InitPrefab("Prefabs/FightResult", fightPlace);
        FightResultPC winResultPc = winDlgTrans.GetComponent<FightResultPC>();
        winResultPc.InitView(isEnemyDead, getGold, totalMoney, totalExp, totalWxd, rongYu, honorWords,
            NextLevel,UtilityC.instance.prePlace==WORDS.Preplace_Fight_1v1);
        Debug.Log("5");
        // Range(0, 5) gives 0 to 4, so this extra item drops one time in five.
        if (UnityEngine.Random.Range(0, 5) == 1)
        {
            winResultPc.AddGoods(WORDS.ID_jingshi,1);
        }
        int gotGoodsId = UtilityFunc.PrizeIDByEnemyData(totalLevel, maxLevel);
        winResultPc.AddGoods(gotGoodsId,1);
        if (UtilityC.instance.preChapter >= 0)
        {
            Txdy nowTxdy = FileC.instance.jsonTxdyArr[UtilityC.instance.preChapter];
            string[] fightStrings = UtilityFunc.StringToStringArray(nowTxdy.fighters);
            // The chapter's top item can drop only on its last level. The roll from 0 to 99 must
            // beat 65 - luck / 10; with luck 50 the threshold is 60, so 61 to 99 win, a 39%
            // chance.
            if (nowTxdy.topGoods > 0 &&
                (UnityEngine.Random.Range(0, 100) > 65 - playerLuck / 10) &&
                (UtilityC.instance.preLevel == fightStrings.Length - 1))
            {
                winResultPc.AddGoods(nowTxdy.topGoods,1);
            }
        }
        if (UtilityC.instance.preBtnGoods >= 0)
        {
            GoodsBtn goodsBtn = FileC.instance.jsonGoodsBtnArr[UtilityC.instance.preBtnGoods];
            // The count is Range(0, getNum), so 0 up to getNum - 1 items, and 0 is possible.
            winResultPc.AddGoods(goodsBtn.getID,UnityEngine.Random.Range(0,goodsBtn.getNum));
        }
        Debug.Log("8");
        // Progress goes to one source only, in this priority: a goods-button battle records
        // nothing, a place battle occupies the place, and a chapter battle moves the stored
        // chapter progress forward.
        if (UtilityC.instance.preBtnGoods >= 0)
        {
            Debug.Log("btnplace");
        }
        else if (UtilityC.instance.prePlace >= 0)
        {
            UtilityFunc.Occupy(UtilityC.instance.prePlace);
        }
        else if (UtilityC.instance.preChapter >= 0)
        {
            int currentChapter = UtilityC.instance.preChapter;
            int currentLevel = UtilityC.instance.preLevel;
            int recordChapter = PlayerPrefs.GetInt("playerTxdyChapter");
            int recordLevel = PlayerPrefs.GetInt("playerTxdyChapterLevel");
            // Progress advances only when this is the stored chapter and the level reached is at
            // or past the stored level, so replaying an earlier level changes nothing.
            if (currentChapter == recordChapter && currentLevel >= recordLevel)
            {
                Txdy txdy = FileC.instance.jsonTxdyArr[currentChapter];
                string[] fightStrings = UtilityFunc.StringToStringArray(txdy.fighters);
                // Clearing the last level moves the stored progress to level 0 of the next
                // chapter; any other level moves it to the following level.
                if (currentLevel == fightStrings.Length - 1)
                {
                    PlayerPrefs.SetInt("playerTxdyChapter", recordChapter + 1);
                    PlayerPrefs.SetInt("playerTxdyChapterLevel", 0);
                }
                else
                {
                    PlayerPrefs.SetInt("playerTxdyChapterLevel",currentLevel+1);
                }
                PlayerPrefs.Save();
            }
        }
        if (isEnemyDead && isPlayerDead)
        {
            Debug.Log("平局");
        }
        if (UtilityC.instance.prePlace > 0 && UtilityC.instance.preBtnGoods < 0)
        {
            RecordAttackEvent(true);
        }
        // A level-up refreshes the fight data and plays the level-up animation after the dialog
        // has been created.
        if (playerLvUp)
        {
            UtilityFunc.FightDataRefresh();
            UtilityFunc.LevelUpGif();
        }
    }

    /// <summary>
    /// Turns the career experience into a result line and adds it. The career code (0 to 6) and the
    /// group of the first enemy decide whether the amount is halved with integer division (5
    /// becomes 2). Code 0 halves against groups 0 and 7, code 1 always halves, code 2 halves
    /// against group 0, code 3 against groups 4 and 0, code 5 against any group but 2, and codes 4
    /// and 6 never halve.
    /// </summary>
    string CareerExpForWin(int exp)
    {
        string words = string.Empty;
        // Only the first enemy's group is checked, even when the enemy team mixes groups.
        int enemyGroup = enemiesList[0].group;
        switch (PlayerPrefs.GetInt("playercareer"))
        {
            case 0:
                if (enemyGroup == 0 || enemyGroup == 7)
                {
                    exp /= 2;
                    words = "对付普通老百姓或者动物，游侠经验减半.+" + exp;
                }
                else
                {
                    words = "游侠经验 +" + exp;
                }
                break;
            case 1:
                exp /= 2;
                words = "做买卖就做买卖，别打打杀杀，商业经验减半。+" + exp;
                break;
            case 2:
                if (enemyGroup == 0)
                {
                    exp /= 2;
                    words = "杀手也得爱护动物，杀手经验减半。+" + exp;
                }
                else
                {
                    words = "杀手经验 +" + exp;
                }
                break;
            case 3:
                if (enemyGroup == 4 || enemyGroup == 0)
                {
                    exp /= 2;
                    words = "打动物或者皇族，强盗经验减半。+" + exp;
                }
                else
                {
                    words = "强盗经验 +" + exp;
                }
                break;
            case 4:
                words = "皇族经验 +" + exp;
                break;
            case 5:
                if (enemyGroup != 2)
                {
                    exp /= 2;
                    words = "打魔教之人，正派经验减半.+" + exp;
                }
                else
                {
                    words = "正派经验 +" + exp;
                }
                break;
            case 6:
                words = "魔教经验 +" + exp;
                break;
            default:
                break;
        }
        
        // The halved amount is what gets added. An unknown career code adds the full amount and
        // returns an empty line.
        UtilityFunc.AddCareerExp(exp);
        return words;
    }


    /// <summary>
    /// Handler for the gentle button: the player gives up this role's turn. The yielded turn is
    /// counted for the win bonus, the panel is removed, a tip is shown above the attacker, and
    /// after roundTime the turn passes to the next player role. No damage is dealt and RoundResult
    /// does not run.
    /// </summary>
    void GentleWork(GameObject skillPanel)
    {
        gentleTimes++;
        // Counts separately when the stored player sex differs from the defender's; GameOverView
        // passes that count to ChangeLove.
        if (PlayerPrefs.GetInt("playersex") != defendRole.sex)
        {
            gentleTimesSex++;
        }
        Destroy(skillPanel);
        ShowRoleTip("让你一招又何妨！", Color.black, new Vector3(attackRole.transform.position.x, attackRole.transform.position.y));
        // Calls NextRound on the player side directly, which is valid only because this button
        // exists only on player panels.
        StartCoroutine(WaitWork(roundTime, () => { NextRound(false, attackRole.standPosition); }));
    }

    /// <summary>
    /// A callback with no arguments and no return value, run by WaitWork after its delay.
    /// </summary>
    private delegate void WaitDoing();

    /// <summary>
    /// Waits the given number of seconds and then runs the callback once.
    /// </summary>
    IEnumerator WaitWork(float time, WaitDoing waitDoing)
    {
        yield return new WaitForSeconds(time);
        waitDoing();
    }

    /// <summary>
    /// Level of a skill for the current attacker, looked up by role type: the player's own skill
    /// level, or the friend or enemy skill level for that role's ID. Any other type uses level 1.
    /// </summary>
    int SkillLevel(int skillID)
    {
        int level = 1;
        switch (attackRole.type)
        {
            case RoleType.RoleTyePlayer:
                level = UtilityFunc.PlayerSkillLevel(skillID);
                break;
            case RoleType.RoleTyeFriend:
                level = UtilityFunc.FriendSkillLevel(attackRole.ids, skillID);
                break;
            case RoleType.RoleTyeEnemy:
                level = UtilityFunc.EnemySkillLevel(attackRole.ids, skillID);
                break;
            default:
                break;
        }
        return level;
    }

    /// <summary>
    /// Extra multiplier that every skill formula applies; it always returns 1 now, so it leaves
    /// results as they are.
    /// </summary>
    float SkillExtraAddPercent(int skillID)
    {
        return 1f;
    }

    /// <summary>
    /// Checks MP and resolves the targets for a skill. Player-side casters with too little MP get a
    /// tip, and the panel stays so they can choose again. Skills with toAll hit every living role
    /// of the side they aim at. A single-target skill for allies opens ChooseFriendToUseSkill, and
    /// any other single-target skill hits defendRole.
    /// </summary>
    void UseSkill(int skillID, GameObject skillPanel)
    {
        Debug.Log("使用武学ID:" + skillID);
        // Enemies skip this check, and SkillWork does not charge them either.
        if (attackRole.Mp < MpNeed(skillID)&&attackRole.type!=RoleType.RoleTyeEnemy)
        {
            UtilityFunc.ShowTipTextNobg("内力不足！");
        }
        else
        {
            Debug.Log("can use");
            Skill skill = FileC.instance.jsonSkillArr[skillID];
            List<RoleFightingPC> roleInSkillList = new List<RoleFightingPC>();
            // Which side counts as "mate" depends on the caster: for an enemy, a skill aimed at
            // allies hits enemiesList, and for a player it hits playersList. Only living roles are
            // included.
            if (skill.toAll)
            {
                if (attackRole.type == RoleType.RoleTyeEnemy)
                {
                    if (!skill.tomate)
                    {
                        for (int i = 0; i < playersList.Count; i++)
                        {
                            if (playersList[i].Hp > 0)
                            {
                                roleInSkillList.Add(playersList[i]);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < enemiesList.Count; i++)
                        {
                            if (enemiesList[i].Hp > 0)
                            {
                                roleInSkillList.Add(enemiesList[i]);
                            }
                        }                      
                    }
                }
                else
                {
                    if (skill.tomate)
                    {
                        for (int i = 0; i < playersList.Count; i++)
                        {
                            if (playersList[i].Hp > 0)
                            {
                                roleInSkillList.Add(playersList[i]);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < enemiesList.Count; i++)
                        {
                            if (enemiesList[i].Hp > 0)
                            {
                                roleInSkillList.Add(enemiesList[i]);
                            }
                        }
                    }
                }
                SkillWork(skillID, roleInSkillList);
            }
            else
            {
                if (skill.tomate)
                {
                    // The player picks the target in a separate overlay, and SkillWork runs only
                    // after that click.
                    ChooseFriendToUseSkill(skillID);
                }
                else
                {
                    roleInSkillList.Add(defendRole);
                    SkillWork(skillID, roleInSkillList);                    
                }
            }
            Debug.Log("武学使用收工");
            // The panel is destroyed right away, also when the ally chooser was opened, so that
            // overlay is then the only way to continue the turn. Enemy calls pass null.
            if(skillPanel!=null)
            {
                Destroy(skillPanel);
            }
        }
    }

    /// <summary>
    /// Puts a faint full-screen layer under the "View" object and a choose button over each living
    /// player role. Clicking a button runs SkillWork on that one role and destroys the layer
    /// together with all its buttons.
    /// </summary>
    void ChooseFriendToUseSkill(int skillID)
    {
        Debug.Log("传递ID：" + skillID);
        GameObject shadowBgFab = Resources.Load<GameObject>("Prefabs/FullScreenBg");
        Transform bgTrans = Instantiate(shadowBgFab.transform, GameObject.Find("View").transform);
        Image bgImg = bgTrans.GetComponent<Image>();
        // Only the alpha is changed, to 0.1; the prefab's color is kept.
        bgImg.color = new Color(bgImg.color.r, bgImg.color.g, bgImg.color.b, 0.1f);

        for (int i = 0; i < playersList.Count; i++)
        {
            if (playersList[i].Hp > 0)
            {
                playersList[i].ShowChooseOutline();
                // A new one-role list is made on each pass, so each button's handler keeps its own
                // target.
                List<RoleFightingPC> roles = new List<RoleFightingPC>();
                roles.Add(playersList[i]);
                GameObject fab = Resources.Load<GameObject>("Prefabs/RoleChoose");
                Transform roleChooseTrans = Instantiate(fab.transform,
                    new Vector3(playersList[i].transform.position.x,playersList[i].transform.position.y), Quaternion.identity, bgTrans);
                RoleChoosePC roleChoosePC = roleChooseTrans.GetComponent<RoleChoosePC>();
                roleChoosePC.btn.onClick.AddListener(() =>
                {
                    SkillWork(skillID,roles);
                    Destroy(bgTrans.gameObject);
                });
            }
        }
    }
    /// <summary>
    /// Applies a skill to the chosen targets through the effect method for its fight type, then
    /// does what every skill needs afterwards: MP cost, passive effects, sound, animation and the
    /// round check. A fight type with no case here still gets these steps but changes no stats.
    /// </summary>
    void SkillWork(int skillID,List<RoleFightingPC> beSkilledRoles)
    {
        Debug.Log("武学正式工作：" + skillID);
        Skill skill = FileC.instance.jsonSkillArr[skillID];
        switch (skill.fightType)
        {
            case SkillFightType.SkillFTAddDefend:
                SkillAddDefend(skillID, beSkilledRoles);
                break;
            case SkillFightType.SkillFTAddHP:
                SkillAddHP(skillID, beSkilledRoles);
                break;
            case SkillFightType.SkillFTAttack:
                SkillAttack(skillID, beSkilledRoles);
                break;
            case SkillFightType.SkillFTDrug:
                SkillDrug(skillID, beSkilledRoles);
                break;
            case SkillFightType.SkillFTReduceDefend:
                SkillReduceDefend(skillID, beSkilledRoles);
                break;
            case SkillFightType.SkillFTShield:
                SkillShield(skillID, beSkilledRoles);
                break;
            case SkillFightType.SkillFTSleep:
                SkillSleep(skillID, beSkilledRoles);
                break;
            case SkillFightType.SkillAddAttack:
                SkillAddAttack(skillID, beSkilledRoles);
                break;
            case SkillFightType.SkillReduceAttack:
                SkillReduceAttack(skillID, beSkilledRoles);
                break;
            case SkillFightType.SkillSpecial:
                SkillSpecial(skillID,beSkilledRoles);
                break;
            default:
                break;
        }
        bool toMate = FileC.instance.jsonSkillArr[skillID].tomate;
        // Only player-side casters pay, and they pay the full MpNeed total.
        if (attackRole.type != RoleType.RoleTyeEnemy)
        {
            attackRole.Mp -= MpNeed(skillID);
        }
        // This runs after the effect, so lifesteal reads the defender's HP after the skill's
        // damage; skills aimed at allies turn off lifesteal and rebound.
        HpChangeByPassive(toMate);
        PlayAttackSound(skillID);
        AnimationOfSkill(skillID, beSkilledRoles);
        // Ends the action the same way NormalAttack does.
        StartCoroutine(RoundResult());
    }

    /// <summary>
    /// Applies the attacker's passive effects after an action. Lifesteal heals by blood% of the
    /// defender's current HP: 400 HP with blood 10 gives 40. Poison on the attacker costs its
    /// stored drugHP and uses one charge. Rebound makes a luck roll and costs the attacker rebound%
    /// of its originHP.
    /// </summary>
    void HpChangeByPassive(bool toMate)
    {
        float attackX = attackRole.transform.position.x;
        float attackY = attackRole.transform.position.y;
        // Lifesteal needs a living defender and a hit aimed at an enemy.
        if (defendRole.Hp>0 && !toMate && attackRole.blood > 0)
        {
            int bloodChange = (int) (defendRole.Hp * (float) attackRole.blood / 100f);
            ShowRoleTip("吸血 +" + bloodChange, Color.green, new Vector3(attackX,attackY));
            attackRole.Hp += bloodChange;
        }
        // Poison ticks here, once for each action the poisoned role takes as attacker; a role that
        // never acts keeps its charges.
        if (attackRole.Druging > 0)
        {
            attackRole.Hp -= attackRole.drugHP;
            ShowRoleTip("中毒 -" + attackRole.drugHP, Color.red, new Vector3(attackX, attackY));
            attackRole.Druging--;
        }
        if (defendRole.rebound > 0 && defendRole.Hp >0 && !toMate)
        {
            // The roll is 1 to 100 and must be below the defender's luck, so luck 30 triggers on 1
            // to 29, a 29% chance.
            int rate = UnityEngine.Random.Range(1, 101);
            if (rate < defendRole.luck)
            {
                // Example: attacker originHP 500 and rebound 20 give 100 damage, whatever the size
                // of the hit.
                int reboundHp = (int) (attackRole.originHP * (float) defendRole.rebound / 100f);
                ShowRoleTip("反伤 -" + reboundHp, Color.red,new Vector3(attackX, attackY));
                attackRole.Hp -= reboundHp;
            }
        }
    }

    /// <summary>
    /// Base damage of one hit, used by normal attacks and as the base for attack, poison and sleep
    /// skills. An active shield returns 0. Otherwise damage = 20 × attack / defend, plus 2 for each
    /// point of attack above defense, plus 10% of attack, plus the square root of attack. The
    /// defender's reduceAttackedHP then lowers it by that percent.
    /// </summary>
    int HPChangeByNormal(RoleFightingPC attacker, RoleFightingPC defender)
    {
        if (defender.Shield > 0)
        {
            return 0;
        }
        int damage = 0;
        int attackerAttack = attacker.Attack;
        int defenderDefend = defender.Defend;
        // Both extra parts are truncated on their own: attack 40 gives 4 + 6 = 10.
        int extraHP = (int) (attackerAttack * 0.1f) + (int) Mathf.Sqrt(attackerAttack);
        float attackPercent = 20f;
        float extraPercent = 2f;
        // Example: attack 100, defend 50 gives chaP 40, a difference bonus of 2 × 50 = 100, and
        // extraHP 10 + 10 = 20, for 160 in total.
        float chaP = attackPercent * attackerAttack / defenderDefend;
        float chaChaP = 0f;
        // The difference bonus counts only when attack exceeds defense; attack 40 against 80 gives
        // 10 + 0 + 10 = 20.
        if (attackerAttack > defenderDefend)
        {
            chaChaP = extraPercent*(attackerAttack - defenderDefend);
        }
        damage = (int) (chaChaP + chaP) + extraHP;
        // reduceAttackedHP is a percent: 25 turns 160 into 120.
        if (defender.reduceAttackedHP>0)
        {
            damage = (int) (damage * ((100 - defender.reduceAttackedHP) / 100f));
        }
        // A negative result becomes 1, while a result of exactly 0 stays 0.
        if (damage < 0)
        {
            damage = 1;
        }
        return damage;
    }

    /// <summary>
    /// MP cost of a skill for the current attacker: 10 per star, plus 5 per skill level, plus 10,
    /// plus the skill's own mp field when it is positive. Example: mp 20, star 2, level 3 gives 20
    /// + 20 + 15 + 10 = 65. A zero or negative mp field is left out.
    /// </summary>
    int MpNeed(int skillID)
    {
        int level = SkillLevel(skillID);
        Skill skill = FileC.instance.jsonSkillArr[skillID];
        int mp= 0;
        if (skill.mp > 0)
        {
            mp = skill.mp + skill.star * 10 + level * 5 + 10;
        }
        else
        {
            mp = skill.star * 10 + level * 5 + 10;
        }
        return mp;
    }

    void SkillSpecial(int skillID, List<RoleFightingPC> skilledRoles)
    {
        
    }

    /// <summary>
    /// Each target takes the normal hit scaled by the skill's basic percent plus add percent for
    /// each level above 1.
    /// </summary>
    void SkillAttack(int skillID, List<RoleFightingPC> skilledRoles)
    {
        Debug.Log("0物理攻击");
        for (int i = 0; i < skilledRoles.Count; i++)
        {
            RoleFightingPC roleBeAttacked = skilledRoles[i];
            Skill skill = FileC.instance.jsonSkillArr[skillID];
            int level = SkillLevel(skillID);
            int addHp = HPChangeByNormal(attackRole, roleBeAttacked);
            Debug.Log("level:" + level + " nhP:" + addHp);
            // Example: base 160, basic 50, add 10, level 3 gives 160 × 170 / 100 = 272.
            int realHP = (int) (addHp * (100f + skill.basic + skill.add * (level - 1)) / 100f);
            Debug.Log("realhp:" + realHP);
            int dHP = (int) (realHP * SkillExtraAddPercent(skillID));
            Debug.Log("dHP:" + dHP);
            float posiX = roleBeAttacked.transform.position.x;
            float posiY = roleBeAttacked.transform.position.y;
            ShowRoleTip("-" + dHP, Color.red,new Vector3(posiX,posiY));
            
            roleBeAttacked.Hp -= dHP;
        }
    }

    /// <summary>
    /// Deals a part of the normal hit now and poisons each target for later turns. The hit is
    /// scaled by the attacker's useDrug + 10 percent: base 160 with useDrug 20 gives 48.
    /// </summary>
    void SkillDrug(int skillID, List<RoleFightingPC> skilledRoles)
    {
        for (int i = 0; i < skilledRoles.Count; i++)
        {
            RoleFightingPC roleBeAttacked = skilledRoles[i];
            Skill skill = FileC.instance.jsonSkillArr[skillID];
            int level = SkillLevel(skillID);
            int dHp =
                (int)
                (HPChangeByNormal(attackRole, roleBeAttacked) * (attackRole.useDrug + 10) / 100f *
                 SkillExtraAddPercent(skillID));
            float posiX = roleBeAttacked.transform.position.x;
            float posiY = roleBeAttacked.transform.position.y;
            ShowRoleTip("-" + dHp, Color.red,new Vector3(posiX,posiY));
            // The same amount is stored as the damage of each poison tick, which HpChangeByPassive
            // takes when the target next acts as attacker.
            roleBeAttacked.drugHP = dHp;
            // Duration is basic + level / 3 with integer division: basic 2 and level 5 give 3
            // charges. Casting again replaces both the amount and the count.
            roleBeAttacked.Druging = skill.basic + level / 3;
            roleBeAttacked.Hp -= dHp;
        }
    }

    /// <summary>
    /// Multiplies each target's current Defend by 100 - basic - add × (level - 1) percent. Example:
    /// basic 20, add 5, level 3 leave 70%. The cut works on the current value, so two casts leave
    /// 49%, and the tip shows the percent kept.
    /// </summary>
    void SkillReduceDefend(int skillID, List<RoleFightingPC> skilledRoles)
    {
        for (int i = 0; i < skilledRoles.Count; i++)
        {
            RoleFightingPC roleBeSkilled = skilledRoles[i];
            Skill skill = FileC.instance.jsonSkillArr[skillID];
            int level = SkillLevel(skillID);
            float newPercent = (100 - skill.basic - (level - 1) * skill.add) * SkillExtraAddPercent(skillID);
            roleBeSkilled.Defend = (int) (newPercent / 100f * roleBeSkilled.Defend);
            ShowRoleTip("减防" + (int) newPercent + "%", Color.red,new Vector3(roleBeSkilled.transform.position.x, roleBeSkilled.transform.position.y));
        }
    }

    /// <summary>
    /// Same formula as SkillReduceDefend, applied to Attack; casts compound the same way.
    /// </summary>
    void SkillReduceAttack(int skillID, List<RoleFightingPC> skilledRoles)
    {
        for (int i = 0; i < skilledRoles.Count; i++)
        {
            RoleFightingPC roleBeSkilled = skilledRoles[i];
            Skill skill = FileC.instance.jsonSkillArr[skillID];
            int level = SkillLevel(skillID);
            float newPercent = (100 - skill.basic - (level - 1) * skill.add) * SkillExtraAddPercent(skillID);
            roleBeSkilled.Attack = (int) (newPercent / 100f * roleBeSkilled.Attack);
            ShowRoleTip("减攻" + (int) newPercent + "%", Color.red, new Vector3(roleBeSkilled.transform.position.x, roleBeSkilled.transform.position.y));
        }
    }

    /// <summary>
    /// Puts each target to sleep for basic + level / 3 turns and deals 30% of a normal hit.
    /// NextRound uses up one sleep charge each time it passes over the role.
    /// </summary>
    void SkillSleep(int skillID, List<RoleFightingPC> skilledRoles)
    {
        for (int i = 0; i < skilledRoles.Count; i++)
        {
            RoleFightingPC roleBeAttacked = skilledRoles[i];
            Skill skill = FileC.instance.jsonSkillArr[skillID];
            int level = SkillLevel(skillID);
            float weakPercent = 0.3f;
            // This sets the count instead of adding to it, so casting again replaces any remaining
            // sleep.
            roleBeAttacked.Sleeping = skill.basic + level / 3;
            Debug.Log("besleep:" + roleBeAttacked.Sleeping);
            // The hit is computed after sleep is set, but a shield still makes it 0.
            int dHp =
                (int)
                (HPChangeByNormal(attackRole, roleBeAttacked) * weakPercent * SkillExtraAddPercent(skillID));
            float posiX = roleBeAttacked.transform.position.x;
            float posiY = roleBeAttacked.transform.position.y;
            ShowRoleTip("眩晕 -" + dHp, Color.red,new Vector3(posiX,posiY));
            roleBeAttacked.Hp -= dHp;
        }
    }

    /// <summary>
    /// Multiplies each target's current Defend by 100 + basic + add × (level - 1) percent. Example:
    /// basic 20, add 5, level 3 gives 130%, and repeated casts stack on the value they find.
    /// </summary>
    void SkillAddDefend(int skillID, List<RoleFightingPC> skilledRoles)
    {
        for (int i = 0; i < skilledRoles.Count; i++)
        {
            RoleFightingPC roleBeSkilled = skilledRoles[i];
            Skill skill = FileC.instance.jsonSkillArr[skillID];
            int level = SkillLevel(skillID);
            float newPercent = (100 + skill.basic + (level - 1) * skill.add) * SkillExtraAddPercent(skillID);
            roleBeSkilled.Defend = (int) (newPercent / 100f * roleBeSkilled.Defend);
            ShowRoleTip("加防" + (int) newPercent + "%", Color.green,new Vector3(roleBeSkilled.transform.position.x, roleBeSkilled.transform.position.y));
        }
    }

    /// <summary>
    /// Same as SkillAddDefend but on Attack, with the same stacking.
    /// </summary>
    void SkillAddAttack(int skillID, List<RoleFightingPC> skilledRoles)
    {
        for (int i = 0; i < skilledRoles.Count; i++)
        {
            RoleFightingPC roleBeSkilled = skilledRoles[i];
            Skill skill = FileC.instance.jsonSkillArr[skillID];
            int level = SkillLevel(skillID);
            float newPercent = (100 + skill.basic + (level - 1) * skill.add) * SkillExtraAddPercent(skillID);
            roleBeSkilled.Attack = (int) (newPercent / 100f * roleBeSkilled.Attack);
            ShowRoleTip("加攻" + (int) newPercent + "%", Color.green,new Vector3(roleBeSkilled.transform.position.x, roleBeSkilled.transform.position.y));
        }
    }

    /// <summary>
    /// Heals each target by a percent of its originHP: basic plus add for each level above 1.
    /// </summary>
    void SkillAddHP(int skillID, List<RoleFightingPC> skilledRoles)
    {
        for (int i = 0; i < skilledRoles.Count; i++)
        {
            RoleFightingPC roleBeSkilled = skilledRoles[i];
            Skill skill = FileC.instance.jsonSkillArr[skillID];
            int level = SkillLevel(skillID);
            // Example: originHP 500, basic 10, add 2, level 4 gives 500 × 16 / 100 = 80.
            int addHp =
                (int)
                (roleBeSkilled.originHP * SkillExtraAddPercent(skillID) * (skill.basic + skill.add * (level - 1)) /
                 100f);
            roleBeSkilled.Hp += addHp;
            Debug.Log("加血：" + addHp + " skillID:" + skillID + " level:" + level + " basic:" + skill.basic);
            ShowRoleTip("治疗 +" + addHp, Color.green,new Vector3(roleBeSkilled.transform.position.x, roleBeSkilled.transform.position.y));
        }
    }

    /// <summary>
    /// Gives each target basic + add × (level - 1) shield charges. While charges remain,
    /// HPChangeByNormal returns 0 for that role, and NextRound uses one charge each time it scans
    /// the role.
    /// </summary>
    void SkillShield(int skillID, List<RoleFightingPC> skilledRoles)
    {
        for (int i = 0; i < skilledRoles.Count; i++)
        {
            RoleFightingPC roleBeSkilled = skilledRoles[i];
            Skill skill = FileC.instance.jsonSkillArr[skillID];
            int level = SkillLevel(skillID);
            // The count is replaced, not added to.
            roleBeSkilled.Shield = skill.basic + skill.add * (level - 1);
        }
    }

    /// <summary>
    /// Shows floating text at a world position, parented to the object named "View".
    /// </summary>
    void ShowRoleTip(string tipString, Color wordsColor, Vector3 position)
    {
        Transform viewTrans= GameObject.Find("View").transform;
        GameObject fab = Resources.Load<GameObject>("Prefabs/RoleAddText");
        Transform thisTip = Instantiate(fab.transform,position,Quaternion.identity,viewTrans);
        RoleAddTextPC roleText = thisTip.GetComponent<RoleAddTextPC>();
        roleText.initView(tipString,wordsColor);
    }

    /// <summary>
    /// Plays the sound for an action; -1 means a normal attack. For a skill the sound first follows
    /// the weapon type, and then support fight types (healing, MP, shield, defense and attack
    /// gains) replace it with their own sound.
    /// </summary>
    void PlayAttackSound(int skillID=-1)
    {
        if (skillID < 0)
        {
            UtilityFunc.PlayGameSound("Sounds/attack");
        }
        else
        {
            Skill skill = FileC.instance.jsonSkillArr[skillID];
            string soundFilePath=string.Empty;
            switch (skill.type2)
            {
                case SkillType2.SkillType2Fist:
                    soundFilePath = "Sounds/fist";
                    break;
                case SkillType2.SkillType2Sword:
                    soundFilePath = "Sounds/sword";
                    break;
                case SkillType2.SkillType2Stick:
                   soundFilePath = "Sounds/stick";
                    break;
                default:
                   soundFilePath = "Sounds/attack";
                    break;
            }
            // This second switch runs after the weapon one, so its sound wins for the fight types
            // it lists.
            switch (skill.fightType)
            {
                case SkillFightType.SkillFTAddHP:
                    soundFilePath = "Sounds/Add";
                    break;
                case SkillFightType.SkillAddMp:
                    soundFilePath = "Sounds/Add";
                    break;
                case SkillFightType.SkillFTShield:
                    soundFilePath = "Sounds/Shield";
                    break;
                case SkillFightType.SkillFTAddDefend:
                    soundFilePath = "Sounds/Add";
                    break;
                case SkillFightType.SkillAddAttack:
                    soundFilePath = "Sounds/Add";
                    break;
                default:
                    break;
            }
            UtilityFunc.PlayGameSound(soundFilePath);
        }
    }
    /// <summary>
    /// Plays the hit effect on each target and makes the attacker and every target bounce 0.05
    /// world units and back over 0.5 s, then shows the skill name. A negative skill ID uses the
    /// effect for hits on enemies.
    /// </summary>
    void AnimationOfSkill(int skillID, List<RoleFightingPC> beSkilledRoles)
    {
        Vector3 attackerPosition = attackRole.gameObject.transform.position;
        // Enemies stand above the centre line, so an enemy attacker dips down and a player
        // attacker rises.
        float offsetY = (attackRole.type == RoleType.RoleTyeEnemy) ? -0.05f : 0.05f;
        GifType gifType;
        if (skillID >= 0)
        {
            gifType = FileC.instance.jsonSkillArr[skillID].tomate ? GifType.GifTypeSkillToMate : GifType.GifTypeSkillToEnemy;
        }
        else
        {
            gifType = GifType.GifTypeSkillToEnemy;
        }

        for (int i = 0; i < beSkilledRoles.Count; i++)
        {
            Vector3 targetPosition = beSkilledRoles[i].gameObject.transform.position;
            GifImage(gifType, targetPosition,fightPlace, skillID);
            // DOPath goes to the offset point and back to the starting position in a straight
            // line, so the role ends where it started.
            beSkilledRoles[i].transform.DOPath(new Vector3[]
            {
                new Vector3(targetPosition.x, targetPosition.y + offsetY), targetPosition
            }, 0.5f, PathType.Linear, PathMode.Full3D);
        }
        attackRole.transform.DOPath(new Vector3[]
        {
            new Vector3(attackerPosition.x, attackerPosition.y + offsetY), attackerPosition
        }, 0.5f, PathType.Linear, PathMode.Full3D);
        ShowSkillName(skillID);
    }

    /// <summary>
    /// Shows the skill name banner under fightPlace for roundTime; normal attacks (negative IDs)
    /// get none.
    /// </summary>
    void ShowSkillName(int skillID)
    {
        if (skillID < 0)
        {
            return;
        }
        GameObject words = Resources.Load<GameObject>("Prefabs/FightWords");
        Transform wordsTrans = Instantiate(words.transform, fightPlace);
        FightWordsPC wordsPc = wordsTrans.GetComponent<FightWordsPC>();
        wordsPc.InitView(skillID,roundTime);
    }

    /// <summary>
    /// Effect animations, each with its own sprite prefix and frame count in GifImage.
    /// </summary>
    enum GifType
    {
        GifTypeSkillToEnemy,
        GifTypeDead,
        GifTypeSkillToMate
    }

    /// <summary>
    /// Creates an effect image at the position and starts its frame loop. The type decides the
    /// frame count and the sprite name prefix, and the skillID parameter does not affect the
    /// result.
    /// </summary>
    void GifImage(GifType type, Vector3 position,Transform parent,int skillID=0)
    {
        GameObject gifFab = Resources.Load<GameObject>("Prefabs/GifImage");
        Transform gifTrans = Instantiate(gifFab.transform, position, Quaternion.identity, parent);
        Image image = gifTrans.GetComponent<Image>();
        // These defaults stay only for a type with no case in the switch.
        int amount = 1;
        string preString = string.Empty;
        switch (type)
        {
            case GifType.GifTypeDead:
                amount = 8;
                preString = "die";
                break;
            case GifType.GifTypeSkillToEnemy:
                amount = 6;
                preString = "nskill";
                break;
            case GifType.GifTypeSkillToMate:
                amount = 7;
                preString = "mskill";
                break;
            default:
                break;
        }
        StartCoroutine(ChangeImage(image, 0, amount, preString));
    }

    /// <summary>
    /// Shows one frame, loaded from "Images/Gif/" plus the prefix and frame index, waits, then
    /// starts the next frame in a new coroutine. After the last frame it destroys the image.
    /// </summary>
    IEnumerator ChangeImage(Image image, int picIndex, int picAmount, string preString)
    {
        image.sprite =
            Resources.Load<Sprite>("Images/Gif/" + preString + picIndex);
        // Each frame lasts roundTime / (frames + 1). Six frames give 1.5 / 7 ≈ 0.21 s each, about
        // 1.29 s in all, so the effect ends inside the 1.5 s round wait.
        yield return new WaitForSeconds(roundTime/(picAmount+1));
        if (picIndex >= picAmount - 1)
        {
            Destroy(image.gameObject);
        }
        else
        {
            StartCoroutine(ChangeImage(image, picIndex + 1, picAmount, preString));
        }
    }
}
