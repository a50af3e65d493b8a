/*
 * Drives the battle's prepare screen, HUD panels, skill cut-in and menu through Play. Tests start
 * either at a checkpoint's prepare screen or, through Fighting, in a started fight. They mix text
 * commands with direct reads of CombatController, MapController, GameManager and the stored
 * account. This lets them confirm both what is shown and what changed. Grid cells are addressed as
 * Grid/x,y: the knight stands at 0,1 and a bandit archer at 7,1.
 */
using System.Linq;
using Combat;
using Xunit;

namespace Game.Tests
{
    // Issue 13: the battle's panels, each job run through the host against the server stand-in (checkpoint 1: the
    // road with two bandits; 2: the gate with a guard that has a passive skill).
    public class BattlePanelsTests
    {
        /// <summary>
        /// Path prefixes of the prepare overlay and of the fight HUD.
        /// </summary>
        const string Prepare = "OverlayCanvas/PrepareUI/";
        const string Hud = "BGCanvas/FightPanel/AllObject/";

        // The knight deployed at 0,1 and the fight started (checkpoint 1).
        static Play Fighting()
        {
            var play = Play.InBattle(1);
            play.StartFight();
            // Dismisses the fight's opening event with its next button before the test acts.
            play.Do("click BGCanvas/FightEvent/all/next");
            return play;
        }

        [Fact]
        public void PrepareScreenSwitchesAndEditsTheLoadoutAndStakesAChest()
        {
            using var play = Play.InBattle(1);
            play.Shows("box [toggle on]\n        num \"2/1\"");
            play.Shows("highBox [toggle off disabled]\n        num \"2/3\""); // bread for one chest, not the high one
            play.Do("click " + Prepare + "openPage");
            // EquipPageItem(Clone)#1 is the second loadout page, which is named Page 2.
            play.Do("click " + Prepare + "equipPage/EquipPageItem(Clone)#1");
            play.Shows("equipName \"Page 2\"");
            play.Do("click " + Prepare + "edit");
            play.Do("click " + Prepare + "equipTr/views[0]/contents[0]/PreEquip(Clone)"); // the wooden sword off
            play.Do("click " + Prepare + "equipTr/views[0]/contents[0]/PreEquip(Clone)#1"); // the iron sword on
            play.Do("click " + Prepare + "equipTr/save");
            play.Do("click " + Prepare + "equipTr/back");
            var player = play.Server.Accounts["steam:vic"].S;
            // Saving writes the iron sword, weapon 2101, into page 2 of the stored account.
            Assert.Equal(2101, (int)player["equipPages"][1]["weaponId"]);
            play.StartFight();
            // The started fight uses the edited page: the knight's attack of 60 plus the iron
            // sword's 8.
            Assert.Equal(60 + 8, CombatController.Instance.Heroes[0].atk);
            Assert.Equal(1, (int)player["items"].Single(i => (int)i["itemId"] == 301)["num"]); // the normal chest took one bread
        }

        // A second copper ring crafted: page 1 wears the two, one in each decoration slot.
        [Fact]
        public void TwoCopiesOfARingTakeOneSlotEach()
        {
            using var play = Play.InBattle(1);
            var player = play.Server.Accounts["steam:vic"].S;
            ((Newtonsoft.Json.Linq.JArray)player["equips"]).Add(Newtonsoft.Json.Linq.JObject.Parse("{ id: 7, equipId: 5119 }"));
            // Both decoration slots of page 1 now hold 5119. InitEquip then rebuilds the prepare
            // screen's lists from this edited account before the clicks.
            player["equipPages"][0]["decorationId1"] = 5119;
            player["equipPages"][0]["decorationId2"] = 5119;
            UnityEngine.Object.FindObjectOfType<Combat.Normal.PrepareUI>().InitEquip();
            play.Do("wait 1");
            play.Do("click " + Prepare + "edit");
            // types[3] is the decoration tab. Taking the first copy off clears only decorationId1
            // and leaves the other copy in decorationId2.
            play.Do("click " + Prepare + "equipTr/types[3]");
            play.Do("click " + Prepare + "equipTr/views[3]/contents[3]/PreEquip(Clone)"); // the first ring off
            play.Do("click " + Prepare + "equipTr/save");
            Assert.Equal(0, (int)player["equipPages"][0]["decorationId1"]);
            Assert.Equal(5119, (int)player["equipPages"][0]["decorationId2"]);
        }

