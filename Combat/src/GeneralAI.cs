/*
 * Decides a monster's move and attack. DoAction gets the monster's reachable tiles and groups, for
 * each organism it could hit, the standing tiles and the tiles it hits from each. If a mocker
 * target is set, DoAction attacks it when in reach and otherwise only moves toward it through
 * Move. Without one, GetTarget scores the organisms in reach and GetBestItem scores the standing
 * tiles. When nothing is in reach, NoAttackTarget walks toward an opposing unit or a friendly
 * melee unit.
 */
using System.Collections.Generic;
using System.Linq;
using Combat;

public class GeneralAI
{
    public static AIReturn DoAction(Monster monster)
    {
        Character target = monster.mocker;

        var routes = Singleton<MapController>.Instance.GetRoutes(monster, monster.MoveRange);
        // atkTargets[organism][standing tile] holds the tiles occupied by that organism which can
        // be hit from that standing tile.
        var atkTargets = new Dictionary<Organism, Dictionary<Item, List<Item>>>();

        foreach (var item in routes.Keys)
        {
            var moveItems = monster.GetAttackItems(item.position);
            foreach (var moveItem in moveItems)
            {
                Dictionary<Item, List<Item>> targets;
                if (!atkTargets.TryGetValue(moveItem.Body, out targets))
                {
                    targets = new Dictionary<Item, List<Item>>();
                    atkTargets.Add(moveItem.Body, targets);
                }

                List<Item> items;
                if (!targets.TryGetValue(item, out items))
                {
                    items = new List<Item>();
                    targets.Add(item, items);
                }
                items.Add(moveItem);
            }
        }

        var organs = atkTargets.Keys;//能攻击到的单位列表
        if (target != null)
        {
            if(organs.Contains(target))//如果能攻击到特定目标
            {
                var items = atkTargets[target];//x攻击单位的item
                var moveItem = GetBestItem(monster, items.Keys);
                var moveRoutes = routes[moveItem];//可以移动到攻击位置的方式
                // The first hit tile is used as the attack tile.
                var atkItem = items[moveItem][0];//决定攻击位置

                // A null route list gives an attack with no path.
                if (moveRoutes == null)
                {
                    return new AIReturn(atkItem);
                }
                // Only the first route is used.
                return new AIReturn(moveRoutes[0].GetEnumerator(), atkItem);
            }
            else
            {
                // When the mocker is out of reach the monster moves toward it and attacks no one
                // else.
                return Move(monster, target);
            }

        }

        // Nothing in reach from any tile, so the monster only moves.
        if (organs.Count == 0)
        {
            return new AIReturn(NoAttackTarget(monster));
        }

        var toTarget = GetTarget(monster, organs);//真正的攻击目标
        var targetItems = atkTargets[toTarget];

        var bestItem = GetBestItem(monster, targetItems.Keys);
        var bestRoutes = routes[bestItem];
        var bestAtkItem = targetItems[bestItem][0];

        if (bestRoutes == null)
        {
            return new AIReturn(bestAtkItem);
        }

        return new AIReturn(bestRoutes[0].GetEnumerator(), bestAtkItem);
    }

    static AIReturn Move(Character source, Character target)
    {
        var path = Singleton<MapController>.Instance.FindPath(source, target.Position);

        //能移动到的item数量
        var items = new List<Item>();
        // Pops up to MoveRange tiles from the top of the path stack.
        for (int i = 0; i < source.MoveRange; i++)
        {
            if(path == null || path.Count == 0)
            {
                break;
            }
            items.Add(path.Pop());
        }

        var ret = new AIReturn(items.GetEnumerator());

        // With no steps taken the monster measures from its current tile.
        var endItem = items.Count == 0 ? source.Item : items.Last();
        var dis = endItem.position.Distance(target.Position);

        // atkR is a bit mask of attack distances, with bit dis-1 meaning distance dis. atkR 5
        // (0b101) hits distances 1 and 3: for dis 3, 1<<2 is 4 and 4&5 is 4, so the target is set.
        if(((1 << dis - 1) & source.atkR) > 0)
        {
            ret.target = target.Item;
        }

        return ret;
    }

