using Combat;
using Xunit;

namespace Game.Tests
{
    // Issue 13: the battle's panels, each job run through the host against the server stand-in (checkpoint 1: the
    // road with two bandits; 2: the gate with a guard that has a passive skill).
    public class BattlePanelsTests
    {
        const string Prepare = "OverlayCanvas/PrepareUI/";

        [Fact]
        public void PrepareScreenSwitchesAndEditsTheLoadoutAndStakesAChest()
        {
            using var play = Play.InBattle(1);
            play.Shows("box [toggle on]\n        num \"2/1\"");
            play.Shows("highBox [toggle off disabled]\n        num \"2/3\""); // bread for one chest, not the high one
            play.Do("click " + Prepare + "openPage");
            play.Do("click " + Prepare + "equipPage/EquipPageItem(Clone)#1");
            play.Shows("equipName \"Page 2\"");
            play.Do("click " + Prepare + "edit");
            play.Do("click " + Prepare + "equipTr/views[0]/contents[0]/PreEquip(Clone)"); // the wooden sword off
            play.Do("click " + Prepare + "equipTr/views[0]/contents[0]/PreEquip(Clone)#1"); // the iron sword on
            play.Do("click " + Prepare + "equipTr/save");
            play.Do("click " + Prepare + "equipTr/back");
            var player = play.Server.Accounts["steam:vic"].S;
            Assert.Equal(2101, (int)player["equipPages"][1]["weaponId"]);
            play.StartFight();
            Assert.Equal(60 + 8, CombatController.Instance.Heroes[0].atk);
            Assert.Equal(1, (int)player["items"][0]["num"]); // the normal chest took one bread
        }

        [Fact]
        public void EnemyPreviewShowsTheHoveredEnemyAndItsPassiveSkill()
        {
            using var play = Play.InBattle(2);
            play.Do("click " + Prepare + "openEnemy");
            play.Do("hover " + Prepare + "enemyInfo/content/EnemyLookIcon(Clone)");
            play.Shows("Name \"Gate guard\"");
            play.Do("hover " + Prepare + "enemyInfo/firstSkill");
            play.Shows("Hardened</color></size>\\nEach hit it takes raises its resistance by 15%.");
            play.Do("click " + Prepare + "enemyInfo/close");
            play.Hides("Gate guard");
        }

        [Fact]
        public void HeroesShowTheirAttributesOnHoverAndTheirDetailsOnRightClick()
        {
            using var play = Play.InBattle(1);
            play.Do("hover " + Prepare + "content/PreHero(Clone)");
            play.Shows("info \"Knight\\nHP 300\\nShield 50");
            play.Do("rclick " + Prepare + "content/PreHero(Clone)");
            play.Hides("info \"Knight");
            play.Shows("heroName \"Knight\"");
            Assert.False(play.Find(Prepare + "mainTr").activeSelf);
            play.Do("click " + Prepare + "heroDetails/next");
            play.Shows("heroName \"Archer\"");
            play.Do("click " + Prepare + "heroDetails/close");
            Assert.True(play.Find(Prepare + "mainTr").activeSelf);
        }
    }
}
