using System.Collections.Generic;

namespace Combat
{
    /// <summary>
    /// The battlefield grid: cells by column and row, highlights, routes and area queries.
    /// The grid's behaviour comes with its own issue; for now the members are declared with default bodies.
    /// </summary>
    public class MapController : Singleton<MapController>
    {
        public HashSet<Item> Route { get; private set; } //确认的移动路径
        public Item ConfirmItem { get; set; } //确认的目标格子
        public List<Item> ShowItems { get; private set; } //显示的部署格子
        public List<Item> MoveItems { get; private set; } //可移动格子
        public List<Item> EdgeItems { get; private set; } //攻击边缘格子

        public Item GetItem(int x, int y)
        {
            return null;
        }

        public Item GetItem(_Vector pos)
        {
            return null;
        }

        public List<Item> GetAllItems()
        {
            return null;
        }

        public void ShowItem(Item item, int kind)
        {
        }

        public void EditGrid(bool showGrid)
        {
        }

        public void ShowRoute(Item item)
        {
        }

        public void CancelArrowRoute()
        {
        }

        public void CancelMove()
        {
        }

        public void CancelShowItems()
        {
        }

        public void ShowEdge(_Vector center, int atkR)
        {
        }

        public void HideEdge()
        {
        }

        public List<Organism> GetRangeTargets(_Vector pos, ItemStatus status)
        {
            return null;
        }

        public List<Item> GetRangeItems(_Vector pos, int range)
        {
            return null;
        }

        public IEnumerator<Item> GetRangeItems2(_Vector pos, ItemStatus status, int range)
        {
            return null;
        }

        public List<Organism> GetSquareTargets(_Vector pos, ItemStatus status, bool includeCenter)
        {
            return null;
        }

        public List<Item> GetSquareItems(_Vector pos, bool includeCenter)
        {
            return null;
        }

        public IEnumerable<Item> GetBossNeiborItems(Boss boss)
        {
            return null;
        }

        public List<Organism> GetRayTargets(_Vector from, _Vector dir, int len)
        {
            return null;
        }

        public IEnumerable<Item> GetRayItems(_Vector from, _Vector dir, int len)
        {
            return null;
        }

        public List<Organism> GetAttackTargets(_Vector pos, int atkR, bool isEnemy)
        {
            return null;
        }

        public List<Item> GetAttackItems(_Vector pos, int atkR, bool isEnemy)
        {
            return null;
        }

        public IEnumerable<Organism> GetAtkTargets(Character attacker, _Vector pos)
        {
            return null;
        }

        public bool HasNeighbor(_Vector pos, bool isEnemy)
        {
            return false;
        }

        public Dictionary<Item, List<List<Item>>> GetRoutes(Character c, int moveRange)
        {
            return null;
        }

        public Stack<Item> FindPath(Character c, _Vector goal)
        {
            return null;
        }
    }
}
