using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Issue 16: the trial (abyss tower) scene, each job run through the host against the server stand-in.
    public class TrialTests
    {
        // A run on floor 12 with two of the block's floors played, a statue raised, a wounded and a fallen hero.
        const string Run = "{ status: 0, gold: 35, floor: 12, floorCard: [5, 2], equip: { weaponId: 1101, armorId: 0, drugId: 0, decorationId1: 0, decorationId2: 0 },"
            + " hero: [ { id: 1, hp: 60, maxHp: 120, status: 0 }, { id: 2, hp: 0, maxHp: 90, status: 1 } ], skill: { current: [] },"
            + " statue: { war: 2, guard: 0, cure: 0, arcane: 0, triumph: 0, greed: 0 }, card: { select: 0 } }";

        // A named player taken from the village hall to the trial hall, with the given run on the server.
        static Play InHall(string user, string run = null, System.Action<Play> before = null)
        {
            var play = Play.InVillage(user);
            if (run != null) play.Server.Accounts["steam:" + user].S["trial"] = JObject.Parse(run);
            before?.Invoke(play);
            play.Do("click HallUI/transmit");
            play.Do("wait 3");
            return play;
        }

        [Fact]
        public void TheHallShowsTheRunAndTheRanks()
        {
            using var play = InHall("hana", Run, p =>
            {
                p.Account("zed@example.com", "secret1", "zed");
                p.Server.Accounts["zed@example.com"].S["trialBest"] = JObject.Parse("{ point: 500, hero: [1] }");
                p.Server.Accounts["steam:hana"].S["trialBest"] = JObject.Parse("{ point: 80, hero: [2] }");
            });
            Assert.Equal(100, Singleton<Trial.TrialController>.Instance.awards.Count);
            play.Shows("towerShows[0] [hover]\n      floorT \"11\"");
            play.Shows("Name \"hana\"\n    gold \"35\"");
            play.Shows("hpT \"60/120\"\n      Name \"Knight\"");
            play.Shows("hpT \"0/90\"\n      Name \"Archer\"");
            Assert.Equal(0.4f, play.Find("TrialUI/hallUI/statues/statueShows[0]").GetComponent<Trial.StatueShow>().levelT.fillAmount, 3);
            Assert.Equal(1101, play.Find("TrialUI/hallUI/equipShows[0]").GetComponent<Trial.EquipShow>().VEquip.id);
            play.Shows("summon [button disabled]");
            Assert.Equal("Gamble", play.Find("TrialUI/hallUI/towerShows[0]").GetComponent<Trial.TowerShow>().cardRaw.texture.name);
            play.Shows("rankShows[0]\n      rank \"1\"\n      Name \"zed\"\n      score \"500\"");
            play.Shows("rankShows[2]\n      rank \"**\"");
            play.Shows("rankeMe\n      rank \"2\"\n      Name \"hana\"\n      score \"80\"");
            play.Do("click TrialUI/hallUI/back");
            play.Do("wait 3");
            Assert.NotNull(Object.FindObjectOfType<HallUI>());
        }

        // Clicks the i-th child of the object at path (pooled rows share one name).
        static void ClickChild(Play play, string path, int i)
        {
            Pointer.Click(play.Find(path).transform.GetChild(i).gameObject);
            Example.Program.Settle();
        }

        [Fact]
        public void JoinAndSummonATeamWithEquipment()
        {
            using var play = InHall("ivo");
            play.Do("click TrialUI/hallUI/start");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            play.Shows("end [button]\n    next [button]");
            play.Do("click TrialUI/hallUI/summon");
            play.Do("click TrialUI/summonUI/team/heroSelects[0]");
            ClickChild(play, "TrialUI/summonUI/summonHero/content", 2);
            ClickChild(play, "TrialUI/summonUI/summonHero/content", 0);
            play.Do("click TrialUI/summonUI/summonHero/sure");
            play.Do("click TrialUI/summonUI/openEquip");
            play.Do("click TrialUI/summonUI/summonEquip/contents[0]/equipItem(Clone)");
            play.Do("click TrialUI/summonUI/summonEquip/sure");
            play.Do("click TrialUI/summonUI/sureSummon");
            play.Do("click TipsManager(Clone)/confirm/confirm");
            play.Shows("heroShows[0]\n      hpT \"80/80\"\n      Name \"Priest\"\n    heroShows[1]\n      hpT \"120/120\"\n      Name \"Knight\"");
            play.Shows("summon [button disabled]");
            var run = play.Server.Accounts["steam:ivo"].S;
            Assert.Equal(2, (int)run["trialTickets"]);
            Assert.Equal(1101, (int)run["trial"]["equip"]["weaponId"]);
        }
    }
}
