using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Combat
{
    /// <summary>
    /// The battlefield grid: cells by column and row, highlights, routes and area queries.
    /// The cells are made from itemPT on first use, one for each cell of the loaded map.
    /// </summary>
    public class MapController : Singleton<MapController>
    {
        const int CELL_SIZE = 122; //格子间距，与底板相同
        public Item itemPT; //格子预制体
        public HashSet<Item> Route { get; private set; } = new HashSet<Item>(); //确认的移动路径
        public Item ConfirmItem { get; set; } //确认的目标格子
        public List<Item> ShowItems { get; private set; } = new List<Item>(); //显示的部署格子
        public List<Item> MoveItems { get; private set; } = new List<Item>(); //可移动格子
        public List<Item> EdgeItems { get; private set; } = new List<Item>(); //攻击边缘格子
        Item[][] items; // [row][column]
        Dictionary<Item, List<List<Item>>> routes; // the selected hero's routes

        Item[][] Items
        {
            get
            {
                if (items == null)
                    items = CombatController.Instance.MapInfo.items.Select((row, y) => row.Select((info, x) => NewItem(x, y)).ToArray()).ToArray();
                return items;
            }
        }

        Item NewItem(int x, int y)
        {
            Item item = Instantiate(itemPT, transform);
            item.name = x + "," + y;
            item.position = new _Vector(x, y);
            item.transform.localPosition = new Vector3(x * CELL_SIZE, y * CELL_SIZE);
            return item;
        }

        public Item GetItem(int x, int y)
        {
            return y >= 0 && y < Items.Length && x >= 0 && x < Items[y].Length ? Items[y][x] : null;
        }

        public Item GetItem(_Vector pos)
        {
            return GetItem(pos.column, pos.row);
        }

        public List<Item> GetAllItems()
        {
            return Items.SelectMany(row => row).ToList();
        }

        /// <summary>
        /// kind 0: a deploy cell (blue); kind 1: a skill target (red, attackable).
        /// </summary>
        public void ShowItem(Item item, int kind)
        {
            ShowItems.Add(item);
            item.Mark(kind == 0, kind == 1);
        }

        public void EditGrid(bool showGrid)
        {
            GetAllItems().ForEach(item => item.GetComponent<Image>().enabled = showGrid);
        }

        /// <summary>
        /// Selects a hero: the cells it can stop on (blue) and its attack edge (red).
        /// </summary>
        public void ShowMove(Character c)
        {
            routes = GetRoutes(c, c.MoveRange);
            MoveItems.AddRange(routes.Keys);
            MoveItems.ForEach(item => item.Mark(true, false));
            ShowEdge(c.Position, c.atkR);
        }

        public void ShowRoute(Item item)
        {
            CancelArrowRoute();
            ConfirmItem = item;
            Route = new HashSet<Item>(routes[item] == null ? new List<Item>() : routes[item][0]);
        }

        public void CancelArrowRoute()
        {
            foreach (var item in Route)
                item.ShowCollage(null);
            Route = new HashSet<Item>();
            ConfirmItem = null;
        }

        /// <summary>
        /// A new Route set is made, so a hero walking the old one is not disturbed.
        /// </summary>
        public void CancelMove()
        {
            CancelArrowRoute();
            HideEdge();
            MoveItems.ForEach(item => item.Mark(false, false));
            MoveItems.Clear();
        }

        public void CancelShowItems()
        {
            ShowItems.ForEach(item => item.Mark(false, false));
            ShowItems.Clear();
        }

        public void ShowEdge(_Vector center, int atkR)
        {
            HideEdge();
            EdgeItems.AddRange(GetAllItems().Where(item => center.InScope(item.position, atkR)));
            EdgeItems.ForEach(item => item.Mark(MoveItems.Contains(item), true));
        }

        public void HideEdge()
        {
            EdgeItems.ForEach(item => item.Mark(MoveItems.Contains(item), false));
            EdgeItems.Clear();
        }

        // Whether a cell holds a body of that side (None: no body; Any: any body).
        static bool Holds(Item item, ItemStatus status)
        {
            if (status == ItemStatus.None)
                return item.Body == null;
            return item.Body != null && (status == ItemStatus.Any || item.Body.Status == (int)status);
        }

        static List<Organism> Bodies(IEnumerable<Item> items)
        {
            return items.Select(item => item.Body).Distinct().ToList();
        }

        /// <summary>
        /// The units next to pos (distance 1) of that side.
        /// </summary>
        public List<Organism> GetRangeTargets(_Vector pos, ItemStatus status)
        {
            return Bodies(GetRangeItems(pos, 1).Where(item => Holds(item, status)));
        }

        /// <summary>
        /// The cells at distance 1 to range from pos.
        /// </summary>
        public List<Item> GetRangeItems(_Vector pos, int range)
        {
            return GetAllItems().Where(item => item.position.Distance(pos) > 0 && item.position.Distance(pos) <= range).ToList();
        }

        public IEnumerator<Item> GetRangeItems2(_Vector pos, ItemStatus status, int range)
        {
            return GetRangeItems(pos, range).Where(item => Holds(item, status)).GetEnumerator();
        }

        public List<Organism> GetSquareTargets(_Vector pos, ItemStatus status, bool includeCenter)
        {
            return Bodies(GetSquareItems(pos, includeCenter).Where(item => Holds(item, status)));
        }

        /// <summary>
        /// The 3x3 square around pos.
        /// </summary>
        public List<Item> GetSquareItems(_Vector pos, bool includeCenter)
        {
            return GetAllItems().Where(item => System.Math.Abs(item.position.column - pos.column) <= 1 && System.Math.Abs(item.position.row - pos.row) <= 1
                && (includeCenter || item.position.Distance(pos) > 0)).ToList();
        }

        /// <summary>
        /// The empty cells next to the boss.
        /// </summary>
        public IEnumerable<Item> GetBossNeiborItems(Boss boss)
        {
            return GetAllItems().Where(item => item.Body == null && boss.Items.Any(b => b.position.Distance(item.position) == 1));
        }

        /// <summary>
        /// The enemies on the ray.
        /// </summary>
        public List<Organism> GetRayTargets(_Vector from, _Vector dir, int len)
        {
            return Bodies(GetRayItems(from, dir, len).Where(item => item.HasBody(true)));
        }

        /// <summary>
        /// from+dir, from+2*dir ... up to len cells, ending at the map's edge.
        /// </summary>
        public IEnumerable<Item> GetRayItems(_Vector from, _Vector dir, int len)
        {
            for (int i = 1; i <= len; i++)
            {
                Item item = GetItem(from.column + dir.column * i, from.row + dir.row * i);
                if (item == null)
                    yield break;
                yield return item;
            }
        }

        /// <summary>
        /// The units of side isEnemy in reach of pos by the range bit mask atkR.
        /// </summary>
        public List<Organism> GetAttackTargets(_Vector pos, int atkR, bool isEnemy)
        {
            return Bodies(GetAttackItems(pos, atkR, isEnemy));
        }

        public List<Item> GetAttackItems(_Vector pos, int atkR, bool isEnemy)
        {
            return GetAllItems().Where(item => item.Body != null && item.Body.IsEnemy == isEnemy && pos.InScope(item.position, atkR)).ToList();
        }

        public IEnumerable<Organism> GetAtkTargets(Character attacker, _Vector pos)
        {
            return GetAttackTargets(pos, attacker.atkR, !attacker.IsEnemy);
        }

        public bool HasNeighbor(_Vector pos, bool isEnemy)
        {
            return GetAttackItems(pos, 1, isEnemy).Count > 0;
        }

        /// <summary>
        /// Every cell c can stop on within moveRange steps, with its shortest route (without the start cell);
        /// c's own cell has none.
        /// </summary>
        public Dictionary<Item, List<List<Item>>> GetRoutes(Character c, int moveRange)
        {
            var from = Search(c, null, moveRange);
            return from.ToDictionary(p => p.Key, p => p.Value == null ? null : new List<List<Item>> { Path(from, p.Key) });
        }

        /// <summary>
        /// The shortest path to the unit at goal, first step on top, without goal; null when it can't be reached.
        /// </summary>
        public Stack<Item> FindPath(Character c, _Vector goal)
        {
            Item end = GetItem(goal);
            var from = Search(c, end, int.MaxValue);
            if (end == null || !from.ContainsKey(end))
                return null;
            var path = Path(from, end);
            return new Stack<Item>(path.Take(path.Count - 1).Reverse());
        }

        // Breadth first from c's cell over the cells c can enter (and goal): each cell reached, with the cell it was
        // entered from.
        Dictionary<Item, Item> Search(Character c, Item goal, int range)
        {
            var from = new Dictionary<Item, Item> { { c.Item, null } };
            var layer = new List<Item> { c.Item };
            for (int d = 0; d < range && layer.Count > 0; d++)
            {
                var next = new List<Item>();
                foreach (var item in layer)
                    foreach (var n in GetRangeItems(item.position, 1))
                        if (!from.ContainsKey(n) && (n == goal || n.IsOccupiable(c)))
                        {
                            from[n] = item;
                            if (n != goal)
                                next.Add(n);
                        }
                layer = next;
            }
            return from;
        }

        static List<Item> Path(Dictionary<Item, Item> from, Item item)
        {
            var path = new List<Item>();
            for (; from[item] != null; item = from[item])
                path.Insert(0, item);
            return path;
        }
    }
}