        [Fact]
        public void EnemyPreviewShowsTheHoveredEnemyAndItsPassiveSkill()
        {
            using var play = Play.InBattle(2);
            play.Do("click " + Prepare + "openEnemy");
            play.Do("hover " + Prepare + "enemyInfo/content/EnemyLookIcon(Clone)");
            play.Shows("Name \"Gate guard\"");
            play.Do("hover " + Prepare + "enemyInfo/firstSkill");
            play.Shows("Reborn</color></size>\\nHeals 10% at turn start.");
            play.Do("click " + Prepare + "enemyInfo/close");
            play.Hides("Gate guard");
        }

        [Fact]
        public void HeroesShowTheirAttributesOnHoverAndTheirDetailsOnRightClick()
        {
            using var play = Play.InBattle(1);
            play.Do("hover " + Prepare + "content/PreHero(Clone)");
            play.Shows("info \"Knight\\nHP 300\\nShield 50");
            // Hovering showed the attribute info. A right click hides it and opens heroDetails
            // with mainTr hidden, and close later shows mainTr again.
            play.Do("rclick " + Prepare + "content/PreHero(Clone)");
            play.Hides("info \"Knight");
            play.Shows("heroName \"Knight\"");
            play.Shows("skill \"Charge\\nStrikes for <color=#EB3629FF>120</color> damage.\""); // ATK*2 with attack 60
            Assert.False(play.Find(Prepare + "mainTr").activeSelf);
            play.Do("click " + Prepare + "heroDetails/next");
            play.Shows("heroName \"Archer\"");
            play.Do("click " + Prepare + "heroDetails/close");
            Assert.True(play.Find(Prepare + "mainTr").activeSelf);
        }

