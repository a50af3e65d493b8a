/*
 * Detail panel for the player's own units, built on OrganismInfo. Show ignores enemy clicks, fills
 * in the name and portrait, and slides the panel in. Update then copies stats, buffs and up to two
 * skills into the panel every frame. When the unit is destroyed, it slides the panel out and drops
 * the reference so updates stop.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Combat
{
    public class MyInfo : OrganismInfo
    {
        private void Update()
        {
            if (_organism != null)
            {
                if (_organism.isDestroyed)
                {
                    //销毁
                    Move(myY, false);//关闭详情页
                    _organism = null;
                    return;
                }

                hp.text = string.Format("{0}/{1}", _organism.hp, _organism.maxHp);
                shield.text = string.Format("{0}/{1}",_organism.shd, _organism.maxShd);
                attack.text = _organism.ATK.ToString();
                magic.text = _organism.POW.ToString();
                armor.text = _organism.ARM.ToString();
                resistance.text = _organism.RES.ToString();

                SetBuff(_organism.Buffs);

                _skills = _organism.GetSkillDatas();
                // With no skills both slots are hidden; one skill fills the active slot and hides
                // the passive one; two skills fill both.
                if (_skills == null || _skills.Count == 0)
                {
                    active.Hide();
                    passive.Hide();
                    return;
                }

                if (_skills.Count == 1)
                {
                    active.SetData(_organism, _skills[0]);
                    passive.Hide();
                    return;
                }
                if (_skills.Count == 2)
                {
                    active.SetData(_organism, _skills[0]);
                    passive.SetData(_organism, _skills[1]);
                }
            }
        }

        /// <summary>
        /// 监听鼠标是否点击己方单位时
        /// </summary>
        /// <param name="organismClick"></param>
        public override void Show(OrganismClick organismClick)
        {
            Organism organism = organismClick.Organism;

            if (organism.IsEnemy)//自己的才详情
            {
                return;
            }

            Name.text = organism.cname;
            head.texture = organism.headTexture;

            _organism = organism;
            // height is the panel's own height, so the panel moves down by exactly that amount
            // from the resting position recorded in Awake.
            Move(myY - height, true);
        }
    }
}
