/*
 * Shows a state icon on this object's own Image, using the same type-to-sprite mapping and frame
 * loop as RoleFightStatePC. It also keeps a round count, and setting Rounds may destroy the icon
 * depending on its type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoleStateImgPC : MonoBehaviour {
	
	//Gif宏定义
	float gifImgTime=0.2f;

	public int rounds;
	public int Rounds
	{
		get
		{
			return rounds;
		}
		set{
			rounds = value;
			// Sleep and shield icons are destroyed on any write, and a drug icon only once the
			// count is 0 or below; other types stay. Destroy takes effect at the end of the frame.
			if ((value <= 0 && type == AddStateType.AddStateTypeDrug)||type == AddStateType.AddStateTypeSleep||type == AddStateType.AddStateTypeShield) {
				Destroy (this.gameObject);
			}
		}
	}
	AddStateType type;

	public void InitView(AddStateType stateType,int stateRound)
	{
		type = stateType;
		// This is assigned to the field, not to Rounds, so a zero starting count does not destroy
		// the icon at once.
		rounds = stateRound;
		string preString = string.Empty;
		int amount = 1;
		switch (stateType) {
		case AddStateType.AddStateTypeDrug:
			preString = "gifDrug";
			amount = 4;
			break;
		case AddStateType.AddStateTypeSleep:
			preString = "gifSleep";
			amount = 6;
			break;
		case AddStateType.AddStateTypeShield:
			preString = "gifShield";
			amount = 1;
			break;
		case AddStateType.AddStateTypeAddAttack:
			preString = "gifAAttack";
			amount = 1;
			break;
		case AddStateType.AddStateTypeAddDefend:
			preString = "gifADefend";
			amount = 1;
			break;
		case AddStateType.AddStateTypeReduceAttack:
			preString = "gifRAttack";
			amount = 1;
			break;
		case AddStateType.AddStateTypeReduceDefend:
			preString = "gifRdefend";
			amount = 1;
			break;
		case AddStateType.AddStateTypeSpecial1:
			preString = "gifSpecial1";
			amount = 1;
			break;
		}
		InitGifImage (preString,amount);
	}
	public void InitImageView(string imgString)
	{
		Image image = transform.GetComponent<Image> ();
		// The as-cast yields null when no Sprite is found at that path.
		image.sprite = Resources.Load ("Images/Gif/"+imgString,typeof(Sprite)) as Sprite;
	}

	void InitGifImage(string preString,int imageAmount)
	{
		if (imageAmount <= 1) {
			InitImageView (preString);
		} else {
			Image image = transform.GetComponent<Image>();
			StartCoroutine (ChangeImage (image, 0, imageAmount, preString));      
		} 
	}
	IEnumerator ChangeImage(Image image, int picIndex,int picAmount,string preString)
	{    
		image.sprite = Resources.Load ("Images/Gif/"+preString+picIndex,typeof(Sprite)) as Sprite;        
		yield return new WaitForSeconds (gifImgTime);    
		if (picIndex == picAmount-1) {      
			picIndex = 0;    
		} else {      
			picIndex++;    
		}    
		StartCoroutine(ChangeImage(image,picIndex,picAmount,preString));  
	}
}
