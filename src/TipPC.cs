/*
 * A basic prompt panel: InitView sets the title and content texts, and the confirm button destroys
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;
//基本提示框---所有功能提示的集合
public class TipPC : MonoBehaviour
{
    public Text titleText;
    public Text contentText;
    public Button sureBtn;

    public void InitView(string titleString, string contentString)
    {
        titleText.text = titleString;
        contentText.text = contentString;

        // A single click closes the panel, whatever the title and content are.
        sureBtn.onClick.AddListener(() =>
        {
            Destroy(gameObject);
        });
    }
}
