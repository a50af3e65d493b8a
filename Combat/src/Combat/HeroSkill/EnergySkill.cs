/*
 * Base for hero skills that cost energy, or cost HP when the owner's isHpToEnergy is set.
 * CanActive checks that the cost can be paid. DoActive shows each cell from GetItems on the map.
 * DoRelease pays the cost, hooks SkillEffect onto the owner's BeforeBacked while _DoRelease2 runs,
 * then unhooks it. Subclasses change the cost, the cells and the release by overriding Energy,
 * GetItems and _DoRelease2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Combat.HeroSkill
{
    public abstract class EnergySkill : BaseSkill
    {
        public int energy;
        protected bool isArrow = false;

        protected EnergySkill() : base()
        {
        }

        virtual protected int Energy { get { return energy; } }
        public int TrueEnergy { get { return Energy; } }

        public override List<SkillData> GetSkillDatas()
        {
            var skillDatas = base.GetSkillDatas();
            // The first entry must be a HeroSkillData, or the as-cast yields null and the next
            // line throws.
            HeroSkillData data = skillDatas[0] as HeroSkillData;
            data.energy = TrueEnergy;
            return skillDatas;
        }

        virtual protected IEnumerator _DoRelease2(Item item)
        {
            yield return null;
        }

        virtual protected IEnumerator<Item> GetItems(Item item)
        {
            yield return item;
        }

        protected override void DoActive(Item item)
        {
            var itemIE = GetItems(item);
            while (itemIE.MoveNext())
            {
                MapController.Instance.ShowItem(itemIE.Current, 1);
            }
            
        }

        protected override IEnumerator DoRelease(Item item)
        {
            if (_target.isHpToEnergy)
            {
                // HP cost is TrueEnergy percent of max HP, at least 1: energy 30 with maxHp 500
                // costs 150.
                float hpCost = Mathf.Max(1, TrueEnergy / 100f * _target.maxHp);
                _target.AddHP(-1*hpCost);
            }
            else
            {
                // saveEnergy discounts the charge and the cast truncates: energy 40 with
                // saveEnergy 0.25 deducts 30.
                CombatController.Instance.AddEnergy(-(int)(TrueEnergy * (1 - _target.saveEnergy)));
            }
            _target.BeforeBacked += SkillEffect;
            yield return _DoRelease2(item);
            _target.BeforeBacked -= SkillEffect;
        }

        public override bool CanActive()
        {
            if (_target.isHpToEnergy)
            {
                return _target.HpScale > TrueEnergy / 100f && _target.hp > 1;
            }
            else
            {
                return CombatController.Instance.Energy >= TrueEnergy;
            }
        }
    }
}
