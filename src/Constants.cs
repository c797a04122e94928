/*
 * Gathers the game's fixed values in one place: numeric limits and flags, key strings, scene
 * names, data file names, resource paths, and table and column names, plus the enums and one
 * delegate type that other code shares. WORDS holds only const fields, so it keeps no state and
 * has nothing that must be called in any order. Each use of a const is replaced by its value when
 * the referencing code is compiled. The enums number their members implicitly from zero, except
 * where a member sets its value explicitly, and that numbering decides the integer each member
 * converts to.
 */
using UnityEngine;

public class WORDS{
	//int
	public const int Pref_Bool_True=1;
	public const int Pref_Bool_False=0;
	public const int Friend_upSkill_Levels=10;
	public const int Exp_get_per_level=10;
	public const int WXD_need_per_level=100;

	public const int ID_flower=47;
	public const int ID_wine=46;
	public const int ID_jingshi=55;
	/// <summary>
	/// Upper bounds for levels and counts. Each is a plain int, so nothing here enforces it, and
	/// the code comparing against it decides whether the bound itself can be reached.
	/// </summary>
	public const int Top_skill_level=10;
	public const int Top_Chapter_ids=12;
	public const int Top_role_level=200;
	public const int Top_friend_level=200;
	public const int Top_career_level=10;
	public const int Top_potencial=10;
	/// <summary>
	/// Negative, as is Preplace_Fight_1v1 below, so neither can equal a zero-or-greater id.
	/// </summary>
	public const int Role_Player_ID=-1;
	public const int Career_place_shaolin=6;
	
	public const int SaoDang_Money=150;

	public const int Equip_perStar_price=50;
	public const int Value_sex_male=0;
	public const int Value_sex_female=1;
	public const int Value_none_inTeam=0;

	public const int Open_store_money_perStar=10000;
	public const int Open_store_getGold_perStar=30;
	public const int Open_store_getExp_perStar=1000;
	public const int Quit_JH_honor=1000;
	
	public const int Place_Open_store_ok=1;
	public const int Place_Open_store_no=0;
	
	public const int Place_occupy_ok=1;
	public const int Place_occupy_no=0;
	
	public const int Preplace_Fight_1v1=-2;
	/// <summary>
	/// Save slot bounds span 0 to 3. Whether 3 is itself a usable index depends on whether callers
	/// compare with &lt; or &lt;=.
	/// </summary>
	public const int Playerfile_startIndex=0;
	public const int Playerfile_MaxIndex=3;

	//float
	public const float standarHeight=1024f;
	//pref_key
	public const string pre_file_index="prefileindex";
	public const string DB_exist="DB_exist";
	

	public const string PreString_playerfile_db="herodb";
	public const string PreString_playerfile_txt="herotxt";
	/// <summary>
	/// Holds the literal four-letter text "null", not a null reference, so a string variable
	/// holding C# null does not equal it. Friend_nickname_null has the same text, so the two
	/// compare equal.
	/// </summary>
	public const string String_null="null";
	public const string Friend_nickname_null="null";
	//可加消息
	public const string Tag_AddThing="AddThing";
	public const string Fight_saying="fightsaying";
	public const string player_girl_inTeam="playergirlinteam";
	public const string player_boy_inTeam="playerboyinteam";
	public const string player_storyIndex="playerstoryindex";
	public const string player_quit_JH="playerquitJH";
	//可加buff
	public const string player_buff_attack_round="playerbuffattackround";
	public const string player_buff_attack_percent="playerbuffattackpercent";
	public const string player_buff_defend_round="playerbuffdefendround";
	public const string player_buff_defend_percent="playerbuffdefendpercent";
	
	/// <summary>
	/// Any lookup sees a key's string value, not its identifier. player_necklace holds
	/// "playernacklace" and player_teamWork holds "playerteamteamWork", so renaming an identifier
	/// leaves the key unchanged, but editing the text makes a different key.
	/// </summary>
	public const string player_money="playermoney";
	public const string player_gold="playergold";
	public const string player_WXD="playerWXD";
	public const string player_love="playerlove";
	public const string player_teamWork="playerteamteamWork";
	public const string player_career="playercareer";
	public const string player_career_exp="playercareerexp";
	public const string player_career_level="playercareerlevel";
	public const string player_career_place="playercareerplace";
	public const string player_TxdyChapter="playerTxdyChapter";
	public const string player_TxdyChapterLevel="playerTxdyChapterLevel";
	
