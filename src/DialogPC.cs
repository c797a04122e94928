/*
 * Two-button confirmation dialog: the left button only closes it, while the right one runs the
 * caller's callback and then destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogPC : MonoBehaviour
{
    public delegate void BtnWork();

    public Text titleText;
    public Text contentText;
    public Button leftBtn;
    public Button rightBtn;

    public void InitView (string titleString, string contentString, BtnWork buttonDoing)
    {
        titleText.text = titleString;
        contentText.text = contentString;
        leftBtn.onClick.AddListener(delegate() {
            Destroy(gameObject);
        });
        rightBtn.onClick.AddListener(delegate() {
            buttonDoing();
            Destroy(gameObject);
        });
    }
}
