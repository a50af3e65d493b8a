using System.Linq;
using Combat;
using TerrainAttr = MapEditor.TerrainAttr;
using Xunit;

namespace Game.Tests
{
    // Issue 7: a checkpoint battle from deployment to the result, each job run through the host against the server
    // stand-in (checkpoint 1 is the road: heroes deploy at 0,1 and 0,2, bandits stand at 4,1 and 7,1).
    public class BattleTests
    {
        static Item Cell(int x, int y) => MapController.Instance.GetItem(x, y);

        [Fact]
        public void CheckpointMapSetsUpTheGrid()
        {
            using var play = Play.InBattle(1);
            Assert.Equal(1, CombatController.Instance.MapInfo.id);
            Assert.Equal(32, MapController.Instance.GetAllItems().Count);
            Assert.Equal(TerrainAttr.Water, Cell(2, 2).attribute);
            Assert.Equal(TerrainAttr.None, Cell(2, 0).attribute);
            Assert.Equal(new[] { Cell(0, 1), Cell(0, 2) }, MapController.Instance.ShowItems);
            Assert.Equal(new[] { "Bandit", "Bandit archer" }, CombatController.Instance.EMonsters.Select(m => m.cname).OrderBy(n => n));
            Assert.Equal(1, ((Monster)Cell(4, 1).Body).id);
            Assert.Equal(1, ((Chartlet)Cell(4, 2).Trigger).buffID);
            Assert.IsType<TreasureBox>(Cell(5, 0).Trigger);
            Assert.IsType<EventPoint>(Cell(6, 1).Trigger);
            play.Shows("Win conditions：</color></size>\\n   Defeat all enemies");
            play.Shows("start [button]");
        }

        [Fact]
        public void HeroesDeployOnTheDeployCellsAndTheFightStarts()
        {
            using var play = Play.InBattle(1);
            play.Do("click OverlayCanvas/PrepareUI/content/PreHero(Clone)");
            Assert.Equal("Knight", ((Hero)Cell(0, 1).Body).cname);
            play.Do("click OverlayCanvas/PrepareUI/content/PreHero(Clone)");
            Assert.Null(Cell(0, 1).Body);
            Assert.Empty(CombatController.Instance.Heroes);
            play.StartFight();
            play.Shows("content \"Bandits hold the road. Clear them out!\"");
            play.Do("click BGCanvas/FightEvent/all/next");
            Assert.Equal(1, CombatController.Instance.Round);
            Assert.Equal(OpMode.Absorb, CombatController.Instance.Mode);
            Assert.Empty(MapController.Instance.ShowItems);
            Assert.Equal(3, CollageController.Instance.Count); // two dealt and the knight's
        }

        [Fact]
        public void HeroMovesAlongTheRouteAndAttacks()
        {
            using var play = Play.InBattle(1);
            play.StartFight();
            play.Do("click BGCanvas/FightEvent/all/next");
            var knight = CombatController.Instance.Heroes[0];
            play.Do("click Grid/0,1");
            Assert.Contains(Cell(3, 1), MapController.Instance.MoveItems);
            Assert.DoesNotContain(Cell(2, 2), MapController.Instance.MoveItems); // water: the knight walks on plain only
            Assert.Equal(new[] { Cell(0, 0), Cell(1, 1), Cell(0, 2) }, MapController.Instance.EdgeItems);
            play.Do("click Grid/3,1");
            Assert.Equal(new[] { Cell(1, 1), Cell(2, 1), Cell(3, 1) }, MapController.Instance.Route);
            Assert.NotNull(Cell(2, 1).collageRI.texture);
            Assert.True(Cell(4, 1).IsAttackable);
            play.Do("click Grid/4,1");
            Assert.Same(knight, Cell(3, 1).Body);
            Assert.Equal(0, CollageController.Instance.Count);
            Assert.Single(CombatController.Instance.EMonsters);
            Assert.Null(Cell(4, 1).Body);
            Assert.False(knight.CanAction);
            play.Shows("content \"One bandit down!\"");
        }
    }
}