	public const string player_fightRound="playerfightRound";
	public const string player_fightTimes="playerfightTimes";

	public const string player_born="playerborn";
	public const string player_name="playername";
	public const string player_family_name="playerfamilyname";
	public const string player_own_name="playerownname";
	public const string player_level="playerlevel";
	public const string player_exp="playerexp";
	public const string player_sex="playersex";
	public const string player_group="playergroup";
	public const string player_hp="playerhp";
	public const string player_mp="playermp";
	public const string player_attack="playerattack";
	public const string player_defend="playerdefend";
	public const string player_avoid="playeravoid";
	public const string player_hitOk="playerhitOk";
	public const string player_drugOut="playerdrugOut";
	public const string player_useDrug="playeruseDrug";
	public const string player_luck="playerluck";
	public const string player_blood="playerblood";
	public const string player_rebound="playerrebound";
	public const string player_honor="playerhonor";
	public const string player_acc="playeracc";
	public const string player_clothes="playerclothes";
	public const string player_hat="playerhat";
	public const string player_weapon="playerweapon";
	public const string player_ring="playerring";
	public const string player_necklace="playernacklace";
	public const string player_anhao_prize="playeranhaoprize";

	//scene
	public const string Scene_Home="Home";
	public const string Scene_Friends="Friends";
	public const string Scene_Jianghu="Jianghu";
	public const string Scene_Map="Map";
	public const string Scene_Wu="Wu";
	public const string Scene_Fighting="Fighting";

	//Json
	public const string Json_career="career.txt";
	public const string Json_careerPlace="careerPlace.txt";
	public const string Json_goods="goods.txt";
	public const string Json_goodsBtn="goodsBtn.txt";
	public const string Json_place="place.txt";
	public const string Json_role="role.txt";
	public const string Json_skill="skill.txt";
	public const string Json_txdy="txdy.txt";
	public const string Json_character="character.txt";//性格
	public const string Json_story="story.txt";
	public const string Json_honor="honor.txt";//称号
	public const string Json_version="version";
	public const string Json_content="version";
	
	/// <summary>
	/// Field names and type tags for player-file entries. The two type tags are the strings "0" and
	/// "1", so they compare as text, not as ints.
	/// </summary>
	public const string Json_JsonPlayerFile_prefKey="prefKey";
	public const string Json_JsonPlayerFile_prefValue="prefValue";
	public const string Json_JsonPlayerFile_valueType="valueType";
	public const string Json_JsonPlayerFile_valueTypeInt="0";
	public const string Json_JsonPlayerFile_valueTypeString="1";

	//music
	public const string Config_GameMusic_ON="gamemusicon";
	public const string Config_BgMusic_ON="bgmusicon";

	public const string first_launch="firstlaunch";
	//path
	public const string RS_Sounds="Sounds";//only audio
	public const string Path_UI_topView="View";//user define
	public const string Path_UI_controller="Controller";//user define
	public const string RS_Images_Gif="Images/Gif/";
	public const string RS_Images_Bg="Images/Bg/";//bg pic
	public const string RS_Images_Roles="Images/Roles/";//role standard
	public const string RS_Images_Utility="Images/Utility/";
	public const string RS_Images_Goods="Images/Goods/";
	public const string RS_Images_BtnGoods="Images/BtnGoods/";
	public const string RS_Images_Btn="Images/Btn/";
	public const string RS_Images_Skill="Images/Skill/";
	public const string RS_Images_Chapter="Images/Chapter/";//小说章节用到的图

	//Btn
	public const string RS_Images_Btn_btn_swith_off="Images/Btn/btn_swith_off";
	public const string RS_Images_Btn_btn_swith_on="Images/Btn/btn_swith_on";

	/// <summary>
	/// Bare file names with no folder part, unlike the full paths that follow.
	/// </summary>
	public const string RS_Images_headmale="head_male";
	public const string RS_Images_headmale2="head_male2";
	public const string RS_Images_headfemale="head_female";

	public const string RS_Images_Utility_blank="Images/Utility/blank";
	public const string RS_Images_Roles_male="Images/Roles/male";
	public const string RS_Images_Roles_female="Images/Roles/female";
	public const string RS_Images_Roles_guangtou="Images/Roles/guangtou";

