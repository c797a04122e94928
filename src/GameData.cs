/*
 * Gives the serializable shapes that JsonUtility.FromJson fills from the StreamingAssets data
 * files. Each JsonX wrapper pairs a version number with a content array of rows. FileC keeps only
 * those content arrays. The row classes hold one public field per column, and the field names must
 * match the keys in the data, because fields are filled by name.
 */
using UnityEngine;

//以下类型对应StreamingAssets中的数据文件，ids即数组下标
[System.Serializable]
public class JsonGoods {
        /// <summary>
        /// FileC reads only content, so version is parsed but never used by the code here.
        /// </summary>
        public int version;
        public Goods[] content;
}
[System.Serializable]
public class JsonPlace {
        public int version;
        public Place[] content;
}
[System.Serializable]
public class JsonRole {
        public int version;
        public Role[] content;
}
[System.Serializable]
public class JsonSkill {
        public int version;
        public Skill[] content;
}
[System.Serializable]
public class JsonTxdy {
        public int version;
        public Txdy[] content;
}
[System.Serializable]
public class JsonStory {
        public int version;
        public Story[] content;
}
[System.Serializable]
public class Career {
        /// <summary>
        /// WuSC indexes jsonCareerArr with the player_career pref, so an unset pref (0) shows the
        /// first career.
        /// </summary>
        public int ids;
        public string name;
        public CareerType type;
        public int hp;
        public int mp;
        public int attack;
        public int defend;
        public int avoid;
        public int hitOk;
        public int drugOut;
        public int useDrug;
        public int luck;
        public int blood;
        public int rebound;
}
[System.Serializable]
public class Character {
        public int ids;
        public string name;
        public int fightGet;
        public string winSaying;
        public string loseSaying;
}
[System.Serializable]
public class Goods {
        public int ids;
        public string name;
        public string des;
        public GoodsType type;
        public int type2;//装备:EquipType 用品:1伤害加成 2防御加成
        public int type3;//用品:加成回合数
        public int star;
        public int price;
        public PriceType priceType;
        public int attack;//秘籍:对应武学ID 用品:加成百分比
        public int defend;
        public int avoid;
        public int hitOk;
        public int drugOut;
        public int useDrug;
        public int luck;
        public int blood;
        public int rebound;
}
[System.Serializable]
public class Place {
        /// <summary>
        /// The Map scene makes one cell per Place, named by name, and gives it the row's array
        /// position as placeID.
        /// </summary>
        public int ids;
        public string name;
        public string des;
        public PlaceType type;
        public int type2;//CareerPlace ID,无则-1
        public int needType;//对应关系同标志物ID
        public int need;
        public int canAttack;
        public int canSelling;
        public string role;
        public string goods;
}
[System.Serializable]
public class Role {
        public int ids;
        public string name;
        public string des;
        public string saying;
        public int sex;
        public int level;
        public int group;
        public int potential;
        public int need;
        public int needNum;
        public string skillList;
        public string character;
        public int hp;
        public int mp;
        public int attack;
        public int defend;
        public int avoid;
        public int hitOk;
        public int drugOut;
        public int useDrug;
        public int luck;
        public int blood;
        public int rebound;
}
[System.Serializable]
public class Skill {
        /// <summary>
        /// WuSC reads a skill's name as jsonSkillArr[id], taking the ids from
        /// UtilityFunc.SkillInUse.
        /// </summary>
        public int ids;
        public string name;
        public string des;
        public SkillType type;
        public SkillType2 type2;
        public SkillFightType fightType;
        public int star;
        public int mp;
        public int basic;
        public int add;
        public bool toAll;
        public bool tomate;
}
[System.Serializable]
public class Story {
        public int ids;
        public string name;
        public string des;
        public string button;
        public int place;
        public int taskType;
        public int taskNeed;
        public int taskNeedNum;
        public int prizeType;
        public int prizeNum;
}
[System.Serializable]
public class Txdy {
        public int ids;
        public string name;
        public string des;
        public string fighters;
        public int topGoods;
}
[System.Serializable]
public class Honor {
        public int ids;
        public string name;
}
/// <summary>
/// Label has no fields, so reading one from JSON fills nothing.
/// </summary>
[System.Serializable]
public class Label {
}
