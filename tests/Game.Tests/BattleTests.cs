/*
 * Drives checkpoint battles end to end through Play, which opens a battle by checkpoint id,
 * performs UI actions by object path ("click", "drag", "hover", "wait" in seconds) and matches
 * shown text. The tests also read the singleton controllers and the server account state directly.
 * Each test holds its Play in a using block, so Play is disposed even when an assertion throws.
 * FirstBlood and Outcome are shared scripts: the first replays the opening kill up to closing its
 * dialog, and the second fights a checkpoint, applies a blow and reports whether the result screen
 * counts a win.
 */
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
        /// <summary>
        /// Reads the live map cell at x, y, so it only works while a battle scene is loaded; every
        /// board assertion goes through it.
        /// </summary>
        static Item Cell(int x, int y) => MapController.Instance.GetItem(x, y);

        [Fact]
        public void CheckpointMapSetsUpTheGrid()
        {
            using var play = Play.InBattle(1);
            Assert.Equal(1, CombatController.Instance.MapInfo.id);
            // 32 cells is the whole 8 by 4 board that the coordinates here span, x from 0 to 7 and
            // y from 0 to 3.
            Assert.Equal(32, MapController.Instance.GetAllItems().Count);
            Assert.Equal(TerrainAttr.Water, Cell(2, 2).attribute);
            Assert.Equal(TerrainAttr.None, Cell(2, 0).attribute);
            // Before the fight the highlighted cells are exactly the two deploy cells, in this
            // order.
            Assert.Equal(new[] { Cell(0, 1), Cell(0, 2) }, MapController.Instance.ShowItems);
            // Sorting the names makes the check independent of the order in which monsters were
            // spawned.
            Assert.Equal(new[] { "Bandit", "Bandit archer" }, CombatController.Instance.EMonsters.Select(m => m.cname).OrderBy(n => n));
            Assert.Equal(1, ((Monster)Cell(4, 1).Body).id);
            Assert.Equal(1, ((Chartlet)Cell(3, 1).Trigger).buffID);
            Assert.IsType<TreasureBox>(Cell(0, 0).Trigger);
            Assert.IsType<EventPoint>(Cell(1, 0).Trigger);
            var plate = UnityEngine.Object.FindObjectOfType<BackgroundUI>().plateT.GetChild(0) as UnityEngine.RectTransform;
            // 244 by 122 keeps the image's 2:1 ratio, so the plate is sized as one wide piece over
            // both cells.
            Assert.Equal(new UnityEngine.Vector2(244, 122), plate.sizeDelta); // a 320x160 image covers two cells
            Assert.Equal(7, GameManager.Instance.GetPointMusic());
            // The doubled backslash puts a literal backslash and n into the expected text, so
            // newlines are matched in their escaped form.
            play.Shows("Win conditions：</color></size>\\n   Defeat all enemies\\n <size=25><color=#EA2136FF>Loss conditions：</color></size>\\n   Any of your heroes falls");
            play.Shows("start [button]");
        }

        [Fact]
        public void HeroesDeployOnTheDeployCellsAndTheFightStarts()
        {
            using var play = Play.InBattle(1);
            // The first click on the hero card places the knight on the first deploy cell, 0,1.
            play.Do("click OverlayCanvas/PrepareUI/content/PreHero(Clone)");
            Assert.Equal("Knight", ((Hero)Cell(0, 1).Body).cname);
            Assert.Equal(0, (int)play.Server.Accounts["steam:vic"].S["heroes"][0]["status"]); // deployed, not for hire
            // A second click on the same card takes the knight back off, which leaves both the
            // cell and the hero list empty.
            play.Do("click OverlayCanvas/PrepareUI/content/PreHero(Clone)");
            Assert.Null(Cell(0, 1).Body);
            Assert.Empty(CombatController.Instance.Heroes);
            play.StartFight();
            play.Shows("content \"Bandits hold the road. Clear them out!\"");
            // Round 1 and normal mode begin only once the opening story dialog is closed.
            play.Do("click BGCanvas/FightEvent/all/next");
            Assert.Equal(1, CombatController.Instance.Round);
            Assert.Equal(OpMode.Normal, CombatController.Instance.Mode);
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
            // Selecting the knight fills the reachable cells and the edge cells.
            play.Do("click Grid/0,1");
            Assert.Contains(Cell(3, 1), MapController.Instance.MoveItems);
            Assert.DoesNotContain(Cell(2, 2), MapController.Instance.MoveItems); // water: the knight walks on plain only
            // These are the three in-board neighbours of 0,1, listed in this order.
            Assert.Equal(new[] { Cell(0, 0), Cell(1, 1), Cell(0, 2) }, MapController.Instance.EdgeItems);
            // The first click plans a route to 3,1, the second replans to 2,1, and the third
            // extends it to 3,1 through 2,1. The energy check then shows that only the final
            // route's scroll counts.
            play.Do("click Grid/3,1");
            play.Do("click Grid/2,1");
            play.Do("click Grid/3,1");
            Assert.Equal(15, CombatController.Instance.Energy); // the one scroll of the route chosen last, none from those before
            Assert.Equal(new[] { Cell(1, 1), Cell(2, 1), Cell(3, 1) }, MapController.Instance.Route);
            // Each cell on the planned route shows a collage texture.
            Assert.NotNull(Cell(2, 1).collageRI.texture);
            Assert.True(Cell(4, 1).IsAttackable);
            // Clicking an attackable enemy at the end of the planned route moves the knight and
            // then attacks.
            play.Do("click Grid/4,1");
            play.Do("wait 3"); // the attack
            Assert.Same(knight, Cell(3, 1).Body);
            Assert.Equal(0, CollageController.Instance.Count);
            Assert.Single(CombatController.Instance.EMonsters);
            Assert.Null(Cell(4, 1).Body);
            Assert.False(knight.CanAction);
            play.Shows("content \"One bandit down!\"");
            Assert.True(knight.HasBuff<AttackUp>()); // the chartlet where he stopped
            // Stopping on the chartlet gives its buff and removes the trigger from the cell.
            Assert.Null(Cell(3, 1).Trigger);
        }

        // The knight kills the bandit at 4,1 from 3,1.
        static Hero FirstBlood(Play play)
        {
            // Repeats the opening of HeroMovesAlongTheRouteAndAttacks with a single route click
            // before the attack.
            play.StartFight();
            play.Do("click BGCanvas/FightEvent/all/next");
            play.Do("click Grid/0,1");
            play.Do("click Grid/3,1");
            play.Do("click Grid/4,1");
            play.Do("wait 3"); // the attack
            // Closes the "One bandit down!" dialog, so that the next clicks reach the fight panel.
            play.Do("click BGCanvas/FightEvent/all/next");
            return CombatController.Instance.Heroes[0];
        }

        [Fact]
        public void EndingTheTurnLetsTheBanditsActAndStartsRoundTwo()
        {
            using var play = Play.InBattle(1);
            var knight = FirstBlood(play);
            // The end-turn button is lit once the only hero has used his action.
            Assert.True(play.Find("BGCanvas/FightPanel/AllObject/Bottom/Over/light").GetComponent<UnityEngine.UI.Image>().enabled);
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 10"); // the enemy turn
            // After FirstBlood only the archer is left.
            var archer = CombatController.Instance.EMonsters[0];
            Assert.Same(archer, Cell(5, 1).Body); // two steps toward the knight, then a shot from range 2
            Assert.Equal(275, knight.hp); // 30 physical against armour 20
            Assert.Equal(2, CombatController.Instance.Round);
            var banner = UnityEngine.Object.FindObjectOfType<RoundUI>();
            // The round banner shows the sprite at index 2 for round two.
            Assert.Same(banner.roundS[2], banner.units.sprite);
            Assert.True(knight.CanAction);
            Assert.Equal(3, CollageController.Instance.Count);
            // The chartlet's buff, the knight's only one here, has counted down to one turn.
            Assert.Equal(1, knight.Buffs[0].turn);
        }

        [Fact]
        public void TheCollageRowStoresOnePieceOnTheBoard()
        {
            using var play = Play.InBattle(1);
            play.StartFight();
            play.Do("click BGCanvas/FightEvent/all/next");
            var row = CollageController.Instance.collagePanel;
            // Keeps a handle on the first piece so that its parent can be checked after each drag.
            var first = row.GetChild(0).gameObject;
            // Dropping a piece on Discards stores it, and the row falls from 3 to 2.
            play.Do("drag BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/Collages/Collage(Clone) BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/Discards");
            Assert.Equal(2, CollageController.Instance.Count);
            Assert.Equal("Discards", first.transform.parent.name);
            play.Do("drag BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/Collages/Collage(Clone) BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/Discards");
            Assert.Equal(2, CollageController.Instance.Count); // one store slot is locked at the start
            // Selecting the knight blocks dragging pieces back into the row.
            play.Do("click Grid/0,1");
            play.Do("drag BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/Discards/Collage(Clone) BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/Collages");
            Assert.Equal("Discards", first.transform.parent.name); // no dragging while a hero is selected
            // Clicking 7,0 clears the selection, as the next drag back then succeeds.
            play.Do("click Grid/7,0");
            play.Do("drag BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/Discards/Collage(Clone) BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/Collages");
            Assert.Equal(3, CollageController.Instance.Count);
            Assert.Equal(3, CollageController.Instance.lockPanel.childCount); // three of four hero places are empty
            play.Do("drag BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/Collages/Collage(Clone) BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/Discards");
            Assert.True(CollageController.Instance.MoveOutDiscard());
            play.Do("drag BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/Collages/Collage(Clone) BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/Discards");
            // The count was 2 before MoveOutDiscard, and storing one more piece leaves it at 2, so
            // moving out must have put the stored piece back into the row and freed the slot.
            Assert.Equal(2, CollageController.Instance.Count); // the piece moved out freed its store slot
        }

        [Fact]
        public void HoldingTabTintsTheSpecialTerrain()
        {
            using var play = Play.InBattle(1);
            // Pressing Tab for one frame tints grey and blue the special terrain cells checked
            // here.
            UnityEngine.Host.PressKey(UnityEngine.KeyCode.Tab);
            UnityEngine.Host.Frame();
            Assert.Equal(UnityEngine.Color.grey, Cell(4, 3).GetComponent<UnityEngine.UI.Image>().color);
            Assert.Equal(UnityEngine.Color.blue, Cell(7, 3).GetComponent<UnityEngine.UI.Image>().color);
            // On the next frame without a press, the cells return to white.
            UnityEngine.Host.Frame();
            Assert.Equal(UnityEngine.Color.white, Cell(4, 3).GetComponent<UnityEngine.UI.Image>().color);
        }

        [Fact]
        public void WinningShowsTheServersRewardAndLeadsBackToTheVillage()
        {
            // Checkpoint 2 has a gate; the knight reaches it over two turns and escapes.
            using var play = Play.InBattle(2);
            play.StartFight();
            play.Do("click BGCanvas/FightEvent/all/next");
            play.Do("wait 3"); // the round's start
            play.Do("click Grid/0,1");
            play.Do("click Grid/3,1");
            // Clicking 3,1 a second time confirms the planned move.
            play.Do("click Grid/3,1");
            play.Do("wait 3"); // the move
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 10"); // the enemy turn
            // Reselects the knight, who now stands on 3,1.
            play.Do("click Grid/3,1");
            play.Do("click Grid/4,1");
            CombatController.Instance.AddDrop(1, 1); // a bandit beaten on the way
            play.Do("click Grid/4,1"); // the gate: the knight escapes, and no hero is left
            play.Do("wait 10"); // the result
            Assert.True(UnityEngine.Object.FindObjectOfType<ResultUI>().Result.isWin);
            play.Do("click BGCanvas/ResultUI/next");
            play.Shows("common \"150\"");
            play.Shows("AwardBox(Clone) [hover]\n          numT \"1\""); // the box the knight opened on the way
            play.Shows("AwardItem(Clone)"); // the bandit's iron ore
            play.Do("click BGCanvas/ResultUI/resultReward/back");
            // The reward of 150 added to the 1000 gold the account starts with (unchanged after
            // the lost battle below) gives 1150.
            play.Shows("gold \"1150\"");
            var state = play.Server.Accounts["steam:vic"].S;
            // The won checkpoint is added to the account's cleared list.
            Assert.Contains(2, state["checkpoints"].ToObject<int[]>());
            Assert.Equal(2, (int)state["info"]["normalBox"]);
            Assert.Equal(3, state["items"].Where(i => (int)i["itemId"] == 3002).Sum(i => (int)i["num"]));
        }

        [Fact]
        public void BeatingABossClosesTheBossForTheDay()
        {
            using var play = Play.InBattle(3);
            play.StartFight();
            play.Do("click BGCanvas/FightPanel/bossGuide/close");
            // A blow of 100000 in the third damage component kills the boss outright, which ends
            // the battle without any further clicks.
            CombatController.Instance.Heroes[0].Attack(CombatController.Instance.boss, new Damage(0, 0, 100000));
            play.Do("wait 1");
            play.Do("click BGCanvas/ResultUI/next");
            play.Shows("common \"300\"");
            // bossDay is the date at UTC+8 in yyyy-MM-dd form, the same form that MapTests writes.
            Assert.Equal(System.DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd"), (string)play.Server.Accounts["steam:vic"].S["bossDay"]);
        }

        [Fact]
        public void LosingByTheRoundLimitLeadsBackWithoutReward()
        {
            using var play = Play.InBattle(2);
            play.StartFight();
            play.Do("click BGCanvas/FightEvent/all/next");
            play.Do("wait 3"); // the round's start
            // Two end turns on checkpoint 2 run past its round limit, so the battle is lost.
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 10"); // the result
            Assert.False(UnityEngine.Object.FindObjectOfType<ResultUI>().Result.isWin);
            play.Do("click BGCanvas/ResultUI/next");
            // Gold stays at 1000, so a loss adds no reward.
            play.Shows("gold \"1000\"");
        }

        [Fact]
        public void AnEventPointPlaysItsStoryThenAppliesItsResult()
        {
            using var play = Play.InBattle(1);
            play.StartFight();
            play.Do("click BGCanvas/FightEvent/all/next");
            var knight = CombatController.Instance.Heroes[0];
            knight.Blink(Cell(1, 0), false); // a forced move triggers the cell
            play.Do("wait 1");
            play.Shows("content \"A spring: the heroes feel refreshed.\"");
            // The buff is applied only after the story dialog is closed, not when the cell is
            // entered.
            Assert.False(knight.HasBuff<Recovery>());
            play.Do("click BGCanvas/FightEvent/all/next");
            Assert.True(knight.HasBuff<Recovery>());
            play.Hides("A spring");
        }

        [Fact]
        public void EveryBuffOfTheTableTakesHoldStacksAndExpires()
        {
            using var play = Play.InBattle(1);
            play.StartFight();
            play.Do("click BGCanvas/FightEvent/all/next");
            var knight = CombatController.Instance.Heroes[0];
            var archer = (Monster)Cell(7, 1).Body;
            // Huge hp keeps damaging buffs from killing either unit while the whole table is
            // applied.
            archer.hp = archer.maxHp = knight.hp = knight.maxHp = 100000;
            // Walks the buff ids from 1 upward until GetBuff returns null, checking that each one
            // is created as its scriptName class.
            for (int id = 1; GameManager.Instance.GetBuff(id) != null; id++)
            {
                var buff = GameManager.Instance.GetBuff(id);
                var unit = buff.type == 2 && buff.scriptName != "Immortal" ? (Organism)knight : archer; // Immortal kills when it ends
                unit.AddBuff(id);
                Assert.Contains(unit.Buffs, b => b.id == id && b.GetType().Name == buff.scriptName);
            }
            // Two end turns per unit clear every buff, so no buff in the table outlasts two turns.
            archer.EndTurn();
            archer.EndTurn();
            knight.EndTurn();
            knight.EndTurn();
            Assert.Empty(archer.Buffs);
            Assert.Empty(knight.Buffs);
            knight.AddBuff<Poison>();
            knight.AddBuff<Poison>();
            Assert.Equal(2, knight.Buffs[0].layer);
            int hp = knight.hp;
            knight.EndTurn();
            // Each of the 2 layers takes 10% of 100000 max hp, which is 10000 per layer and 20000
            // in all.
            Assert.Equal(hp - 20000, knight.hp); // 10% of max hp a layer, as chaos damage
        }

        [Fact]
        public void DamageMeetsArmourResistanceShieldAndCrits()
        {
            using var play = Play.InBattle(1);
            play.StartFight();
            play.Do("click BGCanvas/FightEvent/all/next");
            var knight = CombatController.Instance.Heroes[0]; // armour 20, resistance 10, shield up to 50
            // 120 physical less armour 20 is 100, and 110 magic less resistance 10 is 100, so 200
            // of the 300 hp is lost.
            knight.Damaged(new Damage(120, 110));
            Assert.Equal(300 - 200, knight.hp);
            knight.AddSHD(50);
            // The shield absorbs the raw 60 first, which leaves 10 that the armour of 20 cancels.
            // Both assertions hold only in that order, since armour first would leave 10 shield.
            knight.Damaged(new Damage(60));
            Assert.Equal(100, knight.hp);
            Assert.Equal(0, knight.shd);
            var bandit = (Monster)Cell(4, 1).Body;
            bandit.hp = bandit.maxHp = 1000;
            knight.Attack(bandit, knight.NormalDamage); // 60 attack + half of 10 magic power
            Assert.Equal(1000 - 65, bandit.hp);
            bandit.AddBuff<Sleep>();
            knight.Attack(bandit, knight.NormalDamage);
            // 65 times 1.5 is 97.5, and the hit lands as 97.
            Assert.Equal(1000 - 65 - 97, bandit.hp); // a sleeper takes a critical hit (x1.5)
            bandit.hp = 20;
            bandit.maxShd = 100;
            bandit.AddSHD(100);
            // A shield of 100 covers the bandit's 20 hp, so the normal hit cannot kill.
            Assert.False(knight.CanKill(bandit)); // the shield takes the whole blow
            knight.Attack(bandit, new Damage(0, 0, 2000));
            Assert.Null(Cell(4, 1).Body);
            Assert.DoesNotContain(bandit, CombatController.Instance.EMonsters);
        }

        // A unit sharing 30% of each blow with each of four neighbours keeps none of it, and is not healed.
        [Fact]
        public void SharedDamageLeavesTheVictimNothingButNeverHeals()
        {
            using var play = Play.InBattle(58); // the menagerie: beasts packed from 3,5 on
            play.StartFight();
            var knight = CombatController.Instance.Heroes[0];
            var beast = (Monster)Cell(5, 3).Body;
            // The neighbours each take 30% of every blow aimed at this beast.
            beast.shareDamage = 0.3f;
            beast.hp = 30;
            // Four neighbours at 30% of 40 take 48 in all, more than the 40 dealt. The victim
            // keeps nothing and the 8 extra is not turned into healing, so hp stays at 30.
            knight.Attack(beast, new Damage(0, 0, 40) { position = beast.Position });
            Assert.Equal(30, beast.hp);
        }

        // Fights the checkpoint with the knight, deals the blow and closes the story dialogs: the outcome.
        static bool Outcome(int checkpoint, System.Action<Hero> blow)
        {
            using var play = Play.InBattle(checkpoint);
            play.StartFight();
            var knight = CombatController.Instance.Heroes[0];
            // The first pass closes any story dialogs, deals the blow and waits. The second pass
            // closes the dialogs the blow raised, such as kill messages, and waits for the result
            // screen.
            for (int i = 0; i < 2; i++)
            {
                while (play.Find("BGCanvas/FightEvent/all").activeSelf) play.Do("click BGCanvas/FightEvent/all/next");
                if (i == 0)
                    blow(knight);
                play.Do("wait 1");
            }
            return UnityEngine.Object.FindObjectOfType<ResultUI>().Result.isWin;
        }

        [Fact]
        public void WinAndLossFollowTheMapsConditions()
        {
            // Kills every enemy, which meets checkpoint 1's condition of defeating all enemies.
            Assert.True(Outcome(1, knight => CombatController.Instance.Enemies.ForEach(e => knight.Attack(e, new Damage(0, 0, 1000))))); // all killed
            Assert.True(Outcome(3, knight => knight.Attack(CombatController.Instance.boss, new Damage(0, 0, 1000)))); // the boss killed
            Assert.False(Outcome(1, knight => knight.Damaged(new Damage(0, 0, 1000)))); // a hero lost
        }

        [Fact]
        public void RetreatAsksAndLeavesForTheVillage()
        {
            using var play = Play.InBattle(1);
            // Leaving asks for confirmation first, and only the confirm button loads the village
            // hall.
            play.Do("click BGCanvas/FightPanel/back");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<HallUI>());
        }
    }
}