	public const string RS_Images_Bg_num_bg2="Images/Bg/num_bg2";
	public const string RS_Images_Bg_num_bg3="Images/Bg/num_bg3";
	public const string RS_Images_Bg_win="Images/Bg/bg_win2";
	public const string RS_Images_Bg_lose="Images/Bg/bg_lose";

	//Sounds
	public const string RS_Sound_upgrade="Sounds/upgrade";
	public const string RS_Sound_attack="Sounds/attack";
	public const string RS_Sound_skill_fist="Sounds/fist";
	public const string RS_Sound_skill_sword="Sounds/sword";
	public const string RS_Sound_skill_stick="Sounds/stick";
	public const string RS_Sound_skill_Add="Sounds/Add";
	public const string RS_Sound_skill_Shield="Sounds/Shield";
	public const string RS_Sound_dialog2="Sounds/dialog2";
	public const string RS_Sound_bg="Sounds/bg";
	public const string RS_Sound_win="Sounds/win";
	public const string RS_Sound_lose="Sounds/lose";
	public const string RS_Sound_good="Sounds/good";

	/// <summary>
	/// Prefab paths have no file extension, matching the other RS_ paths.
	/// </summary>
	public const string RS_Prefabs_BigGif="Prefabs/BigGif";
	public const string RS_Prefabs_Chapter="Prefabs/Chapter";
	public const string RS_Prefabs_ChapterRoles="Prefabs/ChapterRoles";

	public const string RS_Prefabs_SkillPanel="Prefabs/SkillPanel";
	public const string RS_Prefabs_RoleAddText="Prefabs/RoleAddText";
	public const string RS_Prefabs_FightWords="Prefabs/FightWords";
	public const string RS_Prefabs_GifImage="Prefabs/GifImage";
	public const string RS_Prefabs_RoleFightState="Prefabs/RoleFightState";
	public const string RS_Prefabs_TimeTipNobg="Prefabs/TimeTipNobg";
	public const string RS_Prefabs_FullScreenBg="Prefabs/FullScreenBg";
	public const string RS_Prefabs_RoleChoose="Prefabs/RoleChoose";
	public const string RS_Prefabs_FightResult="Prefabs/FightResult";//战斗结果
	public const string RS_Prefabs_Dialog="Prefabs/Dialog";//提示
	public const string RS_Prefabs_Tip="Prefabs/Tip";//提示
	public const string RS_Prefabs_TimeTip="Prefabs/TimeTip";//提示
	public const string RS_Prefabs_ChapterDetail="Prefabs/ChapterDetail";
	public const string RS_Prefabs_ShowDialog="Prefabs/ShowDialog";//推广
	public const string RS_Prefabs_RoleSetting="Prefabs/RoleSetting";
	public const string RS_Prefabs_GoodsRect="Prefabs/GoodsRect";
	public const string RS_Prefabs_SellMany="Prefabs/SellMany";
	public const string RS_Prefabs_GoodsDetail="Prefabs/GoodsDetail";
	public const string RS_Prefabs_Config="Prefabs/Config";
	public const string RS_Prefabs_Book="Prefabs/Book";
	public const string RS_Prefabs_BagView="Prefabs/BagView";
	public const string RS_Prefabs_Store="Prefabs/Store";
	public const string RS_Prefabs_RoleDetail="Prefabs/RoleDetail";
	public const string RS_Prefabs_FriendRoleCell="Prefabs/FriendRoleCell";
	public const string RS_Prefabs_SkillDetail="Prefabs/SkillDetail";
	public const string RS_Prefabs_SkillRect="Prefabs/SkillRect";
	public const string RS_Prefabs_EquipDoing="Prefabs/EquipDoing";
	public const string RS_Prefabs_EquipCell="Prefabs/EquipCell";
	public const string RS_Prefabs_SaoDangResult="Prefabs/SaoDangResult";
	public const string RS_Prefabs_RoleFighting="Prefabs/RoleFighting";
	public const string RS_Prefabs_ContentCell="Prefabs/ContentCell";
	public const string RS_Prefabs_ContentCellGoods="Prefabs/ContentCellGoods";
	public const string RS_Prefabs_BuyGoods="Prefabs/BuyGoods";
	public const string RS_Prefabs_PlaceDetail="Prefabs/PlaceDetail";
	public const string RS_Prefabs_ToBeFriend="Prefabs/ToBeFriend";
	public const string RS_Prefabs_ChooseRect="Prefabs/ChooseRect";
	public const string RS_Prefabs_StoryDetail="Prefabs/StoryDetail";
	public const string RS_Prefabs_GoodsGet="Prefabs/GoodsGet";
	public const string RS_Prefabs_SkillDoing="Prefabs/SkillDoing";
	public const string RS_Prefabs_SkillCell="Prefabs/SkillCell";
	public const string RS_Prefabs_InputSure="Prefabs/InputSure";
	public const string RS_Prefabs_Waiting="Prefabs/Waiting";
	public const string RS_Prefabs_SaveFile="Prefabs/SaveFile";
	public const string RS_Prefabs_SaveFileCell="Prefabs/SaveFileCell";
	public const string RS_Prefabs_MessageShow="Prefabs/MessageShow";
	public const string RS_Prefabs_Honor="Prefabs/Honor";
	public const string RS_Prefabs_Loading="Prefabs/Loading";

