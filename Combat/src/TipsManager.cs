using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Player feedback kept across scenes: a short note (toast), a confirm dialog and the first-visit help marker.
/// </summary>
public class TipsManager : Singleton<TipsManager>
{
    public Text note;
    public ShowConfirm confirm;

    private const float NOTE_SEC = 2f;
    private Coroutine hideNote;
    private GameObject uiTip;

    private void Awake()
    {
        note.gameObject.SetActive(false);
        confirm.gameObject.SetActive(false);
    }

    public void ShowNote(string text)
    {
        note.text = text;
        note.gameObject.SetActive(true);
        if (hideNote != null)
        {
            StopCoroutine(hideNote);
        }
        hideNote = StartCoroutine(HideNote());
    }

    private IEnumerator HideNote()
    {
        yield return new WaitForSeconds(NOTE_SEC);
        note.gameObject.SetActive(false);
        hideNote = null;
    }

    /// <summary>
    /// The dialog closes itself on either button before the given action (which may be null) runs.
    /// </summary>
    public void ShowConfirm(string text, UnityAction cancel, UnityAction confirm)
    {
        this.confirm.gameObject.SetActive(true);
        this.confirm.SetShow(text, cancel, confirm);
    }

    /// <summary>
    /// Puts the single help marker on the given toggle, moving it from where it was.
    /// </summary>
    public void AddUITip(Transform toggleTransform)
    {
        RemoveUITip();
        uiTip = new GameObject("UITip");
        uiTip.transform.SetParent(toggleTransform, false);
    }

    public void RemoveUITip()
    {
        if (uiTip != null)
        {
            Destroy(uiTip);
        }
        uiTip = null;
    }
}
