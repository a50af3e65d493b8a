/*
 * Shared base for the unit detail panels. Awake records the panel height and resting y, subscribes
 * Show to OrganismClick events and hides the object, so subclasses must call base.Awake. SetBuff
 * keeps one pooled BuffInfo child per buff. Move tweens the panel vertically, activating it before
 * showing and deactivating it after hiding.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Combat
{
    public class OrganismInfo : MonoBehaviour
    {
        //头像
        public RawImage head;
        public Text Name;
        public SkillShow active;
        public SkillShow passive;
        protected Organism _organism;
        public Text hp;
        public Text shield;
        public Text attack;
        public Text magic;
        public Text armor;
        public Text resistance;

        public Transform buffT;
        public Transform buff;

        protected List<SkillData> _skills;


        protected float height;
        protected float myY;
        //初始化
        protected virtual void Awake()
        {
            height = GetComponent<RectTransform>().sizeDelta.y;
            myY = transform.localPosition.y;
            Singleton<EventManager>.Instance.AddListener<OrganismClick>(Show, true);
            gameObject.SetActive(false);
        }
        public virtual void Show(OrganismClick organismClick)
        {

        }

        public virtual void SetBuff(List<BaseBuff> buffs)
        {
            int buffLength = buffs.Count;
            // Difference between wanted and existing children: e.g. 5 buffs with 3 children spawns
            // 2, and 2 buffs with 3 children despawns 1 from the front.
            int length = buffLength - buffT.childCount;
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    CombatController.Pool.Spawn(buff, buffT);
                }
            }
            else if (length < 0)
            {
                for (int i = 0; i < -length; i++)
                {
                    CombatController.Pool.Despawn(buffT.GetChild(0), CombatController.Pool.group);
                }
            }

            BuffInfo[] buffShows = buffT.GetComponentsInChildren<BuffInfo>();
            for (int i = 0; i < buffShows.Length; i++)
            {
                // Indexes _organism.Buffs, not the buffs argument; the subclasses pass that same
                // list.
                buffShows[i].SetBuff(_organism.Buffs[i]);
            }
        }

        public virtual void Move(float value, bool isShow)
        {
            if (isShow)
            {
                // Stops any hide tween still running, so its completion cannot deactivate the
                // panel that was just shown.
                transform.DOKill();
                gameObject.SetActive(true);
            }

            Tweener tween = transform.DOLocalMoveY(value, 0.2f).SetEase(Ease.Linear);

            if (!isShow)
            {
                tween.OnComplete(() => gameObject.SetActive(false));
            }
        }
    }
}
