/*
 * Holds shared compile-time strings and integers: scene names, a map file suffix, color hex codes,
 * atlas names, setting and first-time keys, reserved item ids and text-key prefixes. As const
 * fields, their values are compiled into each caller.
 */
using UnityEngine;

public static class Constants
{
    /// <summary>
    /// Scene names that are passed around as plain strings.
    /// </summary>
    public const string COMBAT = "Combat";//战斗场景
    public const string VILLAGE = "Village";//村落场景
    public const string TRIAL = "Trial";//试炼场景
    /// <summary>
    /// Includes the leading dot, so it can be appended directly to a base name.
    /// </summary>
    public const string MAP_SUFFIX = ".eld";//地图后缀名
    /// <summary>
    /// Colors are written as "#RRGGBBAA" hex strings, and every one here ends in FF, meaning fully
    /// opaque.
    /// </summary>
    public const string YELLOW_C = "#FFB32BFF";
    public const string GREEN_C = "#2FDB62FF";
    public const string BLUE_C = "#2BA7FFFF";
    public const string VERMILION_C = "#FF6529FF";
    public const string GREY_C = "#9F9F9FFF";
    public const string RED_C = "#EA2136FF";

    /// <summary>
    /// One color for each DamageType member: physical, magic and chaos.
    /// </summary>
    public const string DAMAGE_PHYSIC = "#EB3629FF";
    public const string DAMAGE_MAGIC = "#119DFFFF";
    public const string DAMAGE_CHAOS = "#FBED16FF";

    /// <summary>
    /// Colors used to tell plot markers apart.
    /// </summary>
    public const string PLOT_POINT = "#924CB7FF";
    public const string PLOT_POS = "#EDC22EFF";
    public const string PLOT_PEOPLE = "#82C054FF";
    //图集名
    public const string PAINT = "paint";
    public const string BUST = "bust";
    public const string DIALOG = "dialogue";
    public const string HEAD = "head";
    public const string CARD = "card";
    public const string SUMMON = "summon";
    public const string ACTIVE = "active";
    /// <summary>
    /// The field name is spelled PASSVICE, but its value is "passive".
    /// </summary>
    public const string PASSVICE = "passive";

    /// <summary>
    /// String keys; every key ending in _FIRST has a value that is its PascalCase form.
    /// </summary>
    public const string OPTIONS_KEY = "Options";
    public const string SET_GAME = "SetGame";
    public const string CITY_FIRST = "CityFirst";
    public const string BAG_FIRST = "BagFirst";
    public const string AHBUY_FIRST = "AhBuyFirst";
    public const string AHSELL_FIRST = "AhSellFirst";
    public const string DEPOT_FIRST = "DepotFirst";
    public const string LAB_FIRST = "LabFirst";
    public const string HERO_FIRST = "HeroFirst";
    public const string EQUIP_FIRST = "EquipFirst";
    public const string MISSION_FIRST = "MissionFirst";
    public const string BOX_FIRST = "BoxFirst";
    public const string MAIL_FIRST = "MailFirst";
    public const string SHOP_FIRST = "ShopFirst";
    public const string EMPLOY_FIRST = "EmployFirst";
    public const string WEAPON_FIRST = "WeaponFirst";
    public const string ARMOR_FIRST = "ArmorFirst";
    public const string DRUG_FIRST = "DrugFirst";
    public const string DECORATION_FIRST = "DecorationFirst";
    public const string RAT_FIRST = "RatFirst";
    public const string READY_FIRST = "ReadyFirst";
    public const string BOSS_FIRST = "BossFirst";


    /// <summary>
    /// Reserved item ids sit at 99990 and above, with heroID at 99999.
    /// </summary>
    public const int boxID = 99990;
    public const int ratID = 99991;
    public const int ticketID = 99992;
    public const int highBoxID = 99993;
    public const int heroID = 99999;

    /// <summary>
    /// Prefixes end in an underscore, so appending a suffix such as 3 to EQUIP_ATTR gives
    /// "EQUIP_ATTR_3".
    /// </summary>
    public const int PREPARE_MAX_ONNUM = 4;
    public const string EQUIP_ATTR = "EQUIP_ATTR_";
    public const string FEATURE_LABEL = "FEATURE_LABEL_";
    public const string GLOBAL_CODE = "GLOBAL_CODE_";
    public const string GLOBAL_TIP = "GLOBAL_TIP_";
    public const string MAP_AREA = "MAP_AREA_";
    public const string MAP_CITY = "MAP_CITY_";
    public const string MAP_CHECKPOINT = "MAP_CHECKPOINT_";
}
