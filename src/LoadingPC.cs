/*
 * Loading screen that picks a random role; if its level is above 0 it shows that role's portrait
 * and saying, otherwise, or when the role table is not loaded, it shows role 1 and a fixed welcome
 * line.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPC : MonoBehaviour 
{
    public Image roleImg;
    public Text sayingText;

    void Start () 
    {
        if (FileC.instance.jsonRoleArr != null) 
        {
            // The int upper bound is exclusive, so every index drawn is valid; roles with level 0
            // fall back to the default.
            int roleIdx = UnityEngine.Random.Range(0, FileC.instance.jsonRoleArr.Length);
            Role roleRes = FileC.instance.jsonRoleArr[roleIdx];

            if (roleRes.level > 0)
            {
                roleImg.sprite      = UtilityFunc.RoleSprite(roleIdx);
                sayingText.text     = roleRes.saying;
            } 
            else 
            {
                roleImg.sprite      = UtilityFunc.RoleSprite(1);
                sayingText.text     = "欢迎来到江湖。";
            }
        }
        else
        {
            roleImg.sprite      = UtilityFunc.RoleSprite(1);
            sayingText.text     = "欢迎来到江湖。";
        }
    }
}
