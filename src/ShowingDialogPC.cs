/*
 * Shows each string in turn on one Text with a DOTween sequence: an optional delay, then per
 * string a 0.8s fade-in, a 1.5s hold and a 0.8s fade-out. After the last string, the object
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

public class ShowingDialogPC : MonoBehaviour {
	public Text showingText;

	public void InitView(string[] stringArray , float delaySecond){
		if (stringArray == null || stringArray.Length == 0) {
			Debug.Log("string array 错误");
			return;
		}
		Sequence seq = DOTween.Sequence ();
		if (delaySecond > 0) {
			seq.AppendInterval (delaySecond);
		}

		showingText.text = stringArray [0];
		for (int i=0; i<stringArray.Length; i++) {
			seq.Append (showingText.DOFade (1f, 0.8f));
			seq.AppendInterval (1.5f);
			seq.Append (showingText.DOFade (0f, 0.8f));
			
			if (i < stringArray.Length - 1) {
				// Copying the string into a local gives each callback its own text rather than
				// sharing the loop variable.
				string newText = stringArray [i + 1];
				seq.AppendCallback (() => {
					showingText.text = newText;
				}); 
			} else {
				seq.AppendCallback (() => {
					Destroy (this.gameObject);
				}); 
			}
		}
	}
}
