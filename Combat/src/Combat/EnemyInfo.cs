/*
 * Detail panel for a clicked enemy, built on OrganismInfo. Show accepts only enemy clicks, records
 * whether the target is a Boss, resets the toggle and slides the panel in. Update then refreshes
 * stats, buffs and skills every frame until the enemy is destroyed, and at that point folds the
 * toggle and slides the panel back out. Bosses get the toggle-driven boss skill panel with one
 * slot per skill, and other enemies use the active and passive slots.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Combat
{
    public class EnemyInfo : OrganismInfo
    {
        public Toggle open;//开启兔子头菜单
        public Transform bossSkill;//展示boss技能面板
        public SkillShow[] skillShows;//存放所有boss技能框
        /// <summary>
        /// Set by Show; it decides which skill layout SetSkill uses.
        /// </summary>
        bool isBoss;
        protected override void Awake()
        {
            open.onValueChanged.AddListener(OpenClick);
            base.Awake();
        }

        private void Update()
        {
            // _organism is cleared on destruction, so the panel stays idle until the next Show.
            if (_organism != null)
            {
                if (_organism.isDestroyed)
                {
                    //销毁
                    open.isOn = false;//关闭兔子头
                    // myY is the resting position captured in Awake, so this slides the panel back
                    // and deactivates it when the tween ends.
                    Move(myY, false);//关闭详情页
                    _organism = null;
                    return;
                }

                hp.text = string.Format("{0}/{1}",_organism.hp, _organism.maxHp);
                shield.text = string.Format("{0}/{1}",_organism.shd, _organism.maxShd);
                attack.text = _organism.ATK.ToString();
                magic.text = _organism.POW.ToString();
                armor.text = _organism.ARM.ToString();
                resistance.text = _organism.RES.ToString();

                SetBuff(_organism.Buffs);
                SetSkill();

            }
        }

        public void SetSkill()
        {
            _skills = _organism.GetSkillDatas();
            //是否是boss
            if (isBoss)
            {
                //开启类似兔子头的
                open.gameObject.SetActive(true);

                active.Hide();//隐藏小怪的
                passive.Hide();//隐藏小怪的

                //显示boss技能框
                int skillSize = _skills.Count;
                // Example: with 2 skills and 4 slots, slots 0 and 1 show skills 0 and 1, and slots
                // 2 and 3 are hidden.
                for (int i = 0; i < skillShows.Length; i++)
                {
                    if (i < skillSize)
                    {
                        //小于真实技能量的显示
                        skillShows[i].SetData(_organism, _skills[i]);
                        continue;
                    }
                    //否则全部隐藏
                    skillShows[i].Hide();
                }

                return;
            }
            //关闭
            open.gameObject.SetActive(false);

            if (_skills == null || _skills.Count <= 0)
            {
                active.Hide();
                passive.Hide();
                return;
            }

            // The first skill goes to the active slot and a second skill to the passive slot.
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

        /// <summary>
        /// 监听鼠标是否点击敌人时
        /// </summary>
        /// <param name="organismClick"></param>
        public override void Show(OrganismClick organismClick)
        {
            Organism organism = organismClick.Organism;

            if (!organism.IsEnemy)//敌人才详情
            {
                return;
            }

            Name.text = organism.cname;
            head.texture = organism.headTexture;

            isBoss = organism is Boss ? true : false;

            // If the toggle was on, setting it off fires OpenClick(false), which collapses the
            // boss skill panel for the new target.
            open.isOn = false;
            _organism = organism;
            Move(myY - height, true);
        }

        //打开BOSS技能状态
        public void OpenClick(bool isOpen)
        {
            if (isOpen)
            {
                // The arrow flips only after the 0.2 s scale tween finishes.
                bossSkill.DOScaleY(1, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    open.transform.localEulerAngles = new Vector3(0, 0, 180);
                });
            }
            else
            {
                bossSkill.DOScaleY(0, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    open.transform.localEulerAngles = Vector3.zero;
                });
            }
        }
    }
}