	//table
	public const string table_goods="goods";
	public const string table_skill="skill";
	public const string table_friend="friend";
	public const string table_place="place";
	public const string table_goodsPlace="goodsPlace";
	public const string table_role="role";
	public const string table_record="record";
	//col
	public const string col_ids="ids";
	//goods
	public const string col_goods_num="num";
	public const string col_goods_type="type";
	public const string col_goods_type2="type2";
	public const string col_goods_type3="type3";
	public const string col_goods_star="star";
	//skill
	public const string col_skill_level="level";
	public const string col_skill_type="type";
	public const string col_skill_type2="type2";
	public const string col_skill_star="star";
	public const string col_skill_use="use";

	//friend
	public const string col_friend_level="level";
	public const string col_friend_inTeam="inTeam";//是否在队伍中
	public const string col_friend_nickName="nickName";//昵称
	public const string col_friend_state="state";
	public const string col_friend_fightRound="fightRound";
	//place
	public const string col_place_openStore="openStore";//是否开店打折，1开店打折
	public const string col_place_occupy="occupy";
	public const string col_place_level="level";
	public const string col_goodsPlace_level="level";
	public const string col_goodsPlace_done="done";
	
	public const string col_role_win="win";
	public const string col_role_lose="lose";
	public const string col_role_requestTime="requestTime";

	public const string col_record_time="time";
	public const string col_record_title="title";
	public const string col_record_des="des";
	public const string col_record_addSaying="addSaying";
	
}
/// <summary>
/// Members take 0, 1 and 2 in declaration order. Inserting or reordering members renumbers every
/// later one, which changes the meaning of any value already kept as an int.
/// </summary>
public enum RoleType{
	RoleTyePlayer,
	RoleTyeEnemy,
	RoleTyeFriend,
}
/// <summary>
/// Eleven members, numbered 0 through 10. SkillFTAttack is 0, which is also the default of an
/// uninitialised field of this type.
/// </summary>
public enum SkillFightType{
	SkillFTAttack,//普通攻击
	SkillFTDrug,//吃药
	SkillFTReduceDefend,
	SkillFTAddDefend,
	SkillFTAddHP,
	SkillFTSleep,
	SkillFTShield,
	SkillAddMp,
	SkillAddAttack,
	SkillReduceAttack,
	SkillSpecial,

}
/// <summary>
/// This enum lists related members in a different order from SkillFightType: SkillFTSleep is 5
/// while AddStateTypeSleep is 0, so an integer cast between the two does not pair matching names.
/// </summary>
public enum AddStateType{
	AddStateTypeSleep,
	AddStateTypeDrug,
	AddStateTypeAddDefend,
	AddStateTypeAddAttack,
	AddStateTypeReduceDefend,
	AddStateTypeReduceAttack,
	AddStateTypeShield,
	AddStateTypeSpecial1,
}
/// <summary>
/// Six members, numbered 0 through 5 in declaration order.
/// </summary>
public enum EquipType{
	EquipTypeWeapon,
	EquipTypeClothes,
	EquipTypeNecklace,
	EquipTypeRing,
	EquipTypeHat,
	EquipTypeAcc,
}
public enum WeatherType{
	WeatherTypeSun,
	WeatherTypeCloud,
	WeatherTypeRain,
	WeatherTypeWind,
	WeatherTypeSnow,
}
/// <summary>
/// Written with the full UnityEngine.UI namespace because only UnityEngine is imported. Any method
/// that takes one InputField and returns nothing fits this delegate.
/// </summary>
public delegate void sureDoing(UnityEngine.UI.InputField input);
public enum SkillType{
	SkillTypeOut,//外功
	SkillTypeIn,//内功
	SkillTypeHeart,//心法
}
/// <summary>
/// Hand through Fan take 0 to 14. Sun restarts the numbering at 101, so Moon is 102 and SunAndMoon
/// is 103, and Heart's explicit 104 equals what it would get anyway. Values 15 to 100 belong to no
/// member.
/// </summary>
public enum SkillType2{
	SkillType2Hand=0,//拳掌功夫
	SkillType2Fist,
	SkillType2Leg,
	SkillType2Finger,
	SkillType2Sword,
	SkillType2Knife,
	SkillType2QiangFa,
	SkillType2AnQi,//暗器
	SkillType2DianXue,//点穴
	SkillType2YiRong,
	SkillType2QingGong,//轻功
	SkillType2BianFa,
	SkillType2Axe,
	SkillType2Stick,
	SkillType2Fan,
	
