/*
 * Event payloads passed through EventManager.QueueEvent; each carries a single read-only value set
 * in its constructor, such as the facility or equipment type to refresh or the UI item that was
 * clicked, flipped or chosen.
 */
using System;
using UnityEngine;
/// <summary>
/// 实验室
/// </summary>
public class LevelUpEvent : GameEvent
{
    public LevelUpEvent(View.FacilityType facilityType)
    {
        Type = facilityType;
    }
    public View.FacilityType Type { get; private set; }
}

/// <summary>
/// 集市刷新装备
/// </summary>
public class EquipRefreshEvent : GameEvent
{
    public EquipRefreshEvent(View.EquipType equipType)
    {
        Type = equipType;
    }
    public View.EquipType Type { get; private set; }
}

/// <summary>
/// 合成装备
/// </summary>
public class CompoundEvent : GameEvent
{
    public CompoundEvent(MarketEquipItem equipItem)
    {
        EquipItem = equipItem;
    }

    public MarketEquipItem EquipItem { get; private set; }
}
/// <summary>
/// Queued by FoodItem on a left click.
/// </summary>
public class UseFood : GameEvent
{
    public UseFood(FoodItem food)
    {
        Food = food;
    }
    public FoodItem Food { get; private set; }
}

/// <summary>
/// 翻转卡牌
/// </summary>
public class TurnCard : GameEvent
{
    public TurnCard(CardItem card)
    {
        Card = card;
    }
    public CardItem Card { get; private set; }
}
