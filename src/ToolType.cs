/*
 * Defines plain data classes for JSON content. Most wrappers pair a version number with a content
 * array of entries, and [System.Serializable] lets Unity's serializer read and write their public
 * fields. PrefFile describes a single PlayerPrefs entry.
 */
using UnityEngine;

//以下类型Tool.json文件对应
[System.Serializable]
public class JsonCareer{
        public int version;
        public Career[] content;
}
[System.Serializable]
public class JsonCareerPlace {
        public int version;
        public CareerPlace[] content;
}
[System.Serializable]
public class CareerPlace {
        public int ids;
        public string placeName;
        public int skill;
        public int need;
        public int needNum;
        /// <summary>
        /// Category of the place, taken from the CareerType enum.
        /// </summary>
        public CareerType type;
        public string levelName;
        public string fightSaying;
}

[System.Serializable]
public class JsonCharater {
        public int version;
        public Character[] content;
}
[System.Serializable]
public class JsonGoodsBtn {
        public int version;
        public GoodsBtn[] content;
}
[System.Serializable]
public class GoodsBtn {
        public int ids;
        public string name;
        public string content;
        /// <summary>
        /// Kind of button, taken from GoodsBtnType. needType and needNum give what is required, and
        /// getID and getNum give what is granted.
        /// </summary>
        public GoodsBtnType type;
        public int needType;//对应关系同标志物ID
        public int needNum;
        public int getID;//对应关系同标志物ID
        public int getNum;
}
[System.Serializable]
public class JsonHonor {
        public int version;
        public Honor[] content;
}
/// <summary>
/// Unlike the wrappers around it, this class has no [System.Serializable] attribute.
/// </summary>
public class JsonLabel {
        public int version;
        public Label[] content;
}
//以下类型对应prefab上的字段
//玩家数据PlayerPrefs
[System.Serializable]
public class JsonPlayerFile {
        public int version;
        public PrefFile[] content;
}
[System.Serializable]
public class PrefFile {
        public string prefKey;
        /// <summary>
        /// The value is stored as a string, and valueType names the type it is meant to take.
        /// </summary>
        public string prefValue;
        public string valueType;
}
