using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 等待面板
/// </summary>
public class WaitingPC : MonoBehaviour
{
    [Header("工作状态图")]
    public Image gifImg;
    [Header("描述文字")]
    public Text desText;

    /// <summary>
    /// 设置视图
    /// </summary>
    /// <param name="desString"></param>
    public void InitView(string desString)
    {
        // Shows the caller's message as given.
        desText.text = desString;

    }
}
