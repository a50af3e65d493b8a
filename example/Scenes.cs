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
                "boxUI", "shopUI", "optionsUI", "noticeUI", "userUI", "mask", "levelUp", "bagSprcial", "ahSell");
            Host.HideAtLoad(Enumerable.Range(0, 10).Select(i => $"childCities[{i}]").ToArray()); // shown per sub-town
            Add<VillageController>(null);
            var ui = Add<VillageUI>(null).gameObject;
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            // An item's mask is on while it is carried (or used up in the lab).
            Image Mask(Component c)
            {
                var mask = Add<Image>(c.gameObject, "mask");
                mask.enabled = false;
                return mask;
            }
            var item = Add<UserItem>(prefabs, "bagItem");
            item.mask = Mask(item);
            var bag = Hidden<BagUI>(ui, "bagUI");
            // The weapon box holds four bags.
            bag.bagLevels = Enumerable.Range(0, 4).Select(i => Add<BagLevel>(bag.gameObject, $"bagLevels[{i}]")).ToArray();
            Add<BagCommon>(bag.gameObject, "bagCommon").bagItem = item.transform;
            var depot = Hidden<DepotUI>(ui, "depotUI");
            depot.depotItem = item.transform;
            var tabs = Tabs(depot, "commonT", "higherT");
            (depot.commonT, depot.higherT) = (tabs[0], tabs[1]);
            // A depot page holds 64 slots.
            depot.content = Add<Transform>(depot.gameObject, "content");
            for (int i = 0; i < 64; i++) Add<DepotGrid>(depot.content.gameObject, "depotGrid");
            var ah = Hidden<AhUI>(ui, "ahUI");
            tabs = Tabs(ah, "buyT", "sellT");
            (ah.buyT, ah.sellT) = (tabs[0], tabs[1]);
            var lab = Hidden<LabUI>(ui, "labUI");
            lab.recipeContent = Add<Transform>(lab.gameObject, "recipes");
            lab.recipeNeed = Add<RecipeNeed>(lab.recipeContent.gameObject, "recipeNeed");
            lab.recipeNeed.recipeShow = Add<RecipeShow>(prefabs, "recipeShow");
            lab.recipeItem = Add<RecipeItem>(prefabs, "recipeItem");
            lab.studyUserItem = Add<StudyUserItem>(prefabs, "studyItem");
            lab.studyUserItem.mask = Mask(lab.studyUserItem);
            Add<TempBagItem>(null);
            Add<ItemOperate>(ui, "itemOperate");
            Add<MyInfo>(Add<HallUI>(null).gameObject);
        }

        // A panel hidden at load.
        static T Hidden<T>(GameObject parent, string name) where T : Component
        {
            var panel = Add<T>(parent, name);
            panel.gameObject.SetActive(false);
            return panel;
        }

        // Toggles of one group (tabs), the first on.
        static Toggle[] Tabs(Component panel, params string[] names)
        {
            var group = panel.gameObject.AddComponent<ToggleGroup>();
            var tabs = names.Select(n => Add<Toggle>(panel.gameObject, n)).ToArray();
            foreach (var tab in tabs) tab.group = group;
            tabs[0].isOn = true;
            return tabs;
        }

        // A new object holding T, named after T unless a name is given.
        static T Add<T>(GameObject parent, string name = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }
    }
}
