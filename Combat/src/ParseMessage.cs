/*
 * Extension methods that turn item, equipment and monster passive skill data into rich-text
 * tooltip strings, turn time spans into localized text, and add an underscore underline to a UI
 * Text. The tooltip builders share one layout: a gold size-25 name line, then body lines, then the
 * description in grey after ParseLine. The equipment and passive-skill builders also return the
 * deduplicated term ids found while extracting text, for a tip panel to list beside the text.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public static class ParseMessage
{
    public static string ParseItemInfo(this View.VItem vItem)
    {
        StringBuilder stringBuilder = new StringBuilder(10);

        stringBuilder.AppendFormat("<size=25><color={0}>{1}</color></size>\n", "#FFB32BFF", vItem.name);
        // The category line's localization key is GLOBAL_ITEM_ plus the upper-cased category name.
        stringBuilder.AppendFormat("{0}\n", Localizer.GetText("GLOBAL_ITEM_" + vItem.category.ToString().ToUpper()));
        stringBuilder.AppendFormat("{0}{1}\n", Localizer.GetText("GLOBAL_ITEM_LAYNUM"), vItem.layNum);

        if (vItem.access != null)
        {
            stringBuilder.AppendFormat("{0}：", Localizer.GetText("GLOBAL_ITEMACCESS_TITLE"));
            // Sources are joined with full-width commas, and the list ends with a line break; a
            // type matching none of the branches adds no text but still gets its separator.
            for (int i = 0, len1 = vItem.access.types.Length; i < len1; i++)
            {
                int type = vItem.access.types[i];
                //通关副本
                if (type == (int)View.Access.Checkpoint)
                {
                    stringBuilder.AppendFormat("{0}（", Localizer.GetText("GLOBAL_ITEMACCESS_POINT"));
                    // Each checkpoint id is looked up for its name, and the names go inside
                    // full-width brackets after the checkpoint label, so ids 3 and 7 give the
                    // label, then both names in brackets with a comma between.
                    for (int j = 0, len2 = vItem.access.cpIds.Length; j < len2; j++)
                    {
                        int cpId = vItem.access.cpIds[j];
                        var cp = GameManager.Instance.GetCheckpoint(cpId);
                        stringBuilder.Append(cp.name);
                        if (j < len2 - 1)
                        {
                            stringBuilder.Append("，");
                        }
                        else
                        {
                            stringBuilder.Append("）");
                        }
                    }
                }
                else if (type == (int)View.Access.Farm)
                {
                    stringBuilder.Append(Localizer.GetText("GLOBAL_ITEMACCESS_FARM"));
                }
                else if (type == (int)View.Access.Ore)
                {
                    stringBuilder.Append(Localizer.GetText("GLOBAL_ITEMACCESS_ORE"));
                }
                else if (type == (int)View.Access.Fish)
                {
                    stringBuilder.Append(Localizer.GetText("GLOBAL_ITEMACCESS_FISH"));
                }
                else if (type == (int)View.Access.Shop)
                {
                    stringBuilder.Append(Localizer.GetText("GLOBAL_ITEMACCESS_SHOP"));
                }
                else if (type == (int)View.Access.Research)
                {
                    stringBuilder.Append(Localizer.GetText("GLOBAL_ITEMACCESS_LAB"));
                }
                else if (type == (int)View.Access.Task)
                {
                    stringBuilder.Append(Localizer.GetText("GLOBAL_ITEMACCESS_MISSION"));
                }

                if (i < len1 - 1)
                {
                    stringBuilder.Append("，");
                }
                else
                {
                    stringBuilder.Append("\n");
                }
            }
        }

        stringBuilder.AppendFormat("<color={0}>{1}</color>", "#9F9F9FFF", vItem.desc.ParseLine());

        return stringBuilder.ToString();
    }

    public static string ParseEquipInfo(this View.VEquipment vEquip, out List<int> terms)
    {
        StringBuilder stringBuilder = new StringBuilder(10);
        stringBuilder.AppendFormat("<size=25><color={0}>{1}</color></size>\n", "#FFB32BFF", vEquip.name);

        // Each of the six stats gets a green line only when nonzero; a negative value is negated
        // and printed after a minus sign, so armor -5 shows as "- 5".
        if (vEquip.hp > 0)
            stringBuilder.AppendFormat(Localizer.GetText("GLOBAL_ATTR_HP") + " <color={0}>+ {1}</color>\n", "#2FDB62FF", vEquip.hp);
        else if(vEquip.hp<0)
            stringBuilder.AppendFormat(Localizer.GetText("GLOBAL_ATTR_HP") + " <color={0}>- {1}</color>\n", "#2FDB62FF", -vEquip.hp);

        if (vEquip.shield > 0)
            stringBuilder.AppendFormat(Localizer.GetText("GLOBAL_ATTR_SHIELD") + " <color={0}>+ {1}</color>\n", "#2FDB62FF", vEquip.shield);
        else if (vEquip.shield < 0)
            stringBuilder.AppendFormat(Localizer.GetText("GLOBAL_ATTR_SHIELD") + " <color={0}>- {1}</color>\n", "#2FDB62FF", -vEquip.shield);

        if (vEquip.attack > 0)
            stringBuilder.AppendFormat(Localizer.GetText("GLOBAL_ATTR_ATTACK") + " <color={0}>+ {1}</color>\n", "#2FDB62FF", vEquip.attack);
        else if (vEquip.attack < 0)
            stringBuilder.AppendFormat(Localizer.GetText("GLOBAL_ATTR_ATTACK") + " <color={0}>- {1}</color>\n", "#2FDB62FF", -vEquip.attack);

        if (vEquip.magicPower > 0)
            stringBuilder.AppendFormat(Localizer.GetText("GLOBAL_ATTR_MAGIC") + " <color={0}>+ {1}</color>\n", "#2FDB62FF", vEquip.magicPower);
        else if (vEquip.magicPower < 0)
            stringBuilder.AppendFormat(Localizer.GetText("GLOBAL_ATTR_MAGIC") + " <color={0}>- {1}</color>\n", "#2FDB62FF", -vEquip.magicPower);

        if (vEquip.armor > 0)
            stringBuilder.AppendFormat(Localizer.GetText("GLOBAL_ATTR_ARMOR") + " <color={0}>+ {1}</color>\n", "#2FDB62FF", vEquip.armor);
        else if (vEquip.armor < 0)
            stringBuilder.AppendFormat(Localizer.GetText("GLOBAL_ATTR_ARMOR") + " <color={0}>- {1}</color>\n", "#2FDB62FF", -vEquip.armor);

        if (vEquip.resistance > 0)
            stringBuilder.AppendFormat(Localizer.GetText("GLOBAL_ATTR_RESISTANCE") + " <color={0}>+ {1}</color>\n", "#2FDB62FF", vEquip.resistance);
        else if (vEquip.resistance < 0)
            stringBuilder.AppendFormat(Localizer.GetText("GLOBAL_ATTR_RESISTANCE") + " <color={0}>- {1}</color>\n", "#2FDB62FF", -vEquip.resistance);

        // Term ids from every attribute are merged without duplicates, in first-seen order; each
        // attribute's display text from ExtractTerm becomes a blue line.
        terms = new List<int>();
        var attributes = vEquip.GetAttributes();
        for (int i = 0; i < attributes.Count; i++)
        {
            string showStr;
            var termIds = attributes[i].ExtractTerm(out showStr);
            if (termIds != null && termIds.Length > 0)
            {
                for (int j = 0; j < termIds.Length; j++)
                {
                    if (terms.Contains(termIds[j])) continue;
                    terms.Add(termIds[j]);
                }
            }

            stringBuilder.AppendFormat("<color={0}>{1}</color>\n", "#2BA7FFFF", showStr);
        }
        // Unlike the item builder, a null description is skipped here.
        if (vEquip.desc != null)
            stringBuilder.AppendFormat("<color={0}>{1}</color>", "#9F9F9FFF", vEquip.desc.ParseLine());

        return stringBuilder.ToString();
    }

    /// <summary>
    /// 转换为文字
    /// </summary>
    /// <param name="span"></param>
    /// <returns></returns>
    public static string PraseTimeToSeconds(this TimeSpan span)
    {
        // The largest unit whose total is above 1 wins and is floored: 1.5 hours gives 1 hour, but
        // exactly 1 hour fails the hour test and reads as 60 minutes. Spans under one second,
        // including zero and negative ones, return an empty string.
        if (span.TotalDays > 1)
        {
            return string.Format(Localizer.GetText("GLOBAL_TIME_DAY"), (int)Math.Floor(span.TotalDays));
        }
        else if (span.TotalHours > 1)
        {
            return string.Format(Localizer.GetText("GLOBAL_TIME_HOUR"), (int)Math.Floor(span.TotalHours));
        }
        else if (span.TotalMinutes > 1)
        {
            return string.Format(Localizer.GetText("GLOBAL_TIME_MIN"), (int)Math.Floor(span.TotalMinutes));
        }
        else if (span.TotalSeconds >= 1)
        {
            return string.Format(Localizer.GetText("GLOBAL_TIME_SEC"), (int)Math.Floor(span.TotalSeconds));
        }
        return string.Empty;

    }

    public static string PraseTimeToDay(this TimeSpan span)
    {
        // Exactly one day or less, including negative spans, uses the less-than-a-day text.
        if (span.TotalDays > 1)
        {
            return string.Format(Localizer.GetText("GLOBAL_TIME_DAY"), (int)Math.Floor(span.TotalDays));
        }
        else
        {
            return string.Format(Localizer.GetText("GLOBAL_TIME_LESSONEDAY"));
        }
    }

    public static string ParseMonsterPassiveInfo(this View.MonsterPassiveSkill skill, out List<int> terms)
    {
        StringBuilder stringBuilder = new StringBuilder(10);
        stringBuilder.AppendFormat("<size=25><color={0}>{1}</color></size>\n", "#FFB32BFF", skill.name);
        terms = new List<int>();
        if (!string.IsNullOrEmpty(skill.desc))
        {
            string str = string.Empty;
            // Literal {0} in the description is replaced by val before term extraction, so "Deals
            // {0}" with val 30 becomes "Deals 30"; terms stays an empty list when the description
            // is empty or has no terms.
            var list = skill.desc.Replace("{0}", skill.val.ToString()).ExtractTerm(out str);
            if(list!=null && list.Length > 0)
            {
                terms = list.Distinct().ToList();
            }
              
            // Only the text returned by ExtractTerm is shown, not the raw description.
            stringBuilder.Append(str);
        }
        return stringBuilder.ToString();
    }

    public static void CreateLink(this UnityEngine.UI.Text text)
    {
        // The clone becomes a blue child stretched over the original with zero offsets, so it
        // covers the same box with the same font.
        var link = UnityEngine.Object.Instantiate(text);
        link.name = "Underline";

        Color color;
        ColorUtility.TryParseHtmlString("#2BA7FFFF", out color);
        link.color = color;

        link.transform.SetParent(text.transform);
        RectTransform rectT = link.rectTransform;
        rectT.anchoredPosition3D = Vector3.zero;
        rectT.offsetMax = Vector2.zero;
        rectT.offsetMin = Vector2.zero;

        rectT.anchorMax = Vector2.one;
        rectT.anchorMin = Vector2.zero;

        link.text = "_";
        var particularWidth = link.preferredWidth;
        var allWidth = text.preferredWidth;
        // The underscore count is the original width over one underscore's width, rounded: a
        // 110-wide text with 8-wide underscores gives 13.75, so 14 underscores. The loop starts at
        // 1 because one underscore is already there.
        var num = Mathf.Round(allWidth / particularWidth);
        for (int i = 1; i < num; i++)
        {
            link.text +="_";
        }
    }
}
