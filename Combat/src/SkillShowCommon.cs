/*
 * Tooltip for non-hero skills, driven by SkillShowEvent. Show parks the panel at startPos when
 * asked to hide or when the skill is a hero skill. Otherwise it picks a pivot and child order from
 * the event's type and screen side, moves to the event position and calls SetSkill. SetSkill
 * writes the title and the term-stripped description, sizes the info box from the text height, and
 * widens the outer box when a term panel is shown beside it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillShowCommon : SkillShowBase
{
    protected float moreHeight = 20f;

    public override void Show(SkillShowEvent skillEvent)
    {
        if (!skillEvent.isShow || skillEvent.skillData is HeroSkillData)
        {
            transform.position = startPos;
            return;
        }

        // Type 0 pins the panel's bottom-left corner to the point. Other types pin a top corner:
        // top-right, with info placed last, when the point is right of screen centre, so the panel
        // extends leftward.
        if (skillEvent.type == 0)
        {
            bottomRect.pivot = Vector2.zero;
            infoBottomRect.SetAsFirstSibling();
            GetComponent<HorizontalLayoutGroup>().childAlignment = TextAnchor.MiddleLeft;
            
        }
        else if (skillEvent.pos.x > Screen.width / 2)
        {
            bottomRect.pivot = Vector2.one;
            infoBottomRect.SetAsLastSibling();
            GetComponent<HorizontalLayoutGroup>().childAlignment = TextAnchor.UpperRight;
        }
        else
        {
            bottomRect.pivot = Vector2.up;
            infoBottomRect.SetAsFirstSibling();
            GetComponent<HorizontalLayoutGroup>().childAlignment = TextAnchor.UpperLeft;
        }

        transform.position = skillEvent.pos;
        SetSkill(skillEvent.skillData);
    }

    protected void SetSkill(SkillData data)
    {
        StringBuilder s = new StringBuilder(10);
        s.AppendFormat("<size=25><color={0}>{1}</color></size>\n", "#FFB32BFF", data.name);
        List<int> terms = new List<int>();
        string str = string.Empty;
        // ExtractTerm returns term codes and the text to display. Duplicate codes are dropped so
        // each term is listed once.
        int[] termCodes = data.desc.ExtractTerm(out str);
        if (termCodes != null && termCodes.Length > 0)
        {
            terms = termCodes.Distinct().ToList();
        }

        s.Append(str);
        info.text = s.ToString();
        float infoX = infoBottomRect.sizeDelta.x;
        // preferredHeight is read after info.text is set, so it measures the new text, and 20 is
        // added as padding.
        float infoY = info.preferredHeight + moreHeight;
        infoBottomRect.sizeDelta = new Vector2(infoX, infoY);
        infoRect.anchoredPosition = Vector2.zero;
        if (terms != null && terms.Count > 0)
        {
            float termX = 0, termY = 0;
            termShow.SetTerm(terms, out termX, out termY);
            // With terms, e.g. an info box of 300x120 and a term panel of 200x180, the outer box
            // becomes 500x180.
            float bottomX = infoX + termX;
            float bottomY = Mathf.Max(infoY, termY);
            bottomRect.sizeDelta = new Vector2(bottomX, bottomY);
        }
        else
        {
            termShow.HideTerm();
            bottomRect.sizeDelta = new Vector2(infoX, infoY);
        }
    }
}