        [Fact]
        public void EnergyAndTechButtonsSayWhatIsMissingAndFullTechReformsAChartlet()
        {
            using var play = Fighting();
            play.Do("click Grid/0,1");
            play.Do("click " + Hud + "Energy");
            play.Shows("energyError \"能量不足！\""); // the knight's charge needs 30
            play.Do("click Grid/0,1");
            play.Do("click " + Hud + "Tech");
            play.Shows("techError \"科技值不足！\"");
            play.Do("click " + Hud + "Bottom/Over"); // 25 tech for each of the three pieces left
            play.Do("wait 10");
            // 75/100 is three pieces at 25 each; wait 10 runs time before the read.
            Assert.Equal("75/100", play.Find(Hud + "Tech/num").GetComponent<UnityEngine.UI.Text>().text);
            play.Do("click " + Hud + "Bottom/Over");
            play.Do("wait 10");
            // After the second Over, Tech no longer reports a shortfall and switches the
            // controller to Reform mode.
            play.Do("click " + Hud + "Tech");
            Assert.Equal(OpMode.Reform, CombatController.Instance.Mode);
            // Two clicks on 3,1 reform the chartlet there: its Trigger becomes null and tech drops
            // from full to 0/100.
            play.Do("click Grid/3,1");
            play.Do("click Grid/3,1");
            Assert.Null(MapController.Instance.GetItem(3, 1).Trigger);
            Assert.Equal("0/100", play.Find(Hud + "Tech/num").GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void ClickingAUnitOpensTheAllyOrTheEnemyPanel()
        {
            using var play = Fighting();
            play.Do("click Grid/0,1");
            // Clicking the knight opens MyInfo with his two skills and full 300 HP, while
            // EnemyInfo stays hidden.
            play.Shows("MyInfo\n        Skills\n          0 [hover]\n          1 [hover]\n        Name \"Knight\"\n        hp \"300/300\"");
            play.Hides("EnemyInfo");
            // Clicking an enemy's cell shows that enemy's name and HP instead.
            play.Do("click Grid/7,1");
            play.Shows("Name \"Bandit archer\"\n        hp \"80/80\"");
        }

        [Fact]
        public void SkillAndBuffTooltipsShowTheirTexts()
        {
            using var play = Fighting();
            play.Do("click Grid/0,1");
            play.Do("hover " + Hud + "MyInfo/Skills/0");
            play.Shows("Charge</color></size>\\nStrikes for <color=#EB3629FF>120</color> damage.\"\n      Energy\n        Text \"30\"");
            play.Do("hover " + Hud + "MyInfo/Skills/1");
            play.Shows("Rally</color></size>\\nHeals the allies beside him.");
            play.Do("click Grid/3,1");
            play.Do("click Grid/4,1"); // the chartlet where he stops gives him AttackUp
            // wait 3 gives the move time to end before the buff icon is hovered.
            play.Do("wait 3");
            play.Do("hover " + Hud + "MyInfo/Buffs/BuffInfo(Clone)");
            play.Shows("Attack Up</color>:</size>\\nAttack +15% for each layer.");
        }

        [Fact]
        public void TheChargeCritsInTheCutInWithItsDamageNumberAndAShake()
        {
            using var play = Fighting();
            CombatController.Instance.AddEnergy(30); // the charge's cost, as scrolls on routes give it
            play.Do("click Grid/0,1");
            play.Do("click Grid/3,1");
            play.Do("click " + Hud + "Energy");
            var cutIn = UnityEngine.Object.FindObjectOfType<AnimationScript>();
            // The target cell is clicked through Pointer directly. RunUntil then runs the host,
            // with a limit of 5, until a DamagePanel is a child of the cut-in.
            UnityEngine.UI.Pointer.Click(play.Find("Grid/4,1"));
            DamagePanel damage = null;
            UnityEngine.Host.RunUntil(() => (damage = UnityEngine.Object.FindObjectsOfType<DamagePanel>().FirstOrDefault(d => d.transform.parent == cutIn.transform)) != null, 5);
            // The cut-in plays the attacking knight's own skeleton data.
            Assert.Same(CombatController.Instance.Heroes[0].skeletonAnimation.SkeletonDataAsset, cutIn.attackerAnimation.skeletonDataAsset);
            Assert.Matches("^-[0-9]+$", damage.damageT[0].text); // physical only
            Assert.False(damage.damageT[1].gameObject.activeSelf);
            // A scale of 1.8, checked to three decimal places, is what marks the crit here.
            Assert.Equal(1.8f, damage.transform.localScale.x, 3);
            UnityEngine.Host.Frame();
            // One frame later the cut-in has left its zero local position, which is the shake.
            Assert.NotEqual(UnityEngine.Vector3.zero, cutIn.transform.localPosition);
        }

        [Fact]
        public void MenuOpensTheOperatePanelTheSettingsAndTheBossGuide()
        {
            // Checkpoint 3 is the first boss fight, so bossGuide opens by itself when the fight
            // starts.
            using var play = Play.InBattle(3);
            play.StartFight();
            play.Shows("text1 \"A boss takes up several tiles"); // the first boss fight opens the guide
            play.Shows("text5 \"A part that falls"); // each text its own line
            play.Do("click BGCanvas/FightPanel/bossGuide/close");
            play.Hides("text1");
            play.Do("click BGCanvas/FightPanel/openGuide");
            play.Shows("text1");
            var operate = play.Find("BGCanvas/FightPanel/operateGo");
            play.Do("click BGCanvas/FightPanel/open");
            Assert.True(operate.activeSelf);
            play.Do("key Escape");
            Assert.False(operate.activeSelf);
            play.Do("click BGCanvas/FightPanel/open");
            Assert.True(operate.activeSelf);
            play.Do("click BGCanvas/FightPanel/set");
            // Turning the grid off both disables the Image on tile 0,0 and saves isShowGrid as
            // false under SetGame.
            play.Do("click BGCanvas/FightPanel/setting/grid");
            Assert.False(MapController.Instance.GetItem(0, 0).GetComponent<UnityEngine.UI.Image>().enabled);
            Assert.False(GameManager.Instance.ReadData<SetData>("SetGame").isShowGrid);
        }
    }
}
