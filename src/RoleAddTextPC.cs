/*
 * Shows a floating text with the given string and color, moves it upward while fading it in and
 * out, then destroys its own object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RoleAddTextPC : MonoBehaviour {

    public Text addText;

	public void initView(string tipString,Color textColor)
    {
        addText.text = tipString;
        addText.color = textColor;

        float startY = addText.transform.position.y;
        float moveDis = 0.3f;

        Sequence seq = DOTween.Sequence();
        float textAniTime = 0.1f;

        float holdTime = 0.3f;
        // Timeline: rise 0.3 units in 0.1 s, fade in over 0.1 s, hold for 0.3 s, then rise another
        // 0.3 while fading out over 0.3 s, about 0.8 s in total.
        seq.Append(addText.transform.DOMoveY(startY + (moveDis), textAniTime));
        seq.Append(addText.DOFade(1, textAniTime));
        seq.AppendInterval(holdTime);
        seq.Append(addText.transform.DOMoveY(startY +(2* moveDis), textAniTime*3));
        seq.Join(addText.DOFade(0, textAniTime*3));
        seq.AppendCallback(() => { Destroy(this.gameObject); });
    }
}
