/*
 * Base class for a guide dialog: a speaker's name and picture, a line of text, and a "next"
 * button. Awake finds the children by fixed paths under "Dialog". SetDialog shows a GuideDialog
 * and places the button after the last character of the text. Subclasses advance the guide by
 * overriding Next, which is reached from the button, after a two-second delay, or once the combat
 * hero has stopped acting.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideUI : MonoBehaviour
{
    protected Transform dialogT;
    protected RawImage picture;
    protected Text Name;
    protected Text content;
    protected Button nextStep;

    public virtual void Awake()
    {
        // The hierarchy must contain Dialog with Picture, Name/Name, Content and Next, or these
        // lookups fail.
        dialogT = transform.Find("Dialog");
        picture = dialogT.Find("Picture").GetComponent<RawImage>();
        Name = dialogT.Find("Name/Name").GetComponent<Text>();
        content = dialogT.Find("Content").GetComponent<Text>();
        nextStep = dialogT.Find("Next").GetComponent<Button>();
        nextStep.onClick.AddListener(NextStep);
    }

    public virtual void Start()
    {
    }

    public virtual void SetDialog(GuideDialog guideDialog)
    {
        gameObject.SetActive(true);
        dialogT.gameObject.SetActive(true);
        // guideDialog.id is used both as a hero id for the name and as part of the picture's
        // bundle path.
        Name.text = GameManager.Instance.GetHero(guideDialog.id).name;
        Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + guideDialog.id, "dialogue", picture);
        content.text = guideDialog.dialog;
        SetButtonPos();
    }

    public virtual void NextStep()
    {
        // Hides only the dialog box and leaves the guide object active for the next step.
        dialogT.gameObject.SetActive(false);
        Next();
    }

    public virtual void IEShow()
    {
        StartCoroutine(IEShowNext());
    }

    protected virtual IEnumerator IEShowNext()
    {
        yield return new WaitForSeconds(2);
        Next();
    }

    protected virtual IEnumerator IENext()
    {
        // Checks the condition each frame and calls Next only once CombatController reports that
        // no hero is in action.
        yield return new WaitUntil(() => Singleton<Combat.CombatController>.Instance.HeroInAction == false);
        Next();
    }

    public virtual void Next()
    {
    }

    /// <summary>
    /// Lays out the text off screen with the same settings to find where the last character ends.
    /// Each character has four vertices, so vertex index*4+2 belongs to the last character. The
    /// button goes one button-width right of that point and 20 units lower. The content text must
    /// not be empty, or the index is negative.
    /// </summary>
    public void SetButtonPos()
    {
        string text = content.text;
        TextGenerator textGenerator = new TextGenerator(text.Length);
        Vector2 extents = content.rectTransform.rect.size;
        textGenerator.Populate(text, content.GetGenerationSettings(extents));
        int index = content.text.Length - 1;
        int vertexIndex = index * 4;
        Vector3 position = textGenerator.verts[vertexIndex + 2].position;
        nextStep.transform.localPosition = new Vector3(position.x + (nextStep.transform as RectTransform).sizeDelta.x, position.y - 20, 0);
    }
}
