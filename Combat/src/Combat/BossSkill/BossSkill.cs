/*
 * Implements the boss skills of turn-based combat on three abstract bases: ActiveSkill and
 * PassiveSkill are owned by a Boss, and OrganSkill by an Organ. OwnTo binds a skill to its owner
 * and loads its icon. For active and organ skills it also takes the first formula found in desc,
 * which Damage turns into a Damage from the owner's Context. Concrete skills call NewData to get a
 * CombatData holding the attacker and animation, add a victim or affects, and pass it to
 * CombatController.Instance.DoAttack. Several active skills only store a coroutine in the boss's
 * guidSkill and set guidTurn, so whatever runs guidSkill does the hit. Passive skills change boss
 * fields or subscribe to boss events in Do, and some reverse this in UnDo.
 */
using Game.FormulaExt;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Combat.BossSkill
{
	/// <summary>
	/// 回合主动技
	/// </summary>
	public abstract class ActiveSkill : AbstractSkill
	{
		/// <summary>
		/// Coroutine run when the boss uses this skill; most versions end by yielding the
		/// controller's DoAttack.
		/// </summary>
		public abstract IEnumerator Do();

		protected Boss _target;
		/// <summary>
		/// Stays null when desc yields no formula, so Damage can only be read after OwnTo found
		/// one.
		/// </summary>
		private Formula formula;

		/// <summary>
		/// Marks the exported data as an active skill; the rest comes from the base class.
		/// </summary>
		public override SkillData ToData()
		{
			var data = base.ToData();
			data.isActive = true;
			return data;
		}

		/// <summary>
		/// Must run before Do or Damage, since both read _target and formula; the icon field is
		/// only filled when the bundle callback fires.
		/// </summary>
		public void OwnTo(Boss boss)
		{
			_target = boss;
			BundleManager.Instance.Load<Texture2D>(BundleConfig.SPRITE_BOSS_SKILL, Id, t =>
			{
				icon = t;
			});
			// Only the first formula in the description drives damage; any later ones are ignored.
			var fomulas = Game.FormulaExt.Extentions.ExtractFormulas(desc);
			if (fomulas.Count > 0)
			{
				formula = fomulas[0];
			}
		}

		/// <summary>
		/// Built on every read from the formula and the boss's current Context, so buffs or stat
		/// changes since OwnTo are reflected.
		/// </summary>
		protected Damage Damage
		{
			get
			{
				return formula.ToDamage(_target.Context);
			}
		}

		/// <summary>
		/// Without an item the CombatData has no victim and area skills fill only affects; with an
		/// item, the item's occupant becomes the victim and the damage is positioned at that item.
		/// </summary>
		protected CombatData NewData(Item item = null)
		{
			CombatData data = new CombatData();
			data.animationName = animation;
			data.attacker = _target;
			if (item != null)
			{
				var d = Damage;
				d.position = item.position;
				data.victim = new VictimData(item.Body, d);
			}
			return data;
		}

		/// <summary>
		/// Default lets the skill be used every time; subclasses gate it on round number, HP share
		/// or armies in range.
		/// </summary>
		public virtual bool Can()
		{
			return true;
		}
	}

	/// <summary>
	/// 被动技能
	/// </summary>
	public abstract class PassiveSkill : AbstractSkill
	{
		/// <summary>
		/// Applies the passive effect; called once from OwnTo.
		/// </summary>
		protected abstract void Do();

		public void OwnTo(Boss boss)
		{
			_target = boss;
			BundleManager.Instance.Load<Texture2D>(BundleConfig.SPRITE_BOSS_SKILL, Id, t =>
			{
				icon = t;
			});
			// Do runs as soon as the boss is bound, so the effect is live from ownership until
			// UnDo.
			Do();
		}

		protected Boss _target;

		/// <summary>
		/// Empty by default; subclasses that change boss fields or subscribe to events reverse that
		/// here.
		/// </summary>
		public virtual void UnDo()
		{
		}
	}


	/// <summary>
	/// 分身技能
	/// </summary>
	public abstract class OrganSkill : AbstractSkill
	{

		public abstract IEnumerator Do();

		/// <summary>
		/// Organ skills export as active skills too, like ActiveSkill.ToData.
		/// </summary>
		public override SkillData ToData()
		{
			var data = base.ToData();
			data.isActive = true;
			return data;
		}

		/// <summary>
		/// Same binding as ActiveSkill.OwnTo, but on an Organ, whose Context feeds damage; formula
		/// extraction happens before the icon load.
		/// </summary>
		public void OwnTo(Organ organ)
		{
			_target = organ;
			var fomulas = Game.FormulaExt.Extentions.ExtractFormulas(desc);
			if (fomulas.Count > 0)
			{
				formula = fomulas[0];
			}
			BundleManager.Instance.Load<Texture2D>(BundleConfig.SPRITE_BOSS_SKILL, Id, t =>
			{
				icon = t;
			});
		}

		protected Organ _target;
		private Formula formula;

		protected Damage damage
		{
			get
			{
				return formula.ToDamage(_target.Context);
			}
		}

		protected CombatData NewData(Item item = null)
		{
			CombatData data = new CombatData();
			data.animationName = animation;
			data.attacker = _target;
			if (item != null)
			{
				var d = damage;
				d.position = item.position;
				data.victim = new VictimData(item.Body, d);
			}
			return data;
		}
	}

  /// <summary>
  /// 啄击
  /// </summary>
  public class Peck : OrganSkill
  {
    public override IEnumerator Do()
    {
      // Organ.NearestArmy returns the mocker first if one is set; with no army the skill does
      // nothing.
      var target = _target.NearestArmy();
      if (target != null)
      {
        var data = NewData(target.Item);
        yield return CombatController.Instance.DoAttack(data);
      }
    }
  }

  /// <summary>
  /// 乌鸦
  /// </summary>
  public class Crows : ActiveSkill
    {
        public override IEnumerator Do()
        {
            // Guards the index: Random.Range(int, int) excludes the maximum, so with 3 armies
            // index is 0, 1 or 2.
            if (CombatController.Instance.Armies.Count <= 0) yield break;
            int index = UnityEngine.Random.Range(0, CombatController.Instance.Armies.Count);
            var victim = CombatController.Instance.Armies[index];
            var data = NewData(victim.Item);
            yield return CombatController.Instance.DoAttack(data);
        }
    }

    /// <summary>
    /// 羽翼风暴 5阶段1 体内
    /// </summary>
    public class WaveWing : ActiveSkill
	{
		public override bool Can()
		{
			// Usable only when at least three armies stand within range 1 of the boss.
			return _target.RangeArmies(1).Count >= 3;
		}

		public override IEnumerator Do()
		{
			var targets = _target.RangeArmies(1);
			var data = NewData();
			foreach (var t in targets)
			{
				// The offset from the attack point to the target is added again to the target's
				// position, one step further away: target at (4,5) with attack point (3,5) gives
				// offset (1,0) and destination (5,5).
				_Vector pos = t.Position - _target.AttackAt(t);
				pos = t.Position + pos;
				Item tItem = MapController.Instance.GetItem(pos);
				// A free, occupiable tile lets the target be knocked back onto it with normal
				// damage; otherwise it takes a crit and one turn of Vertigo.
				if (tItem != null && tItem.IsOccupiable(t))
				{
					t.Blink(tItem, false);
					// Each victim gets its own clone, so setting isCrit for one does not change
					// the others.
					data.affects.Add(new VictimData(t, Damage.Clone()));
				}
				else {
					Damage d = Damage.Clone();
					d.isCrit = true;
					data.affects.Add(new VictimData(t, d));
					t.AddBuff<Vertigo>(1);
				}
			}
			yield return CombatController.Instance.DoAttack(data);
		}
	}

	/// <summary>
	/// 浴火重生 3阶段技能 初始
	/// </summary>
	public class BathFire : PassiveSkill
	{
		protected override void Do()
		{
			// Sets startClear while this skill is owned; UnDo clears it.
			_target.startClear = true;
		}

        public override void UnDo()
        {
            _target.startClear = false;
        }
    }

	/// <summary>
	/// 多重利爪 3阶段1
	/// </summary>
	public class MultipleClaws : OrganSkill
	{

		public override IEnumerator Do()
		{
			var target = _target.NearestArmy();
			if (target != null)
			{
				var data = NewData(target.Item);
				// HitBack is checked before the attack; a null result means the target cannot
				// strike back.
				var pos = target.HitBack(_target);

				yield return CombatController.Instance.DoAttack(data);
				// A second hit only follows when the target could not hit back and survived the
				// first.
				if (pos == null && !target.isDestroyed)
				{
					// Reuses the same CombatData with a fresh victim entry so the second attack
					// carries new damage.
					data.victim = new VictimData(target, damage.Clone());
					yield return CombatController.Instance.DoAttack(data);
				}
			}
		}
	}

	/// <summary>
	/// 火雨 3阶段2
	/// </summary>
	public class FireRain : OrganSkill
	{

		public override IEnumerator Do()
		{
			var data = NewData();
			// Every army goes into affects; NewData without an item leaves no main victim.
			foreach (var v in CombatController.Instance.Armies)
			{
				data.affects.Add(new VictimData(v, damage.Clone()));
			}
			yield return CombatController.Instance.DoAttack(data);
		}
	}

	/// <summary>
	/// 喷射烈焰 2阶1
	/// </summary>
	public class FireBreath : ActiveSkill
	{
		public override IEnumerator Do()
		{
			Character target = _target.NearestArmy();
			if (target != null)
			{
				// Armies around the main target are burned and damaged; the main target gets Burn
				// here and its damage from NewData.
				List<Organism> targets = MapController.Instance.GetRangeTargets(target.Position, ItemStatus.Army);
				var data = NewData(target.Item);
				target.AddBuff<Burn>(1);
				targets.ForEach(v =>
				{
					v.AddBuff<Burn>(1);
					data.affects.Add(new VictimData(v, Damage.Clone()));
				});
				yield return CombatController.Instance.DoAttack(data);
			}
		}
	}

	/// <summary>
	/// 烈焰爆发 2阶1
	/// </summary>
	public class FireBurst : ActiveSkill
	{
		public override bool Can()
		{
			// Usable only on rounds divisible by three, e.g. 3, 6, 9.
			return CombatController.Instance.Round % 3 == 0;
		}

		public override IEnumerator Do()
		{
			Character victim = _target.FarthestArmy();
			if (victim != null)
			{
				// Takes units of any status around the farthest army, skipping the boss itself.
				var targets = MapController.Instance.GetSquareTargets(victim.Position, ItemStatus.Any, false);
				var data = NewData(victim.Item);
				foreach (var v in targets)
				{
					if (v == _target) continue;
					var d = Damage.Clone();
					// Splash crits only on burning units whose Status differs from the boss's, so
					// burning units on the boss's side get no crit.
					d.isCrit = v.isBurn && _target.Status != v.Status;
					data.affects.Add(new VictimData(v, d));
				}
				// The main victim crits whenever it is burning, whatever its status.
				data.victim.damage.isCrit = victim.isBurn;
				yield return CombatController.Instance.DoAttack(data);
			}
		}
	}

	/// <summary>
	/// 岩浆爆 2阶2
	/// </summary>
	public class LavaBurst : ActiveSkill
	{
		private int times = 2;

		public override bool Can()
		{
			// Two uses: the first once HP is at most 66%, the second at most 33%. times drops in
			// Doskill, not here, so Can stays true until the guided hit fires; e.g. HpScale 0.5,
			// times 2 is true, and after Doskill times 1 is false until HP reaches 0.33.
			bool canCast = _target.HpScale <= 0.66f && times == 2;
			canCast |= _target.HpScale <= 0.33f && times == 1;
			return canCast;
		}

		public override IEnumerator Do()
		{
			// Adds the handler only when guidSkill is empty, so repeated casts do not stack
			// Doskill.
			if (_target.guidSkill == null)
			{
				_target.guidSkill += Doskill;
			}
			_target.guidTurn = 1;  //设置技能回合数
            _target.skillInfo.SetSkillInfo(this,_target);
			yield return null;
		}

		/// <summary>
		/// Deferred part of the skill, run through the boss's guidSkill.
		/// </summary>
		IEnumerator Doskill()
		{
			times--;
			var data = NewData();
			foreach (var a in CombatController.Instance.Armies)
			{
				data.affects.Add(new VictimData(a, Damage.Clone()));
			}
			yield return CombatController.Instance.DoAttack(data);
			// Burn goes to the armies still listed after the attack resolves.
			foreach (var a in CombatController.Instance.Armies)
			{
				a.AddBuff<Burn>(1);
			}
		}
	}

	/// <summary>
	/// 召唤分身 4阶1
	/// </summary>
	public class SummonShadow : PassiveSkill
	{
		private int shadowID = 10;
		/// <summary>
		/// 被动技能
		/// </summary>
		protected override void Do()
		{
			// UnDo removes the same method, so the handler can be unsubscribed.
			_target.AfterHurt += Summon;
		}

		private void Summon(Organism org, Damage damage)
		{
			// Only crit hits trigger a summon.
			if (!damage.isCrit) return;
			int num = _target.GetSummonNum;
			var items = MapController.Instance.GetBossNeiborItems(_target);
			foreach (var v in items)
			{
				CombatController.Instance.CreateMonster(shadowID, v, true);
				// A shadow is created before the count is checked, so num 2 with 5 free tiles
				// gives 2 shadows, and num 0 still gives one.
				if (--num <= 0)
				{
					break;
				}
			}
		}

        public override void UnDo()
        {
			_target.AfterHurt -= Summon;
        }
    }

	/// <summary>
	/// 背向之光 4阶2
	/// </summary>
	public class BackShine : PassiveSkill
	{
		protected override void Do()
		{
			// When the boss would die, it gets one Immortal buff. Then every Immortal buff it
			// holds is set to 3 turns and fightCrit is turned on; this lambda has no UnDo.
			_target.OnDeadly += () =>
			{
				_target.AddBuff<Immortal>(1);

				foreach (var o in _target.Buffs)
				{
					if (o is Immortal)
					{
						o.turn = 3;
					}
				}
				_target.fightCrit = true;
			};
		}

	}

	/// <summary>
	/// 横扫 4阶1 
	/// </summary>
	public class Sweep : ActiveSkill
	{
		public override IEnumerator Do()
		{
			Character target = _target.NearestArmy();
			if (target == null) yield break;
			var data = NewData(target.Item);
			var aTargets = MapController.Instance.GetRangeTargets(target.Position, ItemStatus.Army);
			// The main hit crits only when no other army stands in range around the target.
			data.victim.damage.isCrit = aTargets.Count == 0;

			foreach (var a in aTargets)
			{
				var d = Damage.Clone();
				// Splash damage is flagged as area damage; the main victim's damage is not.
				d.IsAOE = true;
				data.affects.Add(new VictimData(a, d));
			}
			yield return CombatController.Instance.DoAttack(data);
		}
	}

	/// <summary>
	/// 啼哭 4阶技能 1
	/// </summary>
	public class Crying : ActiveSkill
	{
		private int times = 2;

		public override bool Can()
		{
			// Same two HP thresholds as LavaBurst, but times drops at once in Do, so each
			// threshold gives exactly one use.
			bool canCast = _target.HpScale <= 0.66f && times == 2;
			canCast |= _target.HpScale <= 0.33f && times == 1;
			return canCast;
		}

		public override IEnumerator Do()
		{
			times--;
			var data = NewData();
			foreach (var a in CombatController.Instance.Armies)
			{
				data.affects.Add(new VictimData(a, Damage.Clone()));
				// Weak is added while building the attack, before DoAttack runs.
				a.AddBuff<Weak>(1);
			}
			yield return CombatController.Instance.DoAttack(data);
		}
	}
	/// <summary>
	/// 召唤弱小的女仆
	/// </summary>
	public class SummonMaid : OrganSkill
	{
		private int maidID = 143;

		public override IEnumerator Do()
		{
			// Summons only on rounds divisible by three. Can is not overridden, so the check lives
			// here.
			if (CombatController.Instance.Round % 3 != 0) yield break;
			var entry = _target.skeletonAnimation.state.SetAnimation(0, animation, true);
			yield return new Spine.Unity.WaitForSpineAnimationComplete(entry);
			// The summon count comes from the organ's boss, and the maids fill tiles next to the
			// boss.
			int num = _target.Boss.GetSummonNum;
			var items = MapController.Instance.GetBossNeiborItems(_target.Boss);
			foreach (var v in items)
			{
				CombatController.Instance.CreateMonster(maidID, v, true);
				if (--num <= 0)
				{
					break;
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// 女仆保护
	/// </summary>
	public class MaidProtect : PassiveSkill
	{
		private int maidID = 143;
		protected override void Do()
		{
			// The boss flag and the damage hook are set together and cleared together in UnDo.
			_target.maidProtect = true;
			_target.OnDamaged += Protect;
		}

		/// <summary>
		/// If any monster listed in EMonsters has the maid id, the boss's incoming damage is scaled
		/// to zero; one match is enough.
		/// </summary>
		private void Protect(Damage damage)
		{
			foreach (var v in CombatController.Instance.EMonsters)
			{
				if (v.id == maidID)
				{
					damage.SetScale(0);
					break;
				}
			}
		}

		public override void UnDo()
		{
			_target.maidProtect = false;
			_target.OnDamaged -= Protect;
		}
	}

	/// <summary>
	/// 血沸腾 5阶1
	/// </summary>
	public class BloodNova : ActiveSkill
	{
		private int maidID = 143;
		public override IEnumerator Do()
		{
			int hitNum = 0;
			var data = NewData();
			foreach (var a in _target.RangeArmies(1))
			{
				data.affects.Add(new VictimData(a, Damage.Clone()));
				hitNum++;
			}
			yield return CombatController.Instance.DoAttack(data);
			// When fewer than two armies were hit, one maid is summoned on the first free
			// neighbour tile; break stops after that single one.
			if (hitNum < 2)
			{
				var items = MapController.Instance.GetBossNeiborItems(_target);
				foreach (var v in items)
				{
					CombatController.Instance.CreateMonster(maidID, v, true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// 肆虐红雾 5阶2
	/// </summary>
	public class Havoc : ActiveSkill
	{
		public override bool Can()
		{
			// Usable only on rounds divisible by three.
			return CombatController.Instance.Round % 3 == 0;
		}

		public override IEnumerator Do()
		{
			// Sets a two-turn guided skill. DoSkill is attached only when no delegate is present,
			// after guidTurn and skill info are set.
			_target.guidTurn = 2;
            _target.skillInfo.SetSkillInfo(this, _target);
			if (_target.guidSkill == null)
			{
				_target.guidSkill += DoSkill;
			}
			yield return null;
		}

		IEnumerator DoSkill()
		{
			var data = NewData();
			foreach (var a in CombatController.Instance.Armies)
			{
				data.affects.Add(new VictimData(a, Damage.Clone()));
			}
			yield return CombatController.Instance.DoAttack(data);
		}
	}

	/// <summary>
	/// 血瘟 5阶3
	/// </summary>
	public class BloodPlague : ActiveSkill
	{
		private int times = 2;

		public override bool Can()
		{
			// Two uses, at 60% and then 30% HP; times drops at the start of Do.
			bool canCast = _target.HpScale <= 0.6f && times == 2;
			canCast |= _target.HpScale <= 0.3f && times == 1;
			return canCast;
		}

		public override IEnumerator Do()
		{
			times--;
			var data = NewData();
			foreach (var a in CombatController.Instance.Armies)
			{
				// Only armies already bleeding take damage.
				if (a.isBleed)
				{
					data.affects.Add(new VictimData(a, Damage.Clone()));
				}
			}
			yield return CombatController.Instance.DoAttack(data);
			foreach (var a in CombatController.Instance.Armies)
			{
				if (a.isBleed)
				{
					// Each army still bleeding after the attack spreads Bleed to armies in range
					// and renews its own.
					AddBleed(a);
				}
			}
		}

		void AddBleed(Character target)
		{
			var targets = MapController.Instance.GetRangeTargets(target.Position, ItemStatus.Army);
			foreach (var a in targets)
			{
				a.AddBuff<Bleed>(1);
			}
			target.AddBuff<Bleed>(1);
		}
	}

	/// <summary>
	/// 魔幻盾 4阶1
	/// </summary>
	public class MagicShield : PassiveSkill
	{
		protected override void Do()
		{
			// Raises keepShdCount once per owned copy; there is no UnDo.
			_target.keepShdCount++;
		}
	}

	/// <summary>
	/// 帕缇亚的守护 4阶2
	/// </summary>
	public class Protect : PassiveSkill
	{
		protected override void Do()
		{
			// Sets shdNoBreak on ownership and never clears it.
			_target.shdNoBreak = true;
		}
	}

	/// <summary>
	/// 魔法反射 4阶3
	/// </summary>
	public class Refract : PassiveSkill
	{
		protected override void Do()
		{
			// Additive, so two copies give 0.5; UnDo subtracts the same amount.
			_target.reflectMagic += 0.25f;
		}

		public override void UnDo()
		{
			_target.reflectMagic -= 0.25f;
		}
	}

	/// <summary>
	/// 构装体之壳 1阶2
	/// </summary>
	public class SolidShell : PassiveSkill
	{
		protected override void Do()
		{
			// AddShd runs at the start of each boss turn until UnDo unsubscribes it.
			_target.OnStartTurn += AddShd;
		}

        public override void UnDo()
        {
            _target.OnStartTurn -= AddShd;
        }

        void AddShd()
		{
			// Passes 0.1 to AddPercentSHD on every turn start.
			_target.AddPercentSHD(0.1f);
		}
	}

	/// <summary>
	/// 召唤鹰隼 1阶1
	/// </summary>
	public class SummonBird : OrganSkill
	{
		public override IEnumerator Do()
		{
			// The casts make this a float division; e.g. shield 20 of 100 gives 0.2, which is at
			// most 0.25, so no birds.
			if ((float)_target.Boss.shd / (float)_target.Boss.maxShd <= 0.25f) yield break;
			var entry = _target.skeletonAnimation.state.SetAnimation(0, animation, false);
			yield return new Spine.Unity.WaitForSpineAnimationComplete(entry);
			int num = _target.Boss.GetSummonNum;
			var items = MapController.Instance.GetBossNeiborItems(_target.Boss);
			foreach (var v in items)
			{
				// Monster id 22 is summoned on tiles next to the boss, up to GetSummonNum, with at
				// least one created.
				CombatController.Instance.CreateMonster(22, v, true);
				if (--num <= 0) break;
			}
		}
	}

	/// <summary>
	/// 啄咬 1阶3
	/// </summary>
	public class Bite : OrganSkill
	{

		public override IEnumerator Do()
		{
			var target = _target.NearestArmy();
			if (target == null) yield break;
			var data = NewData(target.Item);
			yield return CombatController.Instance.DoAttack(data);
		}
	}

	/// <summary>
	/// 冰霜吐息 3阶1
	/// </summary>
	public class FrostNova : ActiveSkill
	{
		public override bool Can()
		{
			return CombatController.Instance.Round % 3 == 0;
		}

		public override IEnumerator Do()
		{
			// Two-turn guided hit on all armies, followed by Freeze on each army still listed.
			if (_target.guidSkill == null)
			{
				_target.guidSkill += DoSkill;
			}
			_target.guidTurn = 2;
            _target.skillInfo.SetSkillInfo(this, _target);
			yield return null;
		}

		IEnumerator DoSkill()
		{
			var data = NewData();
			foreach (var a in CombatController.Instance.Armies)
			{
				data.affects.Add(new VictimData(a, Damage.Clone()));
			}
			yield return CombatController.Instance.DoAttack(data);
			foreach (var a in CombatController.Instance.Armies)
			{
				a.AddBuff<Freeze>(1);
			}
		}
	}

	/// <summary>
	/// 冰鸣 3阶2
	/// </summary>
	public class IceCone : ActiveSkill
	{
		public override IEnumerator Do()
		{
			// Targets the lowest-HP army; Bleed is applied after the attack resolves.
			var target = _target.LowHPArmy();
			if (target == null) yield break;
			var data = NewData(target.Item);
			yield return CombatController.Instance.DoAttack(data);
			target.AddBuff<Bleed>(1);
		}
	}

	/// <summary>
	/// 绝对防御 3阶3
	/// </summary>
	public class AbsoluteDefense : PassiveSkill
	{
		protected override void Do()
		{
			// Multiplicative, so two copies give 1 → 0.4 → 0.16; UnDo divides by 0.4 to restore
			// the earlier value.
			_target.magicDamagedLess *= 0.4f;
		}

        public override void UnDo()
        {
            _target.magicDamagedLess /= 0.4f;
        }
    }
	
	/// <summary>
	/// 沙锤 2阶1
	/// </summary>
	public class SandHammer : OrganSkill
	{
		public override IEnumerator Do()
		{
			var target = _target.NearestArmy();
			if (target == null) yield break;
			var data = NewData(target.Item);
			// Replaces NewData's victim: the target character itself is hit, with damage
			// positioned at the organ rather than at the target's tile.
			var d = damage;
			d.position = _target.Position;
			data.victim = new VictimData(target, d);
			yield return CombatController.Instance.DoAttack(data);
		}
	}

	/// <summary>
	/// 硬甲 2阶2
	/// </summary>
	public class Harden : PassiveSkill
	{
		protected override void Do()
		{
			// Like AbsoluteDefense but for physical damage: multiplied by 0.4 on ownership,
			// divided back in UnDo.
			_target.physicDamagedLess *= 0.4f;
		}

        public override void UnDo()
        {
            _target.physicDamagedLess /= 0.4f;
        }
    }

	/// <summary>
	/// 反弹伤害 2阶3
	/// </summary>
	public class DamageReflect : PassiveSkill
	{
		protected override void Do()
		{
			// Additive 0.25 reflection per copy, removed by UnDo.
			_target.reflectPhysic += 0.25f;
		}

		public override void UnDo()
		{
			_target.reflectPhysic -= 0.25f;
		}
	}

	/// <summary>
	/// 沙暴 2阶技能
	/// </summary>
	public class SandStorm : ActiveSkill
	{
		public override IEnumerator Do()
		{
			_target.guidTurn = 2;
            _target.skillInfo.SetSkillInfo(this, _target);
			if (_target.guidSkill == null)
			{
				_target.guidSkill += DoSkill;
			}
			yield return null;
		}

		IEnumerator DoSkill()
		{
			var data = NewData();
			// Hits every organism the controller lists except the boss itself, not just armies.
			foreach (var a in CombatController.Instance.Organisms)
			{
				if(a != _target)
				{
					data.affects.Add(new VictimData(a, Damage.Clone()));
				}
			}
			yield return CombatController.Instance.DoAttack(data);
		}
	}

	/// <summary>
	/// 召唤Killer 2阶3
	/// </summary>
	public class SummonKiller : ActiveSkill
	{
		private int times = 1;
		private int killerID = 18;

		public override bool Can()
		{
			// A single use once HP falls below 30%.
			return _target.HpScale < 0.3f && times > 0;
		}

		public override IEnumerator Do()
		{
			var entry = _target.skeletonAnimation.state.SetAnimation(0, animation, false);
			yield return new Spine.Unity.WaitForSpineAnimationComplete(entry);
			// times drops only after the animation finishes, then up to GetSummonNum killers
			// appear, with at least one.
			times--;
			int num = _target.GetSummonNum;
			var items = MapController.Instance.GetBossNeiborItems(_target);
			foreach (var v in items)
			{
				CombatController.Instance.CreateMonster(killerID, v, true);
				if (--num <= 0) break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// 触手撞击 3阶3
	/// </summary>
	public class TentacleHit : OrganSkill
	{
		public override IEnumerator Do()
		{
			var target = _target.NearestArmy();
			if (target == null) yield break;
			var data = NewData(target.Item);
			yield return CombatController.Instance.DoAttack(data);
		}
	}

	/// <summary>
	/// 喷射毒液  3阶1
	/// </summary>
	public class SprayPoison : ActiveSkill
	{
		public override IEnumerator Do()
		{
			// Targets the army with the most HP and poisons it and its neighbours after the
			// damage.
			var target = _target.MaxHpArmy();
			if (target == null) yield break;
			var targets = MapController.Instance.GetRangeTargets(target.Position, ItemStatus.Army);
			var data = NewData(target.Item);
			foreach (var a in targets)
			{
				data.affects.Add(new VictimData(a, Damage.Clone()));
			}
			yield return CombatController.Instance.DoAttack(data);
			target.AddBuff<Poison>(1);
			foreach (var a in targets)
			{
				a.AddBuff<Poison>(1);
			}
		}
	}

	/// <summary>
	/// 冰冷狩猎  3阶2
	/// </summary>
	public class ColdHunt : ActiveSkill
	{
		public override bool Can()
		{
			// Usable when at most one army stands within range 1, the opposite case to FogOver.
			return _target.RangeArmies(1).Count <= 1;
		}

		public override IEnumerator Do()
		{
			var target = _target.FarthestArmy();
			if (target == null) yield break;
			// Collects tiles at distance 1 from the boss that the target may occupy. The target is
			// moved onto a random one, if there is one, and always takes a crit.
			var items = new List<Item>();
			foreach (var i in MapController.Instance.GetAllItems())
			{
				if (_target.Distance(i.position) == 1 && i.IsOccupiable(target))
				{
					items.Add(i);
				}
			}
			int index = UnityEngine.Random.Range(0, items.Count);
			if (items.Count > 0) target.Blink(items[index], false);
			var data = NewData(target.Item);
			data.victim.damage.isCrit = true;
			yield return CombatController.Instance.DoAttack(data);
		}
	}

	/// <summary>
	/// 迷雾蒙蔽  3阶3
	/// </summary>
	public class FogOver : ActiveSkill
	{
		public override bool Can()
		{
			// Needs at least three armies within range 1; Blind follows on the same list after the
			// attack.
			return _target.RangeArmies(1).Count >= 3;
		}

		public override IEnumerator Do()
		{
			var data = NewData();
			var targets = _target.RangeArmies(1);
			foreach (var t in targets)
			{
				data.affects.Add(new VictimData(t, Damage.Clone()));
			}
			yield return CombatController.Instance.DoAttack(data);
			foreach (var t in targets)
			{
				t.AddBuff<Blind>(1);
			}
		}
	}

}
