/*
 * Base skill record: ToData packs the name, description and icon into a new SkillData for display,
 * and subclasses can override it to add more. Id gives the numeric id as a string.
 */
using UnityEngine;

namespace Combat
{
    public class AbstractSkill
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int id;

        public string animation;

        public string name;

        public string desc;

        public Texture2D icon;

        public AbstractSkill()
        {
        }

        #region 属性

        public string Id => id.ToString();
        
        #endregion
        
        public virtual SkillData ToData()
        {
            return new SkillData() {name = name, desc = desc, texture = icon};
        }
    }
}
