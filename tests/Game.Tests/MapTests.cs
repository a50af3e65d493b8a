using System;
using BigMap;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Issue 12: the world map, each job run through the host against the server stand-in.
    public class MapTests
    {
        // A player with the given state, gone from the village hall to the map.
        static Play OnMap(string user, string state = "{}")
        {
            var play = Play.InVillage(user);
            play.Server.Accounts["steam:" + user].S.Merge(JObject.Parse(state));
            play.Do("click HallUI/back");
            return play;
        }

        [Fact]
        public void OpeningTheMapFetchesProgressPlotsAndTheDailyBoss()
        {
            using var play = OnMap("mia", "{checkpoints:[101],plots:[{id:1,type:1,triggerId:11}],bossDay:'2000-01-01'}");
            Assert.Contains(101, MapController.Instance.MyPoints);
            // Harbour (11) is a sub-town of Camp (10): Camp carries the plot marker.
            Assert.True(play.Find("Map/1/10/Plot").activeSelf);
            Assert.False(play.Find("Map/1/20/Plot").activeSelf);
            Assert.True(play.Find("Map/1/20").GetComponent<MapCity>().Unlock);
            // The cloud slides back into place, then lifts the start mask.
            Assert.True(play.Find("MapController/startMask").activeSelf);
            play.Do("wait 2");
            Assert.Equal(600, play.Find("Map/Cloud").transform.localPosition.x, 0);
            Assert.False(play.Find("MapController/startMask").activeSelf);
            Assert.True(MapController.Instance.CanBoss);
            play.Server.Accounts["steam:mia"].S["bossDay"] = DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd");
            play.Do("wait 61");
            Assert.False(MapController.Instance.CanBoss);
        }

        [Fact]
        public void ALockedTownTellsWhatOpensItAndAnOpenOneLoadsItsVillage()
        {
            using var play = OnMap("ola");
            play.Do("click Map/1");
            play.Do("hover Map/1/20");
            play.Shows("MouseTipsName \"Locked\\nClear Mountain Pass to unlock this town.\"");
            play.Do("click Map/1/20");
            play.Hides("HallUI");
            play.Do("click Map/1/10");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<HallUI>());
        }
    }
}
