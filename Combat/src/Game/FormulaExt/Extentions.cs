/*
 * Finds formula markers written as {f:expression} or {f:expression,Type} in skill text and parses
 * each one into a Formula. ReplaceFormula rebuilds the text with each computed value, and
 * ReserveFormula with the value followed by the source expression. Both use GetFormulars, which
 * returns the formulas plus the literal segments around them, one more segment than formulas, so
 * text and values alternate. GetContext builds a SkillContext from a hero's stats for those
 * formulas to read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using UnityEngine;

namespace Game.FormulaExt
{
    /// <summary>
    /// 技能工具集，处理技能公式
    /// </summary>
    public static class Extentions
    {
        #region string扩展

        /// <summary>
        /// 将str中的公式替换为结果
        /// </summary>
        /// <param name="str"></param>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static string ReplaceFormula(this string str, SimpleExpression.IContext ctx)
        {
            var builder = new System.Text.StringBuilder();
            List<string> strSet;
            var formulas = str.GetFormulars(out strSet);
            // Example: "Deal {f:ATK*2,Physics} damage" splits into segments "Deal " and " damage"
            // with one Physics formula, so a value of 20 yields "Deal <color=#EB3629FF>20</color>
            // damage".
            builder.Append(strSet[0]); //第一个元素也需要放入
            if (formulas != null)
            {
                for (int i = 0; i < formulas.Count; i++)
                {
                    builder.Append(formulas[i].RichCalc(ctx) + strSet[i + 1]);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// 将str中的公式替换为原式和结果
        /// </summary>
        public static string ReserveFormula(this string str, SimpleExpression.IContext ctx)
        {
            var builder = new System.Text.StringBuilder();
            List<string> strSet;
            var formulas = str.GetFormulars(out strSet);
            builder.Append(strSet[0]); //第一个元素也需要放入
            for (int i = 0; i < formulas.Count; i++)
            {
                Formula formula = formulas[i];
                // The value comes first, then the source in blue parentheses, e.g. a red 20
                // followed by (ATK*2).
                builder.Append(formula.RichCalc(ctx) + formula.RichText() + strSet[i + 1]);
            }

            return builder.ToString();
        }

        public static List<Formula> ExtractFormulas(this string str)
        {
            List<string> strSet;
            return str.GetFormulars(out strSet);
        }

        /// <summary>
        /// 提取出所有的公式
        /// </summary>
        private static List<Formula> GetFormulars(this string str, out List<string> strs)
        {
            string beginSym = "{f:";
            string endSym = "}";
            int begin = 0;
            var set = new List<Formula>();
            strs = new List<string>();
            // str is cut past each marker, so every search starts at the front of the remaining
            // text.
            while ((begin = str.IndexOf(beginSym)) != -1)
            {
                int exprStart = begin + beginSym.Length;
                // The first '}' after the marker ends it, so an expression cannot contain braces,
                // and an unclosed marker throws.
                int end = str.IndexOf(endSym, exprStart);
                if (end == -1)
                {
                    throw new Exception(str + "找不到公式结束符'}'");
                }

                string formula = str.Substring(exprStart, end - exprStart);
                // Only the first two comma-separated parts are read. The type name must match a
                // FormulaType member or Enum.Parse throws, and with no type the formula stays
                // Cure.
                string[] parts = formula.Split(',');
                string expression = parts[0];
                SimpleExpression.Node root = SimpleExpression.Parser.Parse(expression);
                Formula f = new Formula(root, expression);
                if (parts.Length > 1)
                {
                    f.type = (FormulaType) Enum.Parse(typeof(FormulaType),parts[1]);
                }

                set.Add(f);
                strs.Add(str.Substring(0, begin));
                str = str.Substring(end + 1);
            }

            // The trailing segment is added even when no marker was found, so strs always holds
            // formulas + 1 entries and strs[0] always exists.
            strs.Add(str);
            return set;
        }

        #endregion

        public static SkillContext GetContext(this View.VHero hero)
        {
            return new SkillContext()
            {
                atk = hero.attack,
                pow = hero.magicPower,
                maxHp = hero.hp,
                hp = hero.hp,
                arm = hero.armor
            };
        }
    }
}