    //没有攻击的目标
    public static IEnumerator<Item> NoAttackTarget(Character monster)
    {
        var path = new Stack<Item>();
        var candidatePath = new Stack<Item>();
        //如果是近战，或没有近战队员
        var armyItems = Singleton<CombatController>.Instance.GetOrganismItems(monster.IsEnemy);
        // atkR == 1 marks a melee unit here.
        if (monster.IsMelee || armyItems.Where(i => i.Body.atkR == 1).Count() == 0)
        {
            //向最近的runner移动
            foreach (var item in Singleton<CombatController>.Instance.GetOrganismItems(!monster.IsEnemy))
            {
                candidatePath = Singleton<MapController>.Instance.FindPath(monster, item.position);
                if (candidatePath == null)
                {
                    continue;
                }

                // Keeps the shortest path found among the opposing units.
                if (path.Count == 0 || candidatePath.Count < path.Count)
                {
                    path = candidatePath;
                }
            }
        }
        else //如果是远程单位
        {
            //向最近的近战队员移动
            var minDis = int.MaxValue;
            foreach (var item in armyItems)
            {
                var dis = monster.Position.Distance(item.position);
                // Skips its own tile, units no closer than the best so far, and ranged units.
                // minDis only drops when a path exists, so the nearest reachable melee ally wins.
                if (dis == 0 || dis >= minDis || item.Body.atkR > 1)
                {
                    continue;
                }

                candidatePath = Singleton<MapController>.Instance.FindPath(monster, item.position);

                if (candidatePath != null)
                {
                    path = candidatePath;
                    minDis = dis;
                }
            }
        }

        // Lazy iteration: tiles are popped as the caller enumerates, up to MoveRange.
        for (int i = 0; i < monster.MoveRange; i++)
        {
            if(path == null || path.Count == 0)
            {
                yield break;
            }
            yield return path.Pop();
        }



    }

    /// <summary>
    /// Here monster is the acting unit, and the method picks which of its standing tiles scores
    /// best.
    /// </summary>
    private static Item GetBestItem(Character monster, IEnumerable<Item> items)//能够返回所有能攻击到某个单位的格子，挑出最好的格子
    {
        // Scores each standing tile. Each target there that can hit back adds 2. A melee monster
        // adds 3 per killable target, 2 if the weakest-defence hero is a target and 1 for the
        // weakest-offence hero. A ranged monster adds 1 per melee enemy in range and 2 per other
        // enemy. For example, a melee tile with one killable target that can hit back scores 5.
        var scores = new Dictionary<Item, int>();
        Item best = null;

        foreach (var item in items)
        {
            best = item;
            var targets = Singleton<MapController>.Instance.GetAtkTargets(monster, item.position);
            if (!scores.ContainsKey(item))
            {
                scores.Add(item, 0);
            }

            foreach (var t in targets)//如果t可以反击
            {
                if (t.CanHitBack(item.position))
                {
                    scores[item] += 2;//2分
                }
            }

            //如果是近战
            if (monster.IsMelee)
            {
                //能击杀的敌方单位
                scores[item] += targets.Where(t => monster.CanKill(t)).Count() * 3;//3分

                Organism lowestDefence = null;
                Organism lowestOffence = null;
                // The weakest heroes are chosen from all heroes, not just this tile's targets.
                foreach (var t in Singleton<CombatController>.Instance.Heroes)
                {
                    if (lowestDefence == null || t.ARM + t.RES < lowestDefence.ARM + lowestDefence.RES)
                    {
                        lowestDefence = t;
                    }

                    if (lowestOffence == null || t.ATK + t.POW < lowestOffence.ATK + lowestOffence.POW)
                    {
                        lowestOffence = t;
                    }
                }

                scores[item] += targets.Contains(lowestDefence) ? 2 : 0;
                scores[item] += targets.Contains(lowestOffence) ? 1 : 0;
            }
            else//如果是远程单位
            {
                var neChars = Singleton<MapController>.Instance.GetRangeTargets(item.position, ItemStatus.Enemy);//攻击范围内的敌人
                foreach (var neChar in neChars)
                {
                    if (neChar.atkR == 1)
                    {
                        scores[item] += 1;
                    }
                    else
                    {
                        scores[item] += 2;
                    }
                }
            }
        }

        // best starts as the last item and only a strictly higher score replaces it. On a tie the
        // last item wins if it holds the top score; otherwise the first top-scoring item wins.
        foreach (Item key in items)
        {
            if (scores[key] > scores[best])
            {
                best = key;
            }
        }
        return best;
    }

