/*
 * Prompt with an input field: sure hands the InputField itself to the caller's sureDoing callback
 * and leaves closing to that callback, while cancel destroys the prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputSurePC : MonoBehaviour 
{
    public Text snText;
    public InputField inputField;
    public Button sureBtn;
    public Button cancelBtn;

    public void InitView(string snString, sureDoing doing)
    {
        snText.text = snString;

        sureBtn.onClick.AddListener(delegate
        {
            doing(inputField);
        });

        cancelBtn.onClick.AddListener(delegate
        {
            Destroy(this.gameObject);
        });
    }
}
