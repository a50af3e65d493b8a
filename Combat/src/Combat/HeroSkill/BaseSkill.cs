/*
 * Abstract hero skill holding display text and icons for an active and a passive part. OwnTo binds
 * it to a Hero, loads both icons and extracts formulas from both descriptions. Active sets
 * isActive according to CanActive. Release then either runs the subclass's DoRelease once or falls
 * back to a normal attack on the tile's occupant.
 */
using Game.FormulaExt;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Combat.HeroSkill
{
    public abstract class BaseSkill
    {
        public string activeName;
        public string activeDesc;
        public Texture2D activeIcon;
        public string passiveName;
        public string passiveDesc;
        public Texture2D passiveIcon;
        protected List<Formula> formulas;
        protected Hero _target;
        public bool isActive;

        protected abstract void DoActive(Item item);
        protected BaseSkill() { }

        public virtual List<SkillData> GetSkillDatas()
        {
            List<SkillData> datas = new List<SkillData>();
            // The active entry comes first and is flagged isActive; the passive entry follows.
            datas.Add(new HeroSkillData() { name = activeName, desc = activeDesc, texture = activeIcon,isActive=true });
            datas.Add(new SkillData() { name = passiveName, desc = passiveDesc, texture = passiveIcon });
            return datas;
        }

        public virtual void OwnTo(Hero character)
        {
            _target = character;
            Singleton<BundleManager>.Instance.Load(BundleConfig.SPRITE_HERO + _target.id, "active",
                (Texture2D t) => { activeIcon = t; });
            Singleton<BundleManager>.Instance.Load(BundleConfig.SPRITE_HERO + _target.id, "passive",
                (Texture2D t) => { passiveIcon = t; });
            // Both descriptions must be set before OwnTo is called, since both are parsed here.
            formulas = activeDesc.ExtractFormulas();
            formulas.AddRange(passiveDesc.ExtractFormulas());
        }

        public virtual void DoPassive() { }
        public virtual void UnPassive() { }
        protected virtual IEnumerator DoRelease(Item item) { yield return new WaitForEndOfFrame(); }
        protected virtual void SkillEffect(Organism org, Damage dag) { }
        public virtual IEnumerator AnimationPassive() { yield return null; }

        public virtual void Active(Item item)
        {
            // CanActive is false unless overridden, so a base skill never activates; the edge
            // overlay is hidden only when it does.
            if (CanActive())
            {
                MapController.Instance.HideEdge();
                DoActive(item);
                isActive = true;
            }
            else
                isActive = false;
        }
        public virtual IEnumerator Release(Item item)
        {
            if (isActive)
            {
                // Cleared before the callback and DoRelease, so one activation gives one release.
                // Without activation, a tile with no body yields nothing.
                isActive = false;                                       //释放后取消激活
                if (CombatController.Instance.SkillRelease != null)
                { CombatController.Instance.SkillRelease(_target); }
                yield return DoRelease(item);
            }
            else if (item.HasBody(true))              //目标上有物体则攻击
            {
                Damage damage = _target.NormalDamage;
                damage.position = item.position;
                CombatData data = new CombatData(_target, item.Body, damage);
                yield return CombatController.Instance.DoAttack(data);
            }
        }

        protected virtual void NoActive(Item item)
        {
            MapController.Instance.ShowEdge(item.position, _target.atkR);
        }
        public virtual bool CanActive() { return false; }
    }
}
