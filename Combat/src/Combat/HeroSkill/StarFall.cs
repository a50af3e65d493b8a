/*
 * Gives one turn of ResistanceUp to every hero that CombatController reports through SkillRelease,
 * until UnPassive removes the handler. The active skill hits every item returned by GetAttackItems
 * at the cast cell in one AOE attack, using clones of formulas[0] damage. The damage is doubled
 * when exactly one victim is hit.
 */
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
namespace Combat.HeroSkill
{
    public class StarFall : EnergySkill
    {

        public override void DoPassive()
        {
            Singleton<CombatController>.Instance.SkillRelease += _DoPassive;
        }


        public override void UnPassive()
        {
            Singleton<CombatController>.Instance.SkillRelease -= _DoPassive;
        }

        private void _DoPassive(Hero hero)
        {
            hero.AddBuff<ResistanceUp>(1);
        }

        protected override IEnumerator _DoRelease2(Item item)
        {
            var data = new CombatData();
            data.attacker = _target;
            data.animationName = "skill";
            Damage damage = formulas[0].ToDamage(_target.Context);
            var items = _target.GetAttackItems(item.position);
            foreach (var i in items)
            {
                // Each victim gets its own clone, so the scaling below touches only that entry.
                var clone = damage.Clone();
                clone.IsAOE = true;
                data.affects.Add(new VictimData(i.Body, clone));
            }
            if (data.affects.Count == 1)
            {
                // For example, a lone victim takes twice the base damage, while two or more
                // victims each take the normal amount.
                data.affects[0].damage.SetScale(2);
            }
            yield return Singleton<CombatController>.Instance.DoAttack(data);
        }
    }
}
