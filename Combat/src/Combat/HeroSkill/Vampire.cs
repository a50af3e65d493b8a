/*
 * Hero skill whose fake death turns the unit into a coffin form and later revives it. DoPassive
 * loads the hero's two skeleton assets, caches attack range, move range and max HP, and hooks
 * OnFakeDie. Damage dealt during a release heals the hero and adds layers. With at least 3 layers,
 * a fake death queues the hero for AnimationPassive; otherwise it dies. Change(false) builds the
 * coffin, and Back counts two turn ends before Change(true) restores the cached stats and sets HP
 * from the layers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
namespace Combat.HeroSkill
{
    public class Vampire : EnergySkill
    {
        int _layer;
        bool isSkill = false;

        SkeletonDataAsset peopleSkeleton;
        SkeletonDataAsset conffinSkeleton;

        int atkR;
        int moveR;
        int backTurn;
        int maxHP;

        public Vampire() : base()
        {
        }

        public override List<SkillData> GetSkillDatas()
        {
            var skillDatas = base.GetSkillDatas();
            // The base list must hold at least two entries; the second one receives the current
            // layer count.
            skillDatas[1].layer = _layer;
            return skillDatas;
        }

        public override void DoPassive()
        {
            BundleManager.Instance.Load(BundleConfig.ANIMATION_HERO + _target.Id, (bundle) =>
             {
                 peopleSkeleton = bundle.LoadAsset<SkeletonDataAsset>("people_SkeletonData");
                 conffinSkeleton = bundle.LoadAsset<SkeletonDataAsset>("conffin_SkeletonData");
                 _target.ChangeAnimation(peopleSkeleton);
             });

            // Cached here so Change(true) can restore them after the coffin form zeroes ranges and
            // sets max HP to 400.
            atkR = _target.atkR;
            moveR = _target.moveRange;
            maxHP = _target.maxHp;
            _DoPassive();
        }

        void _DoPassive()
        {
            _target.OnFakeDie += () =>
            {
                _target.cantBack++;
                // Three layers are needed: one overflowing heal (+3) or two normal ones (+2 each).
                if (_layer >= 3)
                {
                    CombatController.Instance.DamagePassiveAnima.Add(_target);
                }
                else
                {
                    _target.SuddenDie();
                }
            };
        }


        public override IEnumerator AnimationPassive()
        {
            yield return Change(false);
        }

        protected override IEnumerator<Item> GetItems(Item item)
        {
            return _target.GetAttackItems(item.position).GetEnumerator();
        }

        protected override IEnumerator _DoRelease2(Item item)
        {
            CombatData data = new CombatData();
            data.attacker = _target;
            data.animationName = "skill";
            Damage damage = formulas[0].ToDamage(_target.Context);
            damage.position = item.position;
            data.victim = new VictimData(item.Body, damage);
            yield return CombatController.Instance.DoAttack(data);
        }

        protected override void SkillEffect(Organism org, Damage damage)
        {
            // The overflow test uses hp before healing: hp 900, maxHp 1000 and damage 150 give
            // 1050, so +3; with hp 500 it is +2.
            _layer += (_target.hp + damage.Final() > _target.maxHp) ? 3 : 2;
            _target.Treat(_target, damage.Final());
        }

        IEnumerator Change(bool isPeople)
        {
            var entry = _target.skeletonAnimation.state.SetAnimation(0, "passive",false);
            // The stat swap waits until the non-looping passive animation on track 0 has finished.
            yield return new WaitForSpineAnimationComplete(entry);
            if (isPeople)
            {
                _target.SetAnimationDataAsset(peopleSkeleton);
                // Undoes the double increment made when entering coffin form.
                _target.cantActionCount--;
                _target.cantActionCount--;
                _target.atkR = atkR;
                _target.moveRange = moveR;
                _target.maxHp = maxHP;
                _layer = Mathf.Min(_layer, 10);
                // HP is capped layers in tenths of max HP: 7 layers on 1000 gives 700; 12 layers
                // is capped to 10, giving 1000.
                _target.hp = (int)(_target.maxHp * _layer * 0.1f);
                _target.RemoveBuff<SummonVampire>();

                _target.OnEndTurn -= Back;
                _layer = 0;
                _DoPassive();
            }
            else
            {
                _target.SetAnimationDataAsset(conffinSkeleton);
                _target.cantActionCount++;
                _target.cantActionCount++;
                _target.atkR = 0;
                _target.moveRange = 0;
                _target.maxHp = 400;
                _target.hp = 400;
                _target.AddBuff<SummonVampire>(1, null);
                backTurn = 2;
                _target.OnEndTurn += Back;
            }
        }

        public void Back()
        {
            // Runs on each owner turn end; with backTurn set to 2, revival starts on the second
            // turn end.
            backTurn--;
            if (backTurn <= 0)
            {
                // Started on CombatController because Back is an event handler, not a coroutine.
                CombatController.Instance.StartCoroutine(Change(true));
            }
        }
    }
}
