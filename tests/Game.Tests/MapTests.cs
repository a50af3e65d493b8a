/*
 * Tests the world map by loading a player into the village, merging extra account state on the
 * server and clicking back to the map, then checking what the map fetched and shows and how clicks
 * on areas, towns and points respond. Waits let the cloud animation and the periodic boss check
 * run; the last test follows a checkpoint into a loaded battle.
 */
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
            // The account state is merged before leaving the hall, so the map reads it when it
            // opens.
            var play = Play.InVillage(user);
            play.Server.Accounts["steam:" + user].S.Merge(JObject.Parse(state));
            play.Do("click HallUI/back");
            return play;
        }

        static bool Shown(Play play, string path) => play.Find(path).GetComponent<Image>().enabled;

        [Fact]
        public void OpeningTheMapFetchesProgressPlotsAndTheDailyBoss()
        {
            // The state strings use unquoted keys and single quotes, which JObject.Parse accepts.
            using var play = OnMap("mia", "{checkpoints:[101],plots:{'1':0},bossDay:'2000-01-01'}");
            Assert.Contains(101, MapController.Instance.MyPoints);
            // Harbour (11) is a sub-town of Camp (10): Camp carries the plot marker.
            Assert.True(play.Find("Map/1/10/Plot").activeSelf);
            Assert.False(play.Find("Map/1/20/Plot").activeSelf);
            Assert.True(play.Find("Map/1/20").GetComponent<MapCity>().Unlock);
            // The cloud slides back into place, then lifts the start mask.
            Assert.True(play.Find("MapController/startMask").activeSelf);
            play.Do("wait 2");
            // After two seconds the cloud is back at x 600 and the start mask is gone.
            Assert.Equal(600, play.Find("Map/Cloud").transform.localPosition.x, 0);
            Assert.False(play.Find("MapController/startMask").activeSelf);
            Assert.True(MapController.Instance.CanBoss);
            play.Server.Accounts["steam:mia"].S["bossDay"] = DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd");
            // Waiting 61 seconds lets the map check the boss again and pick up the server's new
            // bossDay of today.
            play.Do("wait 61");
            Assert.False(MapController.Instance.CanBoss);
        }

        [Fact]
        public void AnAreaHighlightsSelectsAndDeselects()
        {
            using var play = OnMap("ned");
            play.Do("hover Map/1");
            play.Shows("tipBottom\n    tip \"Highlands\"");
            play.Do("click Map/1");
            play.Hides("tipBottom");
            Assert.True(play.Find("MapController/dimMaskGO").activeSelf);
            // Selecting an area moves the camera to x 500, and deselecting it returns the camera
            // to 0.
            Assert.Equal(500, Camera.main.transform.position.x, 0);
            play.Shows("10 [click hover]\n      MapCityInfo\n        bottom \"Camp\"");
            Assert.True(Shown(play, "Map/1/20/MapCityInfo/Lock"));
            Assert.False(Shown(play, "Map/1/10/MapCityInfo/Lock"));
            play.Shows("points\n  0 [click hover]\n    title \"Mountain Pass\"\n  1 [click hover]\n    title \"Old Mill\"\n"
                + "  2 [click hover]\n    title \"Ridge\"\n  3 [click hover]\n    title \"Wolf Den\"");
            play.Do("click Map/1");
            play.Hides("MapCityInfo");
            play.Hides("points");
            Assert.False(play.Find("MapController/dimMaskGO").activeSelf);
            Assert.Equal(0, Camera.main.transform.position.x, 0);
        }

        [Fact]
        public void ALockedTownTellsWhatOpensItAndAnOpenOneLoadsItsVillage()
        {
            using var play = OnMap("ola");
            play.Do("click Map/1");
            play.Do("hover Map/1/20");
            play.Shows("MouseTipsName \"Locked\\nClear Mountain Pass to unlock this town.\"");
            // Clicking a locked town does not load the village.
            play.Do("click Map/1/20");
            play.Hides("HallUI");
            play.Do("click Map/1/10");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<HallUI>());
        }

        [Fact]
        public void ACheckpointShowsItsStateAndTheBossWaitsForTomorrow()
        {
            using var play = OnMap("pia", "{checkpoints:[101],bossDay:'" + DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd") + "'}");
            play.Do("click Map/1");
            Assert.True(Shown(play, "points/0/clear"));
            // Point 1 is open because point 0, checkpoint 101, is cleared, while point 2 is still
            // locked.
            Assert.False(Shown(play, "points/1/Lock"));
            Assert.True(Shown(play, "points/2/Lock"));
            play.Do("hover points/2");
            play.Shows("MouseTipsName \"Finish the previous story first.\"");
            play.Do("click Map/2");
            play.Do("click Map/2");
            play.Do("hover points/0");
            play.Shows("MouseTipsName \"Locked\\nClear Ridge first.\"");
            play.Do("click Map/2");
            play.Do("click Map/1");
            // The boss point is refused because bossDay is today, and PointId keeps its earlier
            // value.
            play.Do("click points/3");
            play.Shows("note \"The boss can't be challenged yet.\"");
            Assert.Equal(1, GameManager.Instance.PointId);
            // The open point loads its checkpoint map and the battle.
            play.Do("click points/0");
            Assert.Equal(101, GameManager.Instance.PointId);
            // Waits up to 30 seconds for the battle to initialize; ?. covers the frames before the
            // CombatController exists.
            Assert.True(Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<Combat.CombatController>()?.Initialized == true, 30));
            Assert.Equal(CombatMode.Normal, GameManager.Instance.CombatMode);
        }
    }
}
