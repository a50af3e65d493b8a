/*
 * Shows one line of text with an optional click handler and tracks whether it is in use. SetData
 * shows and fills it, and ClearLink destroys the text's child objects, resets IsHave and hides it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessItem : MonoBehaviour
{
    public Text text;
    public bool IsHave { get; private set; } = false;

    public Button button;
    public void Start ()
    {

    }

    public void SetData (string s, bool isCreate = true, UnityEngine.Events.UnityAction Click = null)
    {
        gameObject.SetActive (true);
        text.text = s;
        if (isCreate)
        {
            ParseMessage.CreateLink (text);
        }
        // Dropping the old listeners first keeps a reused item from also firing a handler from an
        // earlier SetData.
        button.onClick.RemoveAllListeners ();
        if (Click != null) button.onClick.AddListener (Click);
        IsHave = true;
    }

    public void ClearLink ()
    {
        //清理连接
        for (int k = text.transform.childCount - 1; k >= 0; k--)
        {
            DestroyImmediate (text.transform.GetChild (k).gameObject);
        }
        IsHave = false;
        gameObject.SetActive (false);
    }

}
