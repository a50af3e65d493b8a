/*
 * Combat version of the skill icon. SetData fills the icon, the layer count and the active or
 * passive frame from a SkillData, resolving the description's formulas against the organism's
 * context. Hovering queues SkillShowEvents of type 1 so the tooltip appears at showPos.
 */
using Game.FormulaExt;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Combat
{
    public class SkillShow : global::SkillShow, IPointerEnterHandler, IPointerExitHandler
    {
        public Text layer;

        public void SetData(Organism organism, SkillData skill)
        {
            gameObject.SetActive(true);
            // The resolved text is written back into skill.desc, so anything reading this
            // SkillData afterwards sees computed values instead of the {f:...} markers.
            skill.desc = skill.desc.ReplaceFormula(organism.Context);
            _skill = skill;
            layer.text = skill.layer > 0 ? skill.layer.ToString() : string.Empty;
            if (skill.isActive)
            {
                // Active skills get frame and mask set 0; passive skills get set 1.
                frame.texture = Resources.Load<Texture>("Image/SkillFrame/Frame0");
                mask.sprite = Resources.Load<Sprite>("Image/SkillFrame/Mask0");
            }
            else
            {
                frame.texture = Resources.Load<Texture>("Image/SkillFrame/Frame1");
                mask.sprite = Resources.Load<Sprite>("Image/SkillFrame/Mask1");
            }

            icon.texture = skill.texture;
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            // Type 1 makes the tooltip choose its side by screen half, instead of the fixed
            // bottom-left layout used for type 0.
            Singleton<EventManager>.Instance.QueueEvent(
                new SkillShowEvent(1, true, _skill, showPos.position));
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            Singleton<EventManager>.Instance.QueueEvent(
                new SkillShowEvent(1, false, _skill, showPos.position));
        }
    }
}
