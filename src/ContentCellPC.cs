/*
 * Role cell in a list. InitView shows the role's portrait and name, turns on a win badge when the
 * saved role record has a win count above 0, and wires the cell button to open that role's detail
 * panel on the top view.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ContentCellPC : MonoBehaviour
{
    public Button contentBtn;
    public Image contentImg;
    public Text titleText;
    public Image winImg;

    int id;

    public void InitView (int roleID)
    {
        id = roleID;
        contentBtn.onClick.AddListener(ShowRoleDetail);
        contentImg.sprite = UtilityFunc.RoleSprite(roleID);
        titleText.text = FileC.instance.jsonRoleArr[roleID].name;
        DbRole dbRole = UtilityFunc.DbRoleByID(roleID);
        // A missing saved record leaves the badge in its prefab state.
        if (dbRole != null && dbRole.win > 0)
        {
            winImg.gameObject.SetActive(true);
        }
    }

    void ShowRoleDetail ()
    {
        Transform trans = UtilityFunc.InitPrefab("Prefabs/RoleDetail",UtilityFunc.TopViewTrans());
        RoleDetailPC roleDetailPC = trans.GetComponent<RoleDetailPC>();
        roleDetailPC.InitView(id);
    }

}
