/*
 * Hero picker for the summon screen. InitHero spawns a pooled item for each owned hero and marks
 * those already in SummonUI's list. It keeps three lists in step: allHeroes holds every spawned
 * item, allDatas holds their hero data at the same index, and heroItems holds the current picks.
 * TrialHeroClick events toggle picks up to a cap. HeroInfoEvent hands the item lists to SummonUI
 * to open the details view. Sure sends the picks back in the order they were chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Trial
{
    
    public class SummonHero : MonoBehaviour
    {
        //用于存储之前产生的英雄
        List<HeroItem> allHeroes = new List<HeroItem>();
        /// <summary>
        /// Kept parallel to allHeroes, so allDatas[i] is allHeroes[i].Info. SummonUI relies on this
        /// when it maps an item to its index.
        /// </summary>
        List<View.VHero> allDatas = new List<View.VHero>();
        List<HeroItem> heroItems = new List<HeroItem>();
        
        SummonUI summonUI;
        
        public Transform content;
        public HeroItem heroItem;
        public Button sure;
        public Button close;
        
        private void Awake()
        {
            summonUI = Singleton<UIManager>.Instance.Get<SummonUI>();
            
            sure.onClick.AddListener(Sure);
            close.onClick.AddListener(Close);
            
            // Unlike the equipment handler, these handlers do not check whether the panel is
            // active.
            Singleton<EventManager>.Instance.AddListener<TrialHeroClick>(HeroClick, true);
            Singleton<EventManager>.Instance.AddListener<HeroInfoEvent>(OpenDetails, true);
        }

        void Start()
        {
            
        }
        /// <summary>
        /// 生成探险队员
        /// </summary>
        /// <param name="heroList"></param>
        public void InitHero(List<View.VUserHero> heroList)
        {
            ClearHero();
            
            var myHeroes = Singleton<TrialController>.Instance.userHeroes;
            for (int i = 0; i < myHeroes.Count; i++)
            {
                Transform item = TrialController.Pool.Spawn(heroItem.transform, content);
                var itemCom = item.GetComponent<HeroItem>();
                itemCom.SetData(myHeroes[i]);

                //选择此英雄为已选择
                if (IsContains(heroList, myHeroes[i]))
                {
                    // Heroes that were already picked enter heroItems in roster order.
                    itemCom.IsChoose = true;
                    heroItems.Add(itemCom);
                }
                
                //存储创建的英雄
                allHeroes.Add(itemCom);
                allDatas.Add(itemCom.Info);
            }
        }
        /// <summary>
        /// 判断是否是出发的队员
        /// </summary>
        /// <param name="list"></param>
        /// <param name="vHero"></param>
        /// <returns></returns>
        public bool IsContains(List<View.VUserHero> list, View.VUserHero vHero)
        {
            // Compares the owned-hero id, not heroId. Entries are not checked for null here,
            // unlike the equipment version.
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                // 英雄编号相同，返回真
                if (item.id == vHero.id)
                {
                    return true;
                }
            }
            
            return false;
        }
        
        //清空之前存储的英雄
        public void ClearHero()
        {
            for (int i = 0; i < allHeroes.Count; i++)
            {
                var item = allHeroes[i];
                // The item is unmarked before Delete, so a reused pooled item does not come back
                // looking chosen.
                if (item.IsChoose)
                {
                    item.IsChoose = false;
                }
                item.Delete();
            } 
            
            // All three lists are emptied together so their indexes stay aligned.
            allHeroes.Clear();
            allDatas.Clear();
            heroItems.Clear();
        }
        
        //选择or取消 英雄
        public void HeroClick(TrialHeroClick heroClick)
        {
            HeroItem item = heroClick.Hero;
            // Clicking a picked hero unpicks it. A new pick is refused once the count reaches
            // GameConfig.TRIAL_HERO_NUM, so at the cap only removals work.
            if (heroItems.Contains(item))
            {
                item.IsChoose = false;
                heroItems.Remove(item);
            }
            else
            {
                if (heroItems.Count >= GameConfig.TRIAL_HERO_NUM)
                {
                    Singleton<TipsManager>.Instance.ShowNote("你的探险队最多可以容纳10人！");
                    return;
                }
                
                item.IsChoose = true;
                heroItems.Add(item);
            }
        }

        //查看这个英雄的详情
        public void OpenDetails(HeroInfoEvent infoEvent)
        {
            HeroItem item = infoEvent.Hero;
            
            // The panel is hidden while the details show. SummonUI's details-closed handler shows
            // it again without rebuilding it, so the current picks survive.
            gameObject.SetActive(false);
            
            summonUI.OpenDetails(allHeroes, allDatas, item);
        }

        /// <summary>
        /// 确定
        /// </summary>
        public void Sure()
        {
            List<View.VUserHero> heros = new List<View.VUserHero>();
            // The order here is the order of selection, and SummonUI fills its slots in this
            // order.
            for (int i = 0; i < heroItems.Count; i++)
            {
                heros.Add(heroItems[i].UserHero);
            }
            
            gameObject.SetActive(false);
            
            summonUI.SetHero(heros);
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // The picks are not reported, so SummonUI's heroList stays as it was.
            summonUI.OpenMain();
        }
    }
}
