/*
 * The battle-screen skill panel. Its Start wires the run button to load the Jianghu scene, so
 * running leaves the battle by changing scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class SkillPanelPC : MonoBehaviour {
	
	public Button normalAttackBtn , skill1Btn , skill2Btn , skill3Btn , skill4Btn;
	public Image skill1bgImg ,skill2bgImg ,skill3bgImg , skill4bgImg;
	public Text skill1Text , skill2Text , skill3Text, skill4Text;
	public Button gentleBtn,runBtn;

	static UnityAction fk;

	void Start () {
		runBtn.onClick.AddListener (() => {
			SceneManager.LoadScene("Jianghu");
		});
	}
}
