/*
 * Declares the UI of an online password prompt: a tip text, an input field, and cancel and confirm
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 网络在线弹出提示输入密码框
/// </summary>
public class SureInputTipPC : MonoBehaviour
{
    public Text tipText;
    public InputField inputField;
    public Button cancelBtn;
    public Button sureBtn;

    private void InitView(string tipString)
    {
    }
}
