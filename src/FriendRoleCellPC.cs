/*
 * Shows a role's portrait in a cell whose button opens that role's detail view; stateImg is not
 * set here.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendRoleCellPC : MonoBehaviour 
{
    public Button roleBtn;
    public Image roleImg;
    public Image stateImg;

    public void InitView(int roleID)
    {
        roleBtn.onClick.AddListener(delegate 
        {
            UtilityFunc.ShowRoleDetail(roleID);
        });

        roleImg.sprite = UtilityFunc.RoleSprite(roleID);
    }
}
