/*
 * Summon screen that assembles an expedition. The main view shows hero and equipment slots.
 * OpenHero and OpenEquip swap it for the picker panels, which call SetHero or SetEquip on confirm
 * and OpenMain on close. heroList and equipList hold the current selection, and ClearEquip resets
 * equipList to five nulls. SureCommon turns the selection into a Prepare request, asks for
 * confirmation, posts it and returns to the hall. Enabling the screen clears the selection, and
 * disabling it clears both pickers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

namespace Trial
{
    // 集结探险队
    
    public class SummonUI : BaseUI
    {
        public Transform main;
        public HeroDetails heroDetails;
        public SummonHero summonHero;
        public SummonEquip summonEquip;
        
        public EquipSelect[] equipSelects;
        public HeroSelect[] heroSelects;

        public Button openEquip;
        public Button sureSummon;
        public Button back;
        
        /// <summary>
        /// SetHero and SetEquip replace these with the lists the pickers build.
        /// </summary>
        [HideInInspector]
        public List<View.VUserHero> heroList = new List<View.VUserHero>();
        [HideInInspector]
        public List<View.VUserEquip> equipList = new List<View.VUserEquip>();
        
        private void Awake()
        {
            // Same type order as SummonEquip.grids, so entry i of equipList fills equipSelects[i].
            equipSelects[0].Type = View.EquipType.Weapon; 
            equipSelects[1].Type = View.EquipType.Armor; 
            equipSelects[2].Type = View.EquipType.Drug; 
            equipSelects[3].Type = View.EquipType.Decoration; 
            equipSelects[4].Type = View.EquipType.Decoration;
            
            openEquip.onClick.AddListener(OpenEquip);
            sureSummon.onClick.AddListener(SureCommon);
            back.onClick.AddListener(Back);
            Singleton<EventManager>.Instance.AddListener<HeroDetailsEvent>(ListenHeroDetailsEvent, true);
        }
        
        void Start()
        {
            
        }
        
        void OnEnable()
        {
            // Each time the screen opens, the selection starts empty.
            ClearEquip();
            ClearHero();
        }

        /// <summary>
        /// 显示装备
        /// </summary>
        /// <param name="equips"></param>
        public void SetEquip(List<View.VUserEquip> equips)
        {
            main.gameObject.SetActive(true);
                
            ClearEquip();
            
            // The incoming list has one entry per picker grid, and entry i fills slot i. A null
            // entry passes equipId 0 to mark the slot empty.
            equipList = equips;
            for (int i = 0; i < equips.Count; i++)
            {
                equipSelects[i].SetEquip(equips[i] == null ? 0 : equips[i].equipId);
            }
        }
        
        //清空之前存储的选择的装备
        public void ClearEquip()
        {
            for (int i = 0; i < equipSelects.Length; i++)
            {
                equipSelects[i].ClearEquip();
            }
            equipList.Clear();
            // Refills the list with five nulls, so each of the five slots has an entry before
            // anything is picked.
            for (int i = 0; i < 5; i++)
            {
                equipList.Add(null);
            }
        }
        /// <summary>
        /// 显示英雄
        /// </summary>
        /// <param name="vHeros"></param>
        public void SetHero(List<View.VUserHero> vHeros)
        {
            main.gameObject.SetActive(true);
                
            // ClearHero empties heroList in place, so it must run before the assignment. Run after
            // it, it would empty vHeros.
            ClearHero();
            
            heroList = vHeros;
            for (int i = 0; i < heroList.Count; i++)
            {
                // Heroes fill the slots in pick order, and later slots stay cleared.
                heroSelects[i].SetData(heroList[i].heroId);
            }
        }
        
        //清空之前存储的英雄
        public void ClearHero()
        {
            for (int i = 0; i < heroSelects.Length; i++)
            {
                heroSelects[i].Clear();
            }
            heroList.Clear();
        }

        //返回上一界面
        public void OpenMain()
        {
            summonHero.gameObject.SetActive(false);
            summonEquip.gameObject.SetActive(false);
            main.gameObject.SetActive(true);
        }
        
        //直接选择英雄
        public void OpenHero()
        {
            main.gameObject.SetActive(false);
            summonHero.gameObject.SetActive(true);
            
            summonHero.InitHero(heroList);
        }
        
        //看详情
        public void OpenDetails(List<HeroItem> allHeroes, List<View.VHero> allDatas, HeroItem hero)
        {
            summonHero.gameObject.SetActive(false);
            
            // The index into allHeroes also fits allDatas because SummonHero keeps the two lists
            // in step.
            heroDetails.SetShow(allDatas, allHeroes.IndexOf(hero));
        }
        //监听详情查看界面关闭的时候，对应UI执行操作
        public void ListenHeroDetailsEvent(HeroDetailsEvent detailsEvent)
        {
            // The check keeps a hidden summon screen from reacting. Only type 0 brings back the
            // hero picker.
            if (!gameObject.activeSelf)
            {
                return;
            }
            switch (detailsEvent.type)
            {
                case 0:
                    summonHero.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }
        }
        
        //选择装备
        public void OpenEquip()
        {
            main.gameObject.SetActive(false);
            summonEquip.gameObject.SetActive(true);
            
            // The current equipList is passed in, so earlier picks show up placed.
            summonEquip.InitEquip(equipList);
        }

        /// <summary>
        /// 确认卡牌并进入战斗
        /// </summary>
        public void SureCommon()
        {
            // Heroes are required; equipment is optional.
            if (heroList.Count <= 0)
            {
                Singleton<TipsManager>.Instance.ShowNote("请先集结你的探险队员！");
                return;
            }
            
            // Always five ids, with 0 for an empty slot. For example, a weapon with id 12 and
            // nothing else gives {12,0,0,0,0}.
            int[] ids = new int[5];
            for (int i = 0; i < equipList.Count; i++)
            {
                ids[i] = equipList[i] == null ? 0 : equipList[i].id;
            }
            View.Prepare prepare = new View.Prepare()
            {
                uhIds = heroList.Select(h => h.id).ToArray(),
                ueIds = ids,
            };
            // The server is called only after confirmation. On success the hall opens and the
            // trial info is requested again.
            Singleton<TipsManager>.Instance.ShowConfirm("确认征召后，你的探险队将无法修改！是否确认？", null, () =>
            {
                HttpManager.Post(GameConfig.TrialPrepare, prepare, () =>
                {
                    // 回到大厅
                    Singleton<TrialUI>.Instance.OpenHall();
                    // 更新试炼信息
                    Singleton<TrialController>.Instance.GetTrialInfo();
                });
            });
        }
        
        void OnDisable()
        {
            // Leaving the screen despawns the picker items, even if a picker was open.
            summonHero.ClearHero();
            summonEquip.ClearEquip();
        }

        public void Back()
        {
            // 回到大厅
            Singleton<TrialUI>.Instance.OpenHall();
            // 更新试炼信息
            Singleton<TrialController>.Instance.GetTrialInfo();
        }
    }
}