	SkillType2Sun=101,//阳
	SkillType2Moon,//阴
	SkillType2SunAndMoon,//阴阳
	SkillType2Heart=104,//心法
}
/// <summary>
/// Money and Gold are negative and share -1 and -2 with the Money and Gold members of
/// PointGoodsType. The value 0 means something different in the two enums: PriceTypeNone here,
/// PointGoodsWXD there.
/// </summary>
public enum PriceType{
	PriceTypeMoney=-1,
	PriceTypeGold=-2,
	PriceTypeNone=0,//不可出售
}
public enum GoodsType{
	GoodsTypeEquip,
	GoodsTypeBook,
	GoodsTypeUtility,
	GoodsTypeMaterials,
}
/// <summary>
/// Only one member, 0, which equals Value_none_inTeam. Other ints can still be cast to this type;
/// they just have no name.
/// </summary>
public enum FriendInTeam{
	FriendInTeamNot=0,
}
public enum PointGoodsType{
	PointGoodsGold=-2,
	PointGoodsMoney=-1,
	PointGoodsWXD=0,//武学点

}
/// <summary>
/// Eleven members, numbered 0 to 10. GBTypeGetGoods is 0 and therefore also the default value.
/// </summary>
public enum GoodsBtnType{
	GBTypeGetGoods,//得到物品
	GBTypeStore,//进入店铺
	GBTypeFight,
	GBTypeRandomAmount,//物品掉落数量
	GBTypeMsg,
	GBTypeGoodsRandom,
	GBTypeOccupy,
	GBTypeLabel,//显示文字
	GBTypeYuanFen,
	GBTypeChoose,
	GBTypeTimes,//周目
}
public enum PlaceType{
	PlaceTypeNormal,
	PlaceTypeCareer,
	PlaceTypeStore,
	PlaceTypeQuitJH,
}
/// <summary>
/// Seven members, numbered 0 to 6. The blank line before CareerTypeRighter does not break the
/// numbering, so it is 5 and CareerTypeEvil is 6.
/// </summary>
public enum CareerType{
	CareerTypeWander,//游侠
	CareerTypeSeller,//商人
	CareerTypeKiller,//杀手
	CareerTypeRobber,//强盗
	CareerTypeKinger,//帮主

	CareerTypeRighter,//正道角色
	CareerTypeEvil,//邪道角色
}
/// <summary>
/// Eleven members, numbered 0 to 10: PropTypeHp is 0 and PropTypeRebound is 10, and each member's
/// number follows its place in the list.
/// </summary>
public enum PropType{
	PropTypeHp,
	PropTypeMp,
	PropTypeAttack,
	PropTypeDefend,
	PropTypeAvoid,
	PropTypeHitOk,
	PropTypeDrugOut,
	PropTypeUseDrug,
	PropTypeLuck,
	PropTypeBlood,
	PropTypeRebound
}
