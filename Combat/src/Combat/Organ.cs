/*
 * An Organ is a boss part on its own map tile: it shares the boss's skeleton and size, and half of
 * each final damage it takes is passed on to the boss's HP. SetBoss must come before PropertyCopy,
 * because PropertyCopy binds passive skills to Boss and loads animation by _boss.Id. PropertyCopy
 * builds skills by reflection from their script names: organ skills are bound to the organ,
 * passive skills to the boss. SuddenDie removes the organ, gives its tile back to the boss, undoes
 * the passive and appends the organ's skin to the boss skeleton.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Combat
{
	/// <summary>
	/// Boss身上的分身
	/// </summary>
	public class Organ : Organism
	{
		public Item Item
		{
			get
			{
				return _item;
			}
		}

		public _Vector Position => _item.position;

		public void SetItem(Item item)
		{
			// Clears the old tile only if it still points here, so another occupant is not wiped.
			if (_item != null && _item.Body == this)
			{
				_item.Body = null;
			}
			_item = item;
			if (_item != null)
			{
				_item.Body = this;
			}
		}

		public Boss Boss
		{
			get
			{
				return _boss;
			}
		}

		public void SetBoss(Boss boss)
		{
			_boss = boss;
			skeletonAnimation = boss.skeletonAnimation;
			BundleManager.Instance.Load<Texture2D>(BundleConfig.SPRITE_BOSS + _boss.id, t =>
			{
				headTexture = t;
			});
			width = _boss.width;
			height = _boss.height;
			boss.AddOrgan(this);
			// Every damage taken is forwarded through TransmitDamage.
			AfterDamaged += TransmitDamage;
        }

		public override List<SkillData> GetSkillDatas()
		{
			var ls = new List<SkillData>();
			if (skill != null) ls.Add(skill.ToData());
			if (passiveSkill != null) ls.Add(passiveSkill.ToData());
			return ls;
		}

		public override bool CanAddBuff<T>(T obj = null)
		{
			// Checks the runtime type of obj when one is given, else T; organs refuse Imprison,
			// Blind, Freeze, Sleep and Vertigo.
			var type = (obj == null) ? typeof(T) : obj.GetType();
			if (type == typeof(Imprison) || type == typeof(Blind)) return false;
			if (type == typeof(Freeze) || type == typeof(Sleep) || type == typeof(Vertigo)) return false;
			return true;
		}

		public void TransmitDamage(Damage damage)
		{
			// Half of the final damage goes to the boss: 80 final damage gives AddHP(-40).
			Boss.AddHP(-damage.Final() / 2.0f);
		}

		public System.Collections.IEnumerator DoAction()
		{
			if (skill != null)
			{
				yield return skill.Do();
				// Marked as acted only when a skill exists, and only after its coroutine finishes.
				isActioned = true;
			}
		}

		public override bool HasNeighbor(bool isEnemy = true)
		{
			return false;
		}

		public Character NearestArmy()
		{
			if (mocker != null)
				return mocker;
			Character c = null;
			int min = int.MaxValue;
			foreach (var v in CombatController.Instance.Armies)
			{
				int d = Position.Distance(v.Position);
				// Uses <=, so on equal distances the army later in the list wins.
				if (d <= min)
				{
					c = v;
					min = d;
				}
			}
			return c;
		}

		public override _Vector AttackAt(Organism target)
		{
			if (target is Character)
			{
				var c = target as Character;
				if (Position.InScope(c.Position, atkR))
				{
					return c.Position;
				}
			}
			return null;
		}

		public override bool CanHitBack(_Vector pos)
		{
			if (!base.CanHitBack(pos) || skill == null) return false;
			// Needs the base check and an active skill, then either backNoRange or a nonzero
			// bitwise AND of BDistance with atkR.
			return backNoRange > 0 || (pos.BDistance(Position) & atkR) > 0;
		}

		public override _Vector HitBack(Organism organism)
		{
			if (organism is Character)
			{
				var c = organism as Character;
				if (CanHitBack(c.Position))
				{
					return c.Position;
				}
			}
			return null;
		}

		public override void SuddenDie()
		{
			isDestroyed = true;
			Boss.RemoveOrgan(this);
			// The tile's occupant reverts to the boss, so the space stays filled.
			Item.Body = Boss;
			if (passiveSkill != null)
				passiveSkill.UnDo();

			var sk = skeletonAnimation.skeletonDataAsset.GetSkeletonData(true);
			var skin = Spine.Unity.Modules.AttachmentTools.SkinUtilities.GetClone(skeletonAnimation.Skeleton.Skin);
			// The organ's _skin is appended to a clone of the current skin, which is then applied.
			Spine.Unity.Modules.AttachmentTools.SkinUtilities.Append(skin, sk.FindSkin(_skin));
			skeletonAnimation.Skeleton.Skin = skin;
			RefreshSkeleton();
		}

		protected Item _item;
		private Boss _boss;

		private string _skin;
		public BossSkill.OrganSkill skill;
		public BossSkill.PassiveSkill passiveSkill;

		public void PropertyCopy(View.VBoss vOrgan)
		{
			base.PropertyCopy(vOrgan);
			_skin = vOrgan.skin;
			Status = (int)ItemStatus.Enemy;
			foreach (var vSkill in vOrgan.skills)
			{
				// Skill classes are resolved by name in Combat.BossSkill; unknown names are logged
				// and skipped, and a later skill of the same kind replaces an earlier one.
				System.Type t = System.Type.GetType("Combat.BossSkill." + vSkill.scriptName);
				if (t == null)
				{
					UnityEngine.Debug.LogError("找不到BOSS技能:" + vSkill.scriptName);
					continue;
				}
				var clsObj = System.Activator.CreateInstance(t);//获得实例化类对象
				if (clsObj is BossSkill.OrganSkill)
				{
					var s = clsObj as BossSkill.OrganSkill;
					s.id = vSkill.id;
					s.name = vSkill.name;
					s.animation = vSkill.animation;
					s.desc = vSkill.desc;
					s.OwnTo(this);
					skill = s;
				} else if (clsObj is BossSkill.PassiveSkill)
				{
					var s = clsObj as BossSkill.PassiveSkill;
					s.id = vSkill.id;
					s.name = vSkill.name;
					s.animation = vSkill.animation;
					s.desc = vSkill.desc;
					s.OwnTo(Boss);
					passiveSkill = s;
				}

			}
			// All damage to the organ is scaled by its bossLess factor.
			OnDamaged += (damage) =>
			{
				damage.SetScale(damage.bossLess);
			};
			BundleManager.Instance.Load(BundleConfig.ANIMATION_BOSS + _boss.Id, SetAnimationBundle);
        }

	}
}
