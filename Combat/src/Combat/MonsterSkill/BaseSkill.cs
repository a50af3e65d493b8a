/*
 * Base for monster passives. OwnTo binds the owner, puts val into desc's {0}, requests the icon
 * and calls Do. UnDo does nothing unless a subclass overrides it.
 */
using UnityEngine;

namespace Combat.MonsterSkill
{
    public abstract class BaseSkill
    {
        public int id;
        public string name;
        public string desc;
        public int val;
        public Texture2D icon;

        protected Monster _target;

        public string Id {get { return id.ToString(); } }

        public void OwnTo(Monster monster)
        {
            _target = monster;
            desc = desc.Replace("{0}", val.ToString());

            BundleManager.Instance.Load<Texture2D>(BundleConfig.SPRITE_MONSTER_PASSIVE, Id, (t) => {
                icon = t;
            });

            Do();
        }

        /// <summary>
        /// icon holds only what the load callback has set by the time this runs.
        /// </summary>
        public SkillData ToData()
        {
            return new SkillData() { name = name, desc = desc, texture = icon };
        }

        protected abstract void Do();

        public virtual void UnDo() { }

    }
}
