using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Base of a skill slot in the unit panels: frame, mask and icon of one skill; hovering it shows
/// the skill's tooltip (Combat.SkillShow).
/// </summary>
public abstract class SkillShow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    protected SkillData _skill;
    public RawImage frame;
    public Image mask;
    public RawImage icon;
    public Transform showPos; //提示框位置

    public abstract void OnPointerEnter(PointerEventData eventData);

    public abstract void OnPointerExit(PointerEventData eventData);

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
