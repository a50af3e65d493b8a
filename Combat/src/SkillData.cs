/*
 * Plain skill description data; HeroSkillData adds collages and an energy value.
 */
using UnityEngine;
using Newtonsoft.Json;

public class SkillData
{
    public string name;
    public string desc;
    public bool isActive;
    public Texture2D texture;
    public int layer;
}

public class HeroSkillData : SkillData
{
    public Collage[] collages;
    public int energy;
}
