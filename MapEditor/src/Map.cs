/*
 * Serializable data model for one map: image plates placed at integer coordinates, a jagged array
 * of per-cell items, win and lose conditions, a boss with a position, a hero value and a list of
 * events.
 */
using UnityEngine;
using System.Collections.Generic;


namespace MapEditor
{
    [System.Serializable]
    public class Map
    {

        public int id;
        public Plate[] plates;
        public Condition condition;
        public Item[][] items;
        public Boss boss;
        public int showHero;
        public List<MapEvent> events;
    }

    [System.Serializable]
    public class Condition
    {
        public int winRound;
        public bool heroLeave;
        public bool killBoss;
        public int loseRound;
        /// <summary>
        /// These three counts default to -1 rather than 0, unlike the other fields of Condition.
        /// </summary>
        public int killEnermy=-1;
        public int killedHero=-1;
        public int killedArmy=-1;
    }

    [System.Serializable]
    public class Boss
    {
        public int id;
        public int x, y;
    }

    [System.Serializable]
    public class Plate
    {
        public byte[] imageBytes;
        public int x;
        public int y;
    }
    [System.Serializable]
    public class Item
    {
        public Element element;
        /// <summary>
        /// A new item starts as plain terrain and not deployable; TerrainAttr values are powers of
        /// two, so attr can hold several combined with bitwise or.
        /// </summary>
        public TerrainAttr attr = TerrainAttr.Plain;
        public bool isDeployable = false;
        public int monsterID;
        public bool isEnemy;
        public int heroID;
    }
}
