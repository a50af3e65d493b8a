/*
 * Holds a damage amount and its damage type, and ToDamage builds a new Damage from them through
 * Damage.newInstance on each read.
 */
using UnityEngine;

public class Ability
{
    public DamageType type;

    public float val;

    public Ability(float val)
    {
        this.val = val;
    }

    public Ability(float val, DamageType type)
    {
        this.val = val;
        this.type = type;
    }

    public Damage ToDamage
    {
        get => Damage.newInstance(val, type);
    }
}
