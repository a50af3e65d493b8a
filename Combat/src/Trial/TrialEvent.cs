/*
 * Event payload classes for the trial screens. Each carries the item or data a listener needs.
 * Most wrap the clicked UI item behind a read-only property, while HeroInfoEvent and RankItemClick
 * expose public fields. They pass through the EventManager; for example, SummonHero handles
 * TrialHeroClick and HeroInfoEvent, and SummonEquip handles TrialEquipClick.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Trial
{
    /// <summary>
    /// 试炼信息打开
    /// </summary>
    public class TrialInfoEvent : GameEvent
    {
        public TrialInfoEvent(View.VUserTrial info)
        {
            // Info is null when the server reports no open trial.
            Info = info;
        }
        
        public View.VUserTrial Info { get; private set; }
    }
    /// <summary>
    /// 冒险王国卡牌被点击
    /// </summary>
    public class CardItemClick : GameEvent
    {
        public CardItemClick(CardItem card)
        {
            Card = card;
        }
        
        public CardItem Card { get; private set; }
    }
    
    /// <summary>
    /// 试炼装备被点击
    /// </summary>
    public class TrialEquipClick : GameEvent
    {
        /// <summary>
        /// True asks SummonEquip to place Equip in a slot, and false asks it to take Equip out.
        /// </summary>
        public bool IsShow;
        public TrialEquipClick(bool isShow, EquipItem equip)
        {
            IsShow = isShow;
            Equip = equip;
        }
        
        public EquipItem Equip { get; private set; }
    }
    /// <summary>
    /// 装备秘药被移除
    /// </summary>
    public class EquipRemoveClick : GameEvent
    {
        public EquipRemoveClick(EquipItem equip)
        {
            Equip = equip;
        }
        
        public EquipItem Equip { get; private set; }
    }
    /// <summary>
    /// 试炼英雄被点击
    /// </summary>
    public class TrialHeroClick : GameEvent
    {
        public TrialHeroClick(HeroItem hero)
        {
            Hero = hero;
        }
        
        public HeroItem Hero { get; private set; }
    }
    public class HeroInfoEvent : GameEvent
    {
        public HeroItem Hero;
        public HeroInfoEvent(HeroItem hero)
        {
            this.Hero = hero;
        }
    }
    /// <summary>
    /// 雕像加成被点击
    /// </summary>
    public class StatueItemClick : GameEvent
    {
        public StatueItemClick(StatueItem statue)
        {
            Statue = statue;
        }
        
        public StatueItem Statue { get; private set; }
    }
    /// <summary>
    /// 死亡英雄被点击
    /// </summary>
    public class DieHeroClick : GameEvent
    {
        public DieHeroClick(DieHero hero)
        {
            Hero = hero;
        }
        
        public DieHero Hero { get; private set; }
    }
    /// <summary>
    /// 排名界面的DetailsButton按钮被按下的事件
    /// </summary>
    public class RankItemClick : GameEvent
    {
        /// <summary>
        /// The hero identifiers of one ranking entry; the list is stored by reference.
        /// </summary>
        public List<int> heroes;
        public RankItemClick(List<int> heroes)
        {
            this.heroes = heroes;
        }
    }
}
