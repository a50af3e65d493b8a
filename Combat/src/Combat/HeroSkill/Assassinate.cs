/*
 * A collage skill whose passive turns the caster's hits into crits against victims that are at
 * risk or marked, and whose release strikes one target and marks it while both caster and target
 * survive.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Combat.HeroSkill
{
    public class Assassinate : CollageSkill
    {
        public override void DoPassive() 
        {
            _target.OnFight += (victim,damage) =>
            {
                // Using |= means an earlier crit is kept; this only ever turns crit on.
                damage.isCrit |= victim.IsRisk||victim.isAssassinMark; 
            };
        }
        
        protected override IEnumerator _DoRelease(Organism affecter,Item item)
        {
            
            // Hitting a controlled or already marked target first calls AddPercentSHD with 1 on
            // the caster.
            if (affecter.IsControlled || affecter.isAssassinMark)
            {
                _target.AddPercentSHD(1);
            }
            Damage damage = this.formulas[0].ToDamage(_target.Context);
            damage.position = item.position;
            var data = new CombatData(_target, affecter, damage);
            data.animationName = "skill";

            yield return CombatController.Instance.DoAttack(data);
        }

        protected override void SkillEffect(Organism org, Damage dag)
        {
            if (_target.isDestroyed) return;
            if (!org.isDestroyed)
                 org.AddBuff<AssassinMark>(1, null);  
        }
        
    }
}
