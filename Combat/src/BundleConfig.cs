/*
 * Holds the asset-bundle path prefixes under which art, animation and audio are loaded. Paths
 * ending in a slash are folders joined with an asset name or number, e.g. StartUI loads
 * AUDIO_MUSIC + 19 as "audio/music/19". The others name one bundle path directly.
 */
using UnityEngine;

public static class BundleConfig
{
    /// <summary>
    /// These fields are static but not readonly, so any code can reassign a path at run time.
    /// </summary>
    public static string ANIMATION_HERO = "animation/hero/";
    public static string ANIMATION_MONSTER = "animation/monster/";
    public static string ANIMATION_BOSS = "animation/boss/";
    public static string ANIMATION_BUFF = "animation/buff/";
    public static string ANIMATION_EFFECT = "animation/effect/";


    public static string SPRITE_DEFAULT = "sprite/default";
    public static string SPRITE_HERO = "sprite/hero/";
    public static string SPRITE_NPC = "sprite/npc/";
    public static string SPRITE_BOSS = "sprite/boss/";
    public static string SPRITE_BOSS_SKILL = "sprite/boss/skill";
    public static string SPRITE_MONSTER = "sprite/monster/";
    public static string SPRITE_MONSTER_PASSIVE = "sprite/monsterpassiveskill";
    public static string SPRITE_EQUIP = "sprite/equipment";
    public static string SPRITE_BACKGROUND = "sprite/background/";
    public static string SPRITE_MALL_GIFT = "sprite/mall/gift";
    public static string SPRITE_MALL_SERVICE = "sprite/mall/service";
    public static string SPRITE_CHARTLET = "sprite/chartlet";
    public static string SPRITE_COLLAGE = "sprite/collage";
    public static string SPRITE_MAP = "sprite/map";
    public static string SPRITE_TRIAL_CARD = "sprite/trialcard";
    public static string SPRITE_ITEM = "sprite/item/";
    public static string SPRITE_BUFF = "sprite/buff";

    public static string AUDIO_MUSIC = "audio/music/";
    public static string AUDIO_SOUND = "audio/sound";
}
