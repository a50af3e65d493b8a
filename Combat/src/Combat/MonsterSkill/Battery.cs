/*
 * Each time CombatController raises EndAttack, the owner makes a magic attack on the nearest unit
 * in Enemies and then loses 40% of its max HP. Do subscribes to that controller-wide event. UnDo
 * unsubscribes, and Monster.RemoveSkill calls it on sudden death.
 */
using System.Collections;
using System.Collections.Generic;

namespace Combat.MonsterSkill
{
    /// <summary>
    /// 电力充幅
    /// 行动结束后，对范围最近的敌方单位造成一次魔法攻击；怪物扣除40%生命值
    /// </summary>
    public class Battery : BaseSkill
    {
        public Battery() : base() { }

        protected override void Do()
        {
            CombatController.Instance.EndAttack += _Battery;
        }

        public override void UnDo()
        {
            CombatController.Instance.EndAttack -= _Battery;
        }

        IEnumerator _Battery()
        {
            int minRange = int.MaxValue;
            Organism target = null;
            Item damagePostion = null;
            foreach (Organism org in CombatController.Instance.Enemies)
            {
                int distance = int.MaxValue;
                if (org is Boss)
                {
                    distance = (org as Boss).Distance(_target.Position);
                }
                if (org is Character)
                {
                    distance = (org as Character).Position.Distance(_target.Position);
                }
                // Strict less-than keeps the first unit found when distances tie.
                if (distance < minRange)
                {
                    minRange = distance;
                    target = org;
                    damagePostion = org is Character ? (org as Character).Item : null;
                }
            }
            // For a boss, the hit goes to the body of the first of its cells at exactly the
            // nearest distance.
            if (target is Boss)
            {
                foreach(Item item in (target as Boss).Items)
                {
                    if (item.position.Distance(_target.Position) == minRange)
                    {
                        damagePostion = item;
                        target = item.Body;
                        break;
                    }
                }
                
            }
            // No attack is made without a target cell or while the owner cannot act, but the HP
            // loss below still applies.
            if (target != null && damagePostion != null && _target.CanAction)
            {
                CombatData data = new CombatData();
                data.attacker = _target;
                // Damage is 1.1 POW + 0.2 ATK + 60: POW 100 and ATK 50 give 180.
                Damage damage = Damage.newInstance(_target.POW * 1.1f + _target.ATK * 0.2f + 60, DamageType.Magic);
                damage.position = damagePostion.position;
                data.victim = new VictimData(target, damage);
                data.animationName = "attack";
                yield return CombatController.Instance.DoAttack(data);
            }
            _target.AddHP(-_target.maxHp * 0.4f);
        }
    }
}
