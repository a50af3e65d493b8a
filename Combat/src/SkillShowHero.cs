/*
 * Tooltip for hero skills, the counterpart of the common tooltip. Show handles only HeroSkillData
 * and places the panel the same way. SetSkill fills the title and description, then shows either
 * the energy cost or one icon per collage id, and sizes the outer box around the info and term
 * panels. Awake has to run first, because it finds the Energy and Collages children under the info
 * box and caches the Text and Image parts that SetSkill writes to.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillShowHero : SkillShowBase
{
    protected RectTransform energyT;
    protected Text energy;

    protected RectTransform collageT;
    protected Image[] collages;
    /// <summary>
    /// moreHeight pads the measured text height. collageHeight shifts the text down and the collage
    /// row left.
    /// </summary>
    protected float moreHeight = 50f;
    protected float collageHeight = 37f;
    
    protected override void Awake()
    {
        base.Awake();
        energyT = infoBottomRect.Find("Energy") as RectTransform;
        energy = energyT.GetComponentInChildren<Text>();
        collageT = infoBottomRect.Find("Collages") as RectTransform;
        collages = collageT.GetComponentsInChildren<Image>();
    }

    public override void Show(SkillShowEvent skillEvent)
    {
        if (!skillEvent.isShow || !(skillEvent.skillData is HeroSkillData))
        {
            transform.position = startPos;
            return;
        }

        HeroSkillData data = skillEvent.skillData as HeroSkillData;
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
        SetSkill(data);
    }

    protected void SetSkill(HeroSkillData data)
    {
        StringBuilder t = new StringBuilder(10);
        t.AppendFormat("<size=25><color={0}>{1}</color></size>\n","#FFB32BFF",data.name);
        List<int> terms = new List<int>();
        string str = string.Empty;
        int[] termCodes = data.desc.ExtractTerm(out str);
        if (termCodes != null && termCodes.Length > 0)
        {
            terms = termCodes.Distinct().ToList();
        }

        t.Append(str);

        info.text = t.ToString();

        float infoX = infoBottomRect.sizeDelta.x;
        float infoY = info.preferredHeight + moreHeight;
        infoBottomRect.sizeDelta = new Vector2(infoX, infoY);
        // Example: a preferredHeight of 100 gives infoY 150 and puts the text at y = 75 - 37 = 38.
        infoRect.anchoredPosition = new Vector2(0,infoY / 2 - collageHeight);

        // With no collages, the energy value is shown instead, offset half the box width left and
        // half its height up.
        if (data.collages == null || data.collages.Length <= 0)
        {
            collageT.gameObject.SetActive(false);
            energyT.gameObject.SetActive(true);
            energy.text = data.energy.ToString();
            energyT.anchoredPosition = new Vector2(-infoX / 2, infoY / 2);
        }
        else
        {
            collageT.gameObject.SetActive(true);
            energyT.gameObject.SetActive(false);
            collageT.anchoredPosition = new Vector2(-collageHeight,infoY / 2);
            int count = data.collages.Length;
            // Slots beyond the id count are hidden, and ids beyond the slot count are not shown.
            for (int i = 0; i < collages.Length; i++)
            {
                if (i < count)
                {
                    collages[i].gameObject.SetActive(true);
                    // Each slot's icon is loaded from the collage bundle by id into the RawImage
                    // under that slot.
                    Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_COLLAGE,data.collages[i].ToString(),collages[i].GetComponentInChildren<RawImage>());
                }
                else
                {
                    collages[i].gameObject.SetActive(false);
                }
            }
        }
        
        // Sizing matches the common tooltip: the width adds the term panel, and the height takes
        // the taller of the two panels.
        if (terms != null && terms.Count > 0)
        {
            float termX = 0, termY = 0;
            termShow.SetTerm(terms, out termX, out termY);
            float bottomX = infoX + termX;
            float bottomY = Mathf.Max(infoY, termY);
            bottomRect.sizeDelta = new Vector2(bottomX, bottomY);
        }
        else
        {
            termShow.HideTerm();
            bottomRect.sizeDelta = new Vector2(infoX,infoY);
        }
    }
}
