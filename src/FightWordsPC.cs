/*
 * Shows a skill's name as a banner that fades in, holds, fades out and then destroys itself, with
 * timings scaled from one round's length.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FightWordsPC : MonoBehaviour 
{
    public Text skillName;
    public Image bgImage;
    
    public void InitView(int skillID, float oneRoundTime)
    {
        skillName.text = FileC.instance.jsonSkillArr[skillID].name;
        
        // The phases use 90% of oneRoundTime; e.g. 1s gives 0.2s in, 0.5s hold and 0.2s out, so
        // the banner is gone before the round ends.
        float fadeInTime    = oneRoundTime * 0.2f;
        float pauseTime     = oneRoundTime * 0.5f;
        float fadeOutTime   = oneRoundTime * 0.2f;

        Sequence sequence = DOTween.Sequence();    

        // From() makes the fade start at alpha 0 and rise to the current alpha.
        sequence.Append(skillName.DOFade(0, fadeInTime).From());
        sequence.Join(bgImage.DOFade(0, fadeInTime).From());
        sequence.AppendInterval(pauseTime);
        sequence.Append(skillName.DOFade(0, fadeOutTime));
        sequence.Join(bgImage.DOFade(0, fadeOutTime));
        sequence.AppendCallback(delegate
        {
            Destroy(this.gameObject);
        });
    }
}
