/*
 * Plays a 12-frame sprite animation once and then destroys its own object. Each ChangeImage call
 * loads "Images/Gif/up" plus the frame index and waits playTime / 12 seconds, which is 0.125 s at
 * the default of 1.5. It then starts a new coroutine for the next frame until frame 11 has been
 * shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BigGifPC : MonoBehaviour {
        public Image playImg;
        public float playTime = 1.5f;

        void Start() {
                StartCoroutine(ChangeImage(playImg, 0, 12, "up"));
        }
        IEnumerator ChangeImage(Image image, int picIndex, int picAmount, string preString) {
                image.sprite = Resources.Load<Sprite>("Images/Gif/" + preString + picIndex);
                yield return new WaitForSeconds(playTime / picAmount);
                if (picIndex == (picAmount - 1)) {
                        Destroy(gameObject);
                }else{
                        StartCoroutine(ChangeImage(image, picIndex + 1, picAmount, preString));
                }
              
                
        }

}
