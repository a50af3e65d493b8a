/*
 * An enemy that covers a block of map items, owns detachable organs, and runs active, passive and
 * guide skills. PropertyCopy must run first: it builds skills by reflection, claims the
 * width×height items, hooks damage scaling and loads art. On each action, DoAction enrages once
 * from round 15, lets every organ act, and then either advances a pending guide skill or uses the
 * first active skill that can run. Refused control buffs count toward breaking the guide skill.
 * Targeting helpers measure distance from the boss's nearest claimed item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using View;
using DG.Tweening;
using Spine;
using Spine.Unity;

namespace Combat
{
    public class Boss : Organism
    {
        /// <summary>
        /// BOSS上的所有部件
        /// </summary>
        public _Vector[] Positions;

        /// <summary>
        /// BOSS引导技能槽
        /// </summary>
        public BossSkill.BossGuidSkill skillInfo;
        public Action guideSkillDelegate;
        public List<Item> Items => this._items;
        public List<Organ> Organs => this.organs;

        /// <summary>
        /// Items claimed by the boss. GetPostions skips any item whose Body is an Organ.
        /// </summary>
        private List<Item> _items = new List<Item>();

        private List<Organ> organs = new List<Organ>();

        /// <summary>
        /// 主动技能
        /// </summary>
        public List<BossSkill.ActiveSkill> skills = new List<BossSkill.ActiveSkill>();

        /// <summary>
        /// 被动技能
        /// </summary>
        public List<BossSkill.PassiveSkill> passiveSkills = new List<BossSkill.PassiveSkill>();

        /// <summary>
        /// 引导技能结算回合
        /// </summary>
        [NonSerialized] public int guidTurn = -1;

        [NonSerialized] public bool shdNoBreak = false;
        [NonSerialized] public bool maidProtect = false;

        /// <summary>
        /// Coroutine that DoAction runs when guidTurn counts down to zero.
        /// </summary>
        [NonSerialized] public Func<IEnumerator> guidSkill;

        protected override void InitAttribute()
        {
            base.InitAttribute();
            // Boss death is reported to the combat controller.
            OnDie += () => { CombatController.Instance.BossDie(); };
        }

        public virtual bool GuidProtect
        {
            get
            {
                // Protection holds while shdNoBreak is set and shd is above zero, or while
                // maidProtect is set and GetEMonster(143) still returns an enemy.
                bool can = false;
                can = shdNoBreak && shd > 0;
                can |= maidProtect && CombatController.Instance.GetEMonster(143) != null;
                return can;
            }
        }


        /// <summary>
        /// 当前所处位置的格子
        /// </summary>
        public List<_Vector> GetPostions
        {
            get
            {
                // Only non-organ cells count as the boss body for reach checks.
                List<_Vector> ret = new List<_Vector>();
                foreach (var item in Items)
                {
                    if (item.Body is Organ) continue;
                    ret.Add(item.position);
                }

                return ret;
            }
        }

        /// <summary>
        /// Number of unprotected control hits taken while a guide skill is pending. Reaching 2
        /// cancels the guide skill, and the count resets to 0 after the guide skill resolves.
        /// </summary>
        public int _turnControlled;

        /// <summary>
        /// 添加部件
        /// </summary>
        public void AddOrgan(Organ organ)
        {
            organs.Add(organ);
        }

        public bool isWild = false;

        /// <summary>
        /// 移除部件
        /// </summary>
        public void RemoveOrgan(Organ organ)
        {
            // Removing an organ also calls AddDrop with the organ id and 2.
            organs.Remove(organ);
            CombatController.Instance.AddDrop(organ.id, 2);
        }

        /// <summary>
        /// 获取与目标横纵值相等的点
        /// </summary>
        public _Vector Horizonal(_Vector pos)
        {
            // Returns the first cell in Positions order that shares the row or column, and falls
            // back to Positions[0]. This needs Positions filled by PropertyCopy.
            var ret = Positions[0];
            foreach (var p in Positions)
            {
                if (p.row == pos.row || p.column == pos.column)
                {
                    ret = p;
                    break;
                }
            }

            return ret;
        }

        public override bool HasNeighbor(bool isEnemy = true)
        {
            // The boss never reports neighbours, whatever isEnemy is.
            return false;
        }

        public override void StartTurn()
        {
            // Organs start their turn before the body does.
            foreach (var organ in organs)
            {
                organ.StartTurn();
            }

            base.StartTurn();
        }


        public void Wild(Organism organism)
        {
            // The handler marks each damage as a crit, and calls SuddenDie on a victim whose
            // IsRisk is true. damageMore is also doubled.
            organism.OnHurt += (victim, d) =>
            {
                d.isCrit = true;
                if (victim.IsRisk)
                    victim.SuddenDie();
            };
            organism.damageMore *= 2;
        }

        public override void EndTurn()
        {
            // If an organ's EndTurn removes it from the list, i steps back so the next organ is
            // not skipped. Example: with 3 organs where organ 0 is removed, i goes to -1 and then
            // to 0.
            for (int i = 0; i < organs.Count; i++)
            {
                int count = organs.Count;
                organs[i].EndTurn();
                i -= count > organs.Count ? 1 : 0;
            }

            base.EndTurn();
        }

        public override _Vector AttackAt(Organism target)
        {
            // Returns the first non-organ cell at Distance 1 from a Character target. Other
            // targets, or no adjacent cell, give null.
            if (target is Character)
            {
                Character character = target as Character;
                foreach (_Vector vector in Positions)
                {
                    var item = MapController.Instance.GetItem(vector);
                    if (item.Body is Organ)
                        continue;
                    if (vector.Distance(character.Position) == 1)
                    {
                        return vector;
                    }
                }
            }

            return null;
        }

        public override bool CanHitBack(_Vector pos)
        {
            // The base rules must allow a hit back before the code checks that pos is at Distance
            // 1 from a body cell.
            if (!base.CanHitBack(pos))
                return false;
            foreach (var p in GetPostions)
            {
                if (p.Distance(pos) == 1)
                    return true;
            }

            return false;
        }

        public override _Vector HitBack(Organism organism)
        {
            // The boss answers at the character's own position when it can hit back there, and
            // otherwise returns null.
            if (organism is Character)
            {
                Character character = organism as Character;
                if (CanHitBack(character.Position))
                {
                    return character.Position;
                }
            }

            return null;
        }

        public override bool CanAddBuff<T>(T obj = null)
        {
            // The instance type is used when an object is given, and otherwise T. The exact type
            // is compared, so subclasses of the listed buffs still pass.
            Type type = obj == null ? typeof(T) : obj.GetType();
            if (typeof(Imprison) == type || typeof(Blind) == type)
                return false;
            // Freeze, Sleep and Vertigo are refused, but each attempt still counts as control
            // against the guide skill.
            if (typeof(Freeze) == type || typeof(Sleep) == type || typeof(Vertigo) == type)
            {
                BreakGuid();
                return false;
            }

            return true;
        }

        public override _Vector RepelledAt(_Vector pos)
        {
            // Repelling never moves the boss. It counts as control only when noControlCount is
            // zero or less.
            if (noControlCount <= 0)
                BreakGuid();
            return null;
        }

        void BreakGuid()
        {
            // Each unprotected control while guidTurn is above zero raises _turnControlled and
            // calls skillInfo.BeBreak.
            if (guidTurn > 0) //BOSS有引导技能，引导技能未触发并且未叠加中断免疫
            {
                if (!GuidProtect)
                {
                    _turnControlled++;
                    skillInfo.BeBreak();
                }
            }

            // Example: with guidTurn 2 and no protection, two Freeze attempts bring the count to
            // 2, so guidTurn becomes -1 and the count resets.
            if (_turnControlled >= 2) //连续被控制两回合中断
            {
                guidTurn = -1;
                skillInfo.BeBreak();
                _turnControlled = 0;
            }
        }

        public void AddItem(Item item)
        {
            item.Body = this;
            _items.Add(item);
        }

        public override List<SkillData> GetSkillDatas()
        {
            List<SkillData> datas = new List<SkillData>();
            // Active skills are listed before passive skills.
            foreach (var skill in skills)
            {
                datas.Add(skill.ToData());
            }

            foreach (var passive in passiveSkills)
            {
                datas.Add(passive.ToData());
            }

            return datas;
        }

        public IEnumerator DoAction()
        {
            // Enraging happens once, on the first action from round 15, and the rage animation
            // finishes before isWild is set.
            if (CombatController.Instance.Round >= 15 && !isWild)
            {
                foreach (var organ in organs)
                {
                    Wild(organ);
                }

                Wild(this);
                var entry = skeletonAnimation.state.SetAnimation(0, "basaka", false);
                yield return new WaitForSpineAnimationComplete(entry);
                isWild = true;
            }

            // 部件触发战斗后，本体不触发
            for (int i = 0; i < organs.Count; i++)
            {
                Organ organ = organs[i];
                yield return organ.DoAction();
                yield return CombatController.Instance.AfterDamageAnimation();
                // A destroyed organ is taken to have left the list, so i steps back to reach the
                // organ that moved into its slot.
                i -= organ.isDestroyed ? 1 : 0;
            }

            if (guidTurn > 0) //存在引导技能时，本体不触发
            {
                // Example: with guidTurn 3, the first two actions only count down and return
                // early, which leaves isActioned unchanged. On the third action the guide skill
                // runs, and an active skill is still tried afterwards.
                if (--guidTurn > 0)
                {
                    skillInfo.TurnGoOn();
                    yield break;
                }

                skillInfo.TurnGoOn();
                yield return guidSkill();
                _turnControlled = 0;
            }

            // Only the first skill whose Can returns true is used, so list order sets priority.
            foreach (BossSkill.ActiveSkill sk in skills)
            {
                if (sk.Can())
                {
                    yield return sk.Do();
                    break;
                }
            }

            isActioned = true;
            yield return CombatController.Instance.AfterDamageAnimation();
        }

        /// <summary>
        /// 判定能否反击
        /// </summary>
        public bool CanBeHitBack(Organism target)
        {
            // True when the target could hit back from any non-organ cell.
            foreach (var pos in GetPostions)
            {
                if (target.CanHitBack(pos))
                    return true;
            }

            return false;
        }

        public Character MaxHpArmy()
        {
            // Picks the highest current hp, and ties keep the earlier army. Returns null when
            // there are no armies.
            List<Character> characters = CombatController.Instance.Armies;
            if (characters.Count <= 0)
                return null;
            Character target = characters[0];
            characters.ForEach(army =>
            {
                if (army.hp > target.hp)
                {
                    target = army;
                }
            });

            return target;
        }

        public Character NearestArmy()
        {
            // A set mocker always wins over distance.
            if (mocker != null)
                return mocker;
            // Distance is measured to the boss's closest cell. Ties keep the earlier army, and the
            // result is null when there are no armies.
            int distance = Int32.MaxValue;
            Character target = null;
            foreach (var army in CombatController.Instance.Armies)
            {
                int dis = Distance(army.Position);
                if (dis < distance)
                {
                    distance = dis;
                    target = army;
                }
            }

            return target;
        }

        public List<Character> RangeArmies(int range = 1)
        {
            // Collects every army whose distance to the nearest boss cell is at most range.
            List<Character> ret = new List<Character>();
            foreach (var army in CombatController.Instance.Armies)
            {
                int dis = Distance(army.Position);
                if (dis <= range)
                    ret.Add(army);
            }

            return ret;
        }

        /// <summary>
        /// Twice _bossAbility, truncated, where a result of 0 becomes 1. Example: 1.7 gives 3, and
        /// 0.3 gives 0, which becomes 1.
        /// </summary>
        public int GetSummonNum => (int) (CombatController.Instance._bossAbility * 2) == 0
            ? 1
            : (int) (CombatController.Instance._bossAbility * 2);

        public Character FarthestArmy()
        {
            if (mocker != null)
                return mocker;
            Character army = null;
            // A set mocker wins here too. Otherwise ties keep the earlier army.
            int distance = int.MinValue;
            foreach (var character in CombatController.Instance.Armies)
            {
                int dis = Distance(character.Position);
                if (dis > distance)
                {
                    army = character;
                    distance = dis;
                }
            }

            return army;
        }

        public Character LowHPArmy()
        {
            Character low = null;
            int lowHp = int.MaxValue;
            foreach (var army in CombatController.Instance.Armies)
            {
                // Because the test is <=, ties pick the later army.
                if (army.hp <= lowHp)
                {
                    low = army;
                    lowHp = army.hp;
                }
            }

            return low;
        }

        public int Distance(_Vector vector)
        {
            // Minimum over all claimed items, which is int.MaxValue when there are none.
            int distance = int.MaxValue;
            foreach (var item in this._items)
            {
                int dis = item.position.Distance(vector);
                if (dis < distance)
                    distance = dis;
            }

            return distance;
        }

        public void PropertyCopy(VBoss vBoss, Item item)
        {
            PropertyCopy(vBoss);
            this.Status = (int)ItemStatus.Enemy;
            this.width = vBoss.width;
            this.height = vBoss.height;

            foreach (VBossSkill skill in vBoss.skills)
            {
                // Skill classes are looked up by name in Combat.BossSkill. Missing ones are logged
                // and skipped, and a type that is neither active nor passive is ignored.
                Type type = Type.GetType("Combat.BossSkill." + skill.scriptName);
                if (type == null)
                {
                    Debug.LogError("找不到BOSS技能:" + skill.scriptName);
                    continue;
                }

                object obj = Activator.CreateInstance(type);
                if (obj is BossSkill.ActiveSkill)
                {
                    BossSkill.ActiveSkill aSkill = obj as BossSkill.ActiveSkill;
                    aSkill.id = skill.id;
                    aSkill.name = skill.name;
                    aSkill.animation = skill.animation;
                    aSkill.desc = skill.desc;
                    aSkill.OwnTo(this);
                    skills.Add(aSkill);
                }
                else if (obj is BossSkill.PassiveSkill)
                {
                    BossSkill.PassiveSkill pSkill = obj as BossSkill.PassiveSkill;
                    pSkill.id = skill.id;
                    pSkill.name = skill.name;
                    pSkill.animation = skill.animation;
                    pSkill.desc = skill.desc;
                    pSkill.OwnTo(this);
                    passiveSkills.Add(pSkill);
                }
            }

            // Claims the block from the given item, with i stepping columns and j stepping rows.
            // Example: a 2×2 block at column 3, row 5 fills (3,5), (3,6), (4,5), (4,6).
            int column = item.position.column;
            int row = item.position.row;
            Positions = new _Vector[width * height];
            for (int i = 0, pos = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++, pos++)
                {
                    Item bItem = MapController.Instance.GetItem(column + i, row + j);
                    Positions[pos] = bItem.position;
                    _items.Add(bItem);
                    bItem.Body = this;
                }
            }

            // Every damage the boss takes is scaled by its bossLess value, which Bleed, Burn and
            // Poison set.
            OnDamaged += damage => { damage.SetScale(damage.bossLess); };
            BundleManager.Instance.Load(BundleConfig.ANIMATION_BOSS + Id, SetAnimationBundle);
            BundleManager.Instance.Load<Texture2D>(BundleConfig.SPRITE_BOSS + id, t => headTexture = t);
            skillInfo = UIManager.Instance.Get<FightUI>().bossSkillInfo;
        }

        public override void SetAnimationDataAsset(SkeletonDataAsset dataAsset)
        {
            base.SetAnimationDataAsset(dataAsset);
            // While enraged, any animation other than the rage idle loop switches back to that
            // loop when it completes.
            skeletonAnimation.state.Complete += (TrackEntry t) =>
            {
                if (isWild && !t.Animation.Name.Equals("basaka_idle"))
                {
                    skeletonAnimation.state.SetAnimation(0, "basaka_idle", true);
                }
            };
        }
    }
}
