/*
 * Simple message popup: InitView sets the title and content, and close destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageShowPC : MonoBehaviour 
{
    public Text titleText;
    public Text contentText;
    public Button closeBtn;
    
    public void InitView(string titleString, string contentString)
    {
        titleText.text   = titleString;
        contentText.text = contentString;

        closeBtn.onClick.AddListener(delegate
        {
            Destroy(this.gameObject);
        });
    }
}
