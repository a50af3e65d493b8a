/*
 * Enums for terrain attributes, dialog speaker kinds, event trigger kinds and event result kinds
 * used by the map data.
 */
namespace MapEditor
{
    public enum TerrainAttr
    {
        /// <summary>
        /// Values are distinct powers of two, so they combine with bitwise or.
        /// </summary>
        None = 0x00, Plain = 0x01, Water = 0x02, Hill = 0x04, NoEntry = 0x08, BlackHole = 0x10, NoTurn = 0x20, NoPass = 0x40
    }
}
namespace MapEditor
{
    public enum DialogType
    {
        None = 1, MyPlayer = 2, MyHero = 3, OpHero = 4,OpNPC=5
    }

    public enum TriggerType
    {
        Enter = 0,
        HeroMonster = 1,
        HeroDie = 2,
        MonsterHero = 3,
        MonsterDie = 4,
        Win = 5,
        Lose = 6,
        Point = 7,
      
    }

    public enum Result
    {
        HeroHP = 0, AllBuff = 1, EnemyLeave = 2, Win = 3, Lose = 4, HeroMove = 5, MonsterMove = 6
    }
}
