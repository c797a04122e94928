/*
 * Shows one fight-state icon on stateImg. InitView maps an AddStateType to a sprite name prefix
 * and a frame count. A single frame is loaded once from Images/Gif. Several frames are cycled by a
 * coroutine every gifImgTime seconds. RoleFightingPC creates these icons under a role and matches
 * them by stateType.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoleFightStatePC : MonoBehaviour {

	public Image stateImg;

	//Gif宏定义
	float gifImgTime=0.2f;

	/// <summary>
	/// RoleFightingPC reads this to find an existing icon of a type before adding or removing one.
	/// </summary>
	public AddStateType stateType;

	public void InitView(AddStateType roleStatetype)
	{
		stateType = roleStatetype;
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
	void InitGifImage(string preString,int imageAmount)
	{
		if (imageAmount <= 1) {
			stateImg.sprite = Resources.Load<Sprite> ("Images/Gif/"+preString);
		} else {
			StartCoroutine (ChangeImage (stateImg, 0, imageAmount, preString));      
		} 
	}
	/// <summary>
	/// Each step shows frame prefix+picIndex, waits, wraps to 0 after the last frame and starts a
	/// fresh coroutine for the next step, so the 6 sleep frames run gifSleep0 to gifSleep5 and then
	/// repeat.
	/// </summary>
	IEnumerator ChangeImage(Image image, int picIndex,int picAmount,string preString)
	{    
		image.sprite = Resources.Load<Sprite>("Images/Gif/"+preString+picIndex);      
		yield return new WaitForSeconds (gifImgTime);    
		if (picIndex == picAmount-1) {      
			picIndex = 0;    
		} else {      
			picIndex++;    
		}    
		StartCoroutine(ChangeImage(image,picIndex,picAmount,preString));  
	}
}
