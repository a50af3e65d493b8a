/*
 * Monster unit that copies its stats from a VMonster and carries up to two passive skills.
 * PropertyCopy fills range, movement and movement attribute, builds each skill by reflection from
 * GameManager passive data, then starts loading the animation bundle and head texture.
 * GetSkillDatas reports the skills in slot order, skipping empty slots. SuddenDie undoes both
 * skills and clears both slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Spine.Unity;
using Combat.MonsterSkill;
using View;

namespace Combat
{
    public class Monster : Character
    {
        public MonsterSkill.BaseSkill firstSkill;
        public MonsterSkill.BaseSkill secondSkill;
         
        public Monster() : base()
        {
        }

        public override List<SkillData> GetSkillDatas()
        {
            List<SkillData> list = new List<SkillData>();
            if (firstSkill != null)
            {
                list.Add(firstSkill.ToData());
            }
            if (secondSkill != null)
            {
                list.Add(secondSkill.ToData());
            }
            return list;
        }
         
        public override void SuddenDie()
        {
            base.SuddenDie();
            RemoveSkill(firstSkill);
            RemoveSkill(secondSkill);
        }

        public void PropertyCopy(VMonster vm)
        {
            base.PropertyCopy(vm);
            atkR = vm.attackRange;
            moveRange = vm.move;
            moveAttr = vm.moveAttr;
            // Runs after moveAttr is copied, so a skill's Do, such as Fly's, can overwrite the
            // copied values.
            SetSkill(out firstSkill, vm.firstPassiveId);
            SetSkill(out secondSkill, vm.secondPassiveId);

            skeletonAnimation.initialFlipX = IsEnemy;
            BundleManager.Instance.Load(BundleConfig.ANIMATION_MONSTER + Id, SetAnimationBundle);

            BundleManager.Instance.Load<Texture2D>(BundleConfig.SPRITE_MONSTER + id, (t) => {
                headTexture = t;
            });
        }


        void SetSkill(out BaseSkill skill, int skillID)
        {
            // A skill id of 0 means an empty slot.
            if (skillID == 0)
            {
                skill = null;
                return;
            }
            var passiveData = GameManager.Instance.GetPassiveSkill(skillID);
        
            // scriptName must name a BaseSkill subclass with a parameterless constructor in
            // Combat.MonsterSkill; an unknown name logs an error and leaves the slot null.
            var type = Type.GetType($"Combat.MonsterSkill." + passiveData.scriptName);
            if (type == null)
            {
                Debug.LogError("找不到怪物被动:" + passiveData.scriptName);
                skill = null;
                return;
            }
            skill = Activator.CreateInstance(type) as BaseSkill;
            // Fields are filled before OwnTo because OwnTo formats desc with val and then calls
            // Do.
            skill.id = passiveData.id;
            skill.val = passiveData.val;
            skill.name = passiveData.name;
            skill.desc = passiveData.desc;
            skill.OwnTo(this);
        }

        public void RemoveSkill(BaseSkill skill)
        {
            if (skill == null)
            {
                return;
            }
            skill.UnDo();
            // Any skill that is not firstSkill clears the second slot.
            if (firstSkill == skill)
            {
                firstSkill = null;
            }
            else
            {
                secondSkill = null;
            }
        }
    }
}