    public static Organism GetTarget(Character monster, IEnumerable<Organism> organs)
    {
        // DoAction calls this only with a non-empty set. Example: a non-Monster target with a
        // different atkR, no shield and 40% HP scores 5+3+3 = 11 before the neighbour, kill and
        // weakest bonuses.
        var scores = new Dictionary<Organism, int>();

        Organism best = null;
        Organism lowestOffence = null;
        Organism lowestDefence = null;

        foreach (var organ in organs)
        {
            if (best == null)
            {
                best = organ;
            }

            if (!scores.ContainsKey(organ))
            {
                scores.Add(organ, 0);
            }

            scores[organ] += monster.atkR != organ.atkR? 5 : 0;//如果与目标不是同一个攻击属性分5分
            scores[organ] += monster.CanKill(organ) ? 10 : 0;//能击杀单位10分
            scores[organ] -= organ is Monster ? 7 : 0;//如果是monster减7分
            scores[organ] += organ.shd == 0 ? 3 : 0;//没有护盾加3分
            scores[organ] += organ.HpScale <= .5f ? 3 : 0;//低于50%血量加3分
            scores[organ] += organ.HpScale > .5f && organ.HpScale <= .75f ? 1 : 0;//50%-75%血量加1分
            scores[organ] += organ.HasNeighbor(organ.IsEnemy) ? 0 : 2;//身边没有单位
            scores[organ] += organ.HasNeighbor(monster.IsEnemy) ? 3 : 0;//自己阵营的单位在它身边
            if (lowestOffence == null || organ.ATK + organ.POW < lowestOffence.ATK + lowestOffence.POW)
            {
                lowestOffence = organ;
            }

            if (lowestDefence == null || organ.ARM + organ.RES < lowestDefence.ARM + lowestDefence.RES)
            {
                lowestDefence = organ;
            }
        }
        // Applied after the loop, so one organism can get both bonuses, +3 in all.
        scores[lowestOffence] += 1;
        scores[lowestDefence] += 2;

        // Ties keep best, which starts as the first candidate, unless a later entry is strictly
        // higher.
        foreach (var score in scores)
        {
            if(score.Value > scores[best])
            {
                best = score.Key;
            }
        }

        return best;
    }


}

/// <summary>
/// Pairs an organism with a tile.
/// </summary>
public class TargetItem
{
    public Organism target;
    public Item item;

    public TargetItem(Organism target, Item item)
    {
        this.target = target;
        this.item = item;
    }
}

/// <summary>
/// Result of DoAction: path may be null for an attack without moving, and target may be null for a
/// move without attacking.
/// </summary>
public class AIReturn
{
    public IEnumerator<Item> path;
    public Item target;

    public AIReturn(IEnumerator<Item> path)
    {
        this.path = path;
    }

    public AIReturn(Item target)
    {
        this.target = target;
    }

    public AIReturn(IEnumerator<Item> path, Item target)
    {
        this.path = path;
        this.target = target;
    }
}
