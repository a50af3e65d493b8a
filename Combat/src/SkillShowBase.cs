using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the skill tooltips (SkillShowCommon, SkillShowHero): finds the info box ("Info" with a
/// Text) and the term panel ("Terms"), keeps its resting position and listens to SkillShowEvent.
/// </summary>
public abstract class SkillShowBase : MonoBehaviour
{
    protected Vector3 startPos; //隐藏时的位置
    protected RectTransform bottomRect;
    protected RectTransform infoBottomRect;
    protected RectTransform infoRect;
    protected Text info;
    protected TermContent termShow;

    protected virtual void Awake()
    {
        startPos = transform.position;
        bottomRect = transform as RectTransform;
        infoBottomRect = transform.Find("Info") as RectTransform;
        info = infoBottomRect.GetComponentInChildren<Text>();
        infoRect = info.rectTransform;
        termShow = transform.Find("Terms").GetComponent<TermContent>();
        Singleton<EventManager>.Instance.AddListener<SkillShowEvent>(Show);
    }

    public abstract void Show(SkillShowEvent skillEvent);
}
