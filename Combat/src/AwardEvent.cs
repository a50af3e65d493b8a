/*
 * Packages a combat award (gold, items, hero ids, prestige, a box and a callback) as a GameEvent,
 * storing each constructor argument as given.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Newtonsoft.Json;
using View;

public class AwardEvent : GameEvent
{
    public int gold;
    public List<RItem> items;
    public int[] heroes;
    public Prestige prestige;
    public BoxInfo box;
    public UnityAction action;

    public AwardEvent(int gold, List<RItem> items, int[] heroes, Prestige prestige, BoxInfo box, UnityAction action)
    {
        this.gold = gold;
        this.items = items;
        this.heroes = heroes;
        this.prestige = prestige;
        this.box = box;
        this.action = action;
    }

    public void AddItem(RItem item)
    {
        // Appends to the list passed to the constructor, so a null items list makes this throw
        // NullReferenceException.
        this.items.Add(item);
    }
}
