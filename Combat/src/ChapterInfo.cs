/*
 * Shows a chapter's text on this object's Text component and moves the object to a given sibling
 * position; hiding only deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterInfo : MonoBehaviour
{
    private Text info;

    private void Awake()
    {
        info = GetComponent<Text>();
    }

    private void Start()
    {
    }

    public void SetShow(string text, int index)
    {
        gameObject.SetActive(true);
        info.text = text;
        transform.SetSiblingIndex(index);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
