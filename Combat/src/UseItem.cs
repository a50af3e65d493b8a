/*
 * One label row whose text can be turned into a link and bound to a single button action;
 * ClearLink empties and hides it again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UseItem : MonoBehaviour
{
    public Text text;
    public Button button;

    private void Start()
    {

    }


    public void SetData(string s, bool isCreate = true, UnityAction Click = null)
    {
        gameObject.SetActive(true);
        text.text = s;
        if (isCreate)
        {
            ParseMessage.CreateLink(text);
        }
        // Old listeners are removed, so a reused row never fires the previous item's action.
        button.onClick.RemoveAllListeners();
        if (Click != null)
        {
            button.onClick.AddListener(Click);
        }
    }

    public void ClearLink()
    {
        // Children are destroyed from the last index down, because DestroyImmediate removes each
        // one at once and would otherwise shift the indices still to be visited.
        for (int i = text.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(text.transform.GetChild(i).gameObject);
        }
        gameObject.SetActive(false);
    }
}
