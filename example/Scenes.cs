// Scene builders of the host: each creates the root game scripts of a scene the code loads and names the panels
// hidden at load; the engine stand-in's blank-scene rule wires the rest.
using System.Linq;
using Life;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        public static void Register()
        {
            Host.RegisterScene("Start", Start);
            Host.RegisterScene("Village", Village);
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
            Add<VillageController>(null);
            Add<VillageUI>(null);
            Add<MyInfo>(Add<HallUI>(null).gameObject);
            Story();
        }

        // The story panels: a panel's parts sit under its "all" (hidden at load), choice buttons alone under their
        // parent (a button's sibling index is its choice), the reward cells (prefabs) under a hidden holder.
        static void Story()
        {
            Host.HideAtLoad("all", "plotRandom", "prefabs");
            var plot = Add<PlotUI>(null);
            plot.all = Add<Transform>(plot.gameObject, "all").gameObject;
            plot.next = Add<Button>(plot.all, "next");
            Add<PlotRandom>(plot.all, "plotRandom");
            Add<PlotDialog>(plot.all, "plotDialog");
            var last = Add<PlotLast>(plot.all, "plotLast");
            last.selectT = Add<Transform>(last.gameObject, "selectT");
            last.selects = Many<Button>(last.selectT, "selects");
            last.taskT = Add<Transform>(last.gameObject, "taskT");
            last.showItemT = Add<Transform>(last.taskT.gameObject, "showItemT");
            last.needItems = Many<NeedItem>(last.showItemT, "needItems");
            last.showPointT = Add<Transform>(last.taskT.gameObject, "showPointT");
            last.neenPoint = Add<Text>(last.showPointT.gameObject, "neenPoint");
            last.no = Add<Button>(last.taskT.gameObject, "no");
            last.yes = Add<Button>(last.taskT.gameObject, "yes");

            var special = Add<SpecialPlot>(null);
            special.all = Add<Transform>(special.gameObject, "all").gameObject;
            special.Name = Add<Text>(special.all, "Name");
            special.content = Add<Text>(special.all, "content");
            special.next = Add<Button>(special.all, "next");
            special.selectT = Add<Transform>(special.all, "selectT");
            special.selects = Many<Button>(special.selectT, "selects");

            var award = Add<AwardUI>(null);
            award.all = Add<Transform>(award.gameObject, "all").gameObject;
            award.title = Add<Text>(award.all, "title");
            award.content = Add<Transform>(award.all, "content");
            award.reputationTr = Add<Transform>(award.all, "reputationTr");
            award.sure = Add<Button>(award.all, "sure");
            var prefabs = Add<Transform>(award.gameObject, "prefabs").gameObject;
            award.awardItem = Add<AwardItem>(prefabs, "awardItem");
            award.awardHero = Add<AwardHero>(prefabs, "awardHero");
            award.awardBox = Add<AwardBox>(prefabs, "awardBox");
            award.awardGold = Add<Transform>(prefabs, "awardGold");
            award.awardReputation = Add<AwardReputation>(prefabs, "awardReputation");
        }

        // Five objects holding T under parent (the guide offers up to five replies), named as array elements.
        static T[] Many<T>(Transform parent, string name) where T : Component =>
            Enumerable.Range(0, 5).Select(i => Add<T>(parent.gameObject, $"{name}[{i}]")).ToArray();

        // A new object holding T, named after T unless a name is given.
        static T Add<T>(GameObject parent, string name = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }
    }
}
