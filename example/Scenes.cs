// Scene builders of the host: each creates the root game scripts of a scene the code loads and names the panels
// hidden at load; the engine stand-in's blank-scene rule wires the rest.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BigMap;
using Life;
using UnityEngine;
using View;

namespace Example
{
    public static class Scenes
    {
        public static void Register()
        {
            Host.RegisterScene("Start", Start);
            Host.RegisterScene("Village", Village);
            Host.RegisterScene("Map", Map);
        }

        static void Start()
        {
            Host.HideAtLoad("MainUI", "AccountPanel", "OptionsPanel", "NameUI", "main");
            // Prefab assets: kept under an inactive holder, so only GameManager's copies live.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var gm = Add<GameManager>(null);
            var progress = Add<UIProgress>(prefabs);
            progress.main = Add<Transform>(progress.gameObject, "main").gameObject;
            progress.num = Add<UnityEngine.UI.Text>(progress.main, "num");
            progress.dot = Add<UnityEngine.UI.Text>(progress.main, "dot");
            gm.initPrefabs = new[] { progress.transform, Add<TipsManager>(prefabs).transform };
            Add<StartUI>(null);
            Add<MainUI>(null);
            Add<AccountPanel>(null);
            Add<OptionsPanel>(null);
            Add<NameUI>(null);
        }

        static void Village()
        {
            Host.HideAtLoad("depotUI", "ahUI", "labUI", "marketUI", "heroUI", "bagUI", "equipUI", "missionUI", "mailUI",
                "boxUI", "shopUI", "optionsUI", "noticeUI", "userUI", "mask");
            Host.HideAtLoad(Enumerable.Range(0, 10).Select(i => $"childCities[{i}]").ToArray()); // shown per sub-town
            Host.HideAtLoad("headView", "modifyName");
            Add<VillageController>(null);
            var village = Add<VillageUI>(null);
            var info = Add<MyInfo>(Add<HallUI>(null).gameObject);
            Add<UserVip>(info.gameObject);
            var tip = Add<UnityEngine.UI.Text>(null, "MouseTipsName");
            Add<UnityEngine.UI.Text>(tip.gameObject, "Text");
            tip.gameObject.AddComponent<MouseTipsName>();
            // The mission log with its row and reward prefabs, kept under an inactive holder.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var mission = village.missionUI = Add<MissionUI>(village.gameObject, "missionUI");
            mission.gameObject.SetActive(false);
            mission.chapterItem = Add<ChapterItem>(prefabs);
            mission.line = Add<Transform>(prefabs, "line");
            mission.storyItem = Add<StoryItem>(prefabs);
            mission.awardItem = Add<AwardItem>(prefabs);
            mission.awardHero = Add<AwardHero>(prefabs);
            mission.awardGold = Add<UnityEngine.UI.Text>(prefabs, "awardGold").transform;
            mission.awardReputation = Add<AwardReputation>(prefabs);
        }

        static void Map()
        {
            Host.HideAtLoad("dimMaskGO", "tipBottom");
            Add<MapController>(null);
            Add<Camera>(null, "Main Camera").gameObject.AddComponent<CameraMove>();
            var tips = Add<MapTips>(null);
            tips.tip = Add<UnityEngine.UI.Text>(tips.tipBottom = Add<Transform>(tips.gameObject, "tipBottom").gameObject, "tip");
            Add<MouseTipsName>(null);
            var map = new GameObject("Map");
            Add<Cloud>(map).transform.localPosition = new Vector3(600, 0, 0);
            // An area per area id of the checkpoints; a town per top-level town, in the area of the checkpoint
            // that unlocks it (an open town in the first area).
            var points = Table<Checkpoint>("checkpoints");
            var areas = points.Values.Select(p => p.areaId).Distinct().OrderBy(id => id).ToDictionary(id => id, id => Add<MapArea>(map, id.ToString()));
            foreach (var area in areas) area.Value.transform.position = new Vector3(area.Key * 500, 0, 0);
            foreach (var city in Table<City>("cities").Values.Where(c => c.cityId == 0))
                Add<MapCity>(areas[city.pointId == 0 ? areas.Keys.First() : points[city.pointId].areaId].gameObject, city.id.ToString());
            // The point list: a slot per checkpoint of the largest area.
            var list = new GameObject("points");
            for (int i = 0, n = points.Values.GroupBy(p => p.areaId).Max(g => g.Count()); i < n; i++) Add<MapPoint>(list, i.ToString());
        }

        // A static table of the game as loaded at the start.
        static Dictionary<int, T> Table<T>(string name) =>
            (Dictionary<int, T>)typeof(GameManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        // A new object holding T, named after T unless a name is given.
        static T Add<T>(GameObject parent, string name = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }
    }
}
