using System.Linq;
using Combat;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    // Issue 14: hero, monster and boss skills and summons, each job run through the host against the server stand-in
    // (checkpoint 57 is the yard: heroes deploy at 0,1 and 0,2, a training dummy of 400 health stands at 4,1).
    public class SkillTests
    {
        static Item Cell(int x, int y) => MapController.Instance.GetItem(x, y);

        // Merges the fields into the row of that id of a server table (before the game loads it).
        static void Set(Play play, string table, int id, string fields) => ((JObject)play.Server.Table(table).First(r => (int)r["id"] == id)).Merge(JObject.Parse(fields));

        // Deploys the first hero of the roster at 0,1 and starts the fight.
        static Hero Start(Play play)
        {
            play.StartFight();
            play.Do("click BGCanvas/FightEvent/all/next");
            play.Do("wait 3"); // the round's start
            return CombatController.Instance.Heroes[0];
        }

        [Fact]
        public void ARouteOverTheSkillsCollagesArmsItAndTheTargetTakesTheSkill()
        {
            using var play = Play.InBattle(57, "vic", 3); // the rogue: Ambush needs a sword, his own piece is one
            var rogue = Start(play);
            var dummy = Cell(4, 1).Body;
            play.Do("click Grid/0,1");
            play.Do("click Grid/1,1");
            Assert.NotEqual(Collage.Sword, CollageController.Instance.GetCollages(1)[0]);
            Assert.False(rogue.skill.isActive);
            play.Do("click Grid/3,1"); // three pieces, the sword among them
            Assert.True(rogue.skill.isActive);
            Assert.Contains(Cell(4, 1), MapController.Instance.EdgeItems);
            play.Do("click Grid/1,1");
            Assert.False(rogue.skill.isActive); // a route without the sword disarms it again
            play.Do("click Grid/3,1");
            play.Do("click Grid/4,1");
            Assert.Equal(285, dummy.hp); // 2 x 50 attack and the sword's 15%, where a plain attack takes 50 + 50 / 2
            Assert.True(dummy.HasBuff<AssassinMark>());
            Assert.False(rogue.skill.isActive);
        }

        [Fact]
        public void TheEnergyButtonArmsTheSkillOnItsTargetsAndThePassiveActsEachTurn()
        {
            using var play = Play.InBattle(57, "vic", 21); // the alchemist: a scroll piece pays for Alchemy
            var alchemist = Start(play);
            play.Do("click Grid/0,1");
            play.Do("click Grid/3,1");
            play.Do("click BGCanvas/FightPanel/AllObject/Energy");
            Assert.Equal(new[] { Cell(3, 1) }, MapController.Instance.ShowItems); // no ally in reach: only herself
            play.Do("click Grid/3,1");
            play.Do("wait 5");
            Assert.Same(alchemist, Cell(3, 1).Body);
            Assert.True(alchemist.HasBuff<AttackUp>() && alchemist.HasBuff<MagicPowerUp>() && alchemist.HasBuff<ArmorUp>() && alchemist.HasBuff<ResistanceUp>());
            Assert.Equal(2, alchemist.Buffs.OfType<Prevent>().Single().turn); // her passive at the turn's start
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 5");
            Assert.Equal(2, CombatController.Instance.Round);
            Assert.Equal(2, alchemist.Buffs.OfType<Prevent>().Single().turn); // renewed
        }

        [Fact]
        public void TheChampionAloneHealsAtEachTurnsStartAndCountsHisHealing()
        {
            using var play = Play.InBattle(57, "vic", 27); // Duel's passive: 40% of his 250 health a turn while alone
            var champion = Start(play);
            Assert.True(champion.HasBuff<AttackUp>());
            Assert.Equal(100, champion.ValidTreat);
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 5");
            Assert.Equal(200, champion.ValidTreat);
        }

        [Fact]
        public void DragonRestTakesTheBurnsOfTheBossAndOfItsOrgans()
        {
            using var play = Play.InBattle(52, "vic", 5); // the drake; the sand golem and its fist at 3,1
            var drake = Start(play);
            var golem = CombatController.Instance.boss;
            golem.AddBuff<Burn>();
            golem.Organs[0].AddBuff<Burn>();
            play.Do("click Grid/0,1");
            play.Do("click Grid/2,2");
            Assert.True(drake.skill.isActive);
            play.Do("click Grid/4,2");
            play.Do("wait 5");
            Assert.False(golem.Organs[0].HasBuff<Burn>());
            Assert.Equal(2, drake.Buffs.OfType<Burn>().Single().layer);
        }

        [Fact]
        public void TheTinkersBatteryStandsOnHisSideAndShootsAfterHisTurn()
        {
            using var play = Play.InBattle(57, "vic", 23);
            var tinker = Start(play);
            play.Do("click Grid/0,1");
            play.Do("click Grid/3,1");
            play.Do("wait 5");
            play.Do("click BGCanvas/FightPanel/AllObject/Energy");
            Assert.Equal(new[] { Cell(3, 0), Cell(2, 1), Cell(3, 2) }, MapController.Instance.ShowItems); // the free cells beside 3,1
            play.Do("click Grid/3,2");
            play.Do("wait 5");
            var battery = (Monster)Cell(3, 2).Body;
            Assert.Equal(135, battery.id);
            Assert.Same(battery, CombatController.Instance.Armies.Single(a => a is Monster));
            Assert.Equal(25, battery.hp); // half the tinker's shield
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 5");
            Assert.Equal(275, Cell(4, 1).Body.hp); // 1.1 x 50 power + 0.2 x 50 attack + 60, magic
            Assert.Equal(15, battery.hp); // 40% of its health spent
        }

        [Fact]
        public void AMonstersPassivesFromItsDataActWhenItIsHitAndWhenItDies()
        {
            using var play = Play.InBattle(58); // the menagerie: the Hang beast stands at 3,5
            var knight = Start(play);
            var beast = (Monster)Cell(3, 5).Body;
            Assert.Equal(new[] { "Hang", "Death chaos" }, beast.GetSkillDatas().Select(d => d.name));
            play.Do("click Grid/0,4");
            play.Do("click Grid/2,5");
            play.Do("click Grid/3,5");
            Assert.True(beast.isDestroyed);
            Assert.True(knight.HasBuff<Imprison>()); // hung on the beast
            Assert.Equal(270, knight.hp); // its 30 attack as chaos when it died beside him
        }

        [Fact]
        public void AMonstersTurnEndPassivesRaiseItsAttackAndHurtItsNeighboursWithMagic()
        {
            using var play = Play.InBattle(57, p => Set(p, "monsters", 199, "{magicPower:20,firstPassiveId:60,secondPassiveId:45}")); // the dummy with Overflow and Mars
            var knight = Start(play);
            var dummy = Cell(4, 1).Body;
            play.Do("click Grid/0,1");
            play.Do("click Grid/3,1");
            play.Do("click Grid/3,1"); // beside it, no attack
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 5");
            Assert.Equal(282, knight.hp); // its 20 power as magic, against 10 resistance
            Assert.True(dummy.HasBuff<AttackUp>() && dummy.HasBuff<MagicPowerUp>());
        }

        [Fact]
        public void AnElectricShockAddsItsValueOnTheUnshieldedAndTheShieldComesAtTheTurnEnd()
        {
            using var play = Play.InBattle(57, p =>
            {
                Set(p, "monsters", 199, "{shield:100,attack:30,attackRange:1,firstPassiveId:21,secondPassiveId:34}"); // the dummy with Electric shock and Shield up
                Set(p, "monsterPassiveSkills", 21, "{val:100}");
            });
            var knight = Start(play);
            var dummy = Cell(4, 1).Body;
            play.Do("click Grid/0,1");
            play.Do("click Grid/3,1");
            play.Do("click Grid/4,1");
            play.Do("wait 5");
            Assert.Equal(270, knight.hp); // its counter: 2 x 30 attack, 60% of it against 20 armour
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 5");
            Assert.Equal(287, dummy.hp); // no shield yet when the knight struck back (39) in its turn
            Assert.Equal(100, dummy.shd);
        }

        [Fact]
        public void ADevourerHealsOnlyFromItsOwnKills()
        {
            using var play = Play.InBattle(57, p => Set(p, "monsters", 199, "{firstPassiveId:73,secondPassiveId:70}")); // the dummy calls a bandit on odd rounds and devours
            Start(play);
            var dummy = Cell(4, 1).Body;
            play.Do("click Grid/0,1");
            play.Do("click Grid/3,1");
            play.Do("click Grid/4,1");
            play.Do("wait 5");
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 5");
            var bandit = Cell(4, 0).Body; // called at its turn end
            play.Do("click Grid/3,1");
            play.Do("click Grid/3,0");
            play.Do("click Grid/4,0");
            Assert.True(bandit.isDestroyed);
            Assert.Equal(326, dummy.hp); // its ally fell beside it, to the knight: still what his first hit left
        }

        [Fact]
        public void TheBossLosesItsOrganAndChannelsItsStormWhichAKnockbackBreaksOnceAndTheCountdownResolves()
        {
            using var play = Play.InBattle(52, "vic", 11); // the sand golem (4,1 to 5,2), its fist at 3,1; the charger
            var charger = Start(play);
            var panel = UnityEngine.Object.FindObjectOfType<FightUI>().bossSkillInfo;
            play.Do("click Grid/0,1");
            play.Do("click Grid/2,1");
            play.Do("click Grid/3,1");
            play.Do("wait 5");
            var golem = CombatController.Instance.boss;
            Assert.Empty(golem.Organs); // the fist fell, its cell is the golem's, and its thorns are gone
            Assert.Same(golem, Cell(3, 1).Body);
            Assert.Equal(0, golem.reflectPhysic);
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 5");
            play.Shows("skillNameT \"Sand storm\"");
            play.Shows("turnT \"2\"");
            play.Do("click Grid/2,1");
            play.Do("click Grid/4,0");
            Assert.True(charger.skill.isActive);
            play.Do("click Grid/4,1"); // Rush: the golem can't be pushed, a control on its channel
            play.Do("wait 5");
            Assert.True(panel.up1.gameObject.activeSelf);
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 5");
            play.Shows("turnT \"1\"");
            int hp = charger.hp;
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 5");
            Assert.True(charger.hp < hp);
            play.Shows("turnT \"2\""); // the storm broke, and the golem channels the next one
            Assert.False(panel.up1.gameObject.activeSelf);
        }

        [Fact]
        public void AnOrganFallingAtTheBosssTurnEndLeavesTheNextOrgansTurnEnd()
        {
            using var play = Play.InBattle(50); // the construct eagle with its eagle and beak
            Start(play);
            var organs = CombatController.Instance.boss.Organs.ToArray();
            organs[0].hp = 1;
            organs[0].AddBuff<Poison>();
            organs[1].AddBuff<AttackUp>();
            int turn = organs[1].Buffs[0].turn;
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 5");
            Assert.True(organs[0].isDestroyed); // the poison at its turn's end
            Assert.Equal(turn - 1, organs[1].Buffs[0].turn);
        }

        [Fact]
        public void TheColdHuntWithNoFreeCellBesideTheBossLeavesTheHeroWhereHeIsAndTheTurnGoesOn()
        {
            using var play = Play.InBattle(53); // the kraken, whose first skill pulls the farthest hero beside it
            var knight = Start(play);
            foreach (var cell in MapController.Instance.GetAllItems().Where(c => CombatController.Instance.boss.Distance(c.position) == 1))
                cell.attribute = MapEditor.TerrainAttr.Water; // the knight walks on plain only
            play.Do("click BGCanvas/FightPanel/AllObject/Bottom/Over");
            play.Do("wait 10"); // the enemy turn
            Assert.Same(knight, Cell(0, 1).Body);
            Assert.Equal(2, CombatController.Instance.Round);
        }
    }
}
