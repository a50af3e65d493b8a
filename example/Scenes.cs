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
            Host.RegisterScene("Scenes/Trial/Main", TrialMain);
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
        }

        // The trial scene. Arrays whose length or sibling order the code relies on are laid out here: six statues
        // and the team slots (their sibling index is the statue, the slot number), five equipment slots, three top
        // ranks and the player's own row (a field of its own), and the wagers as the first three toggles of their group.
        static void TrialMain()
        {
            Host.HideAtLoad("feteUI", "divineUI", "rankUI", "moneyGo", "heroShow", "rankMe");
            // Prefab assets of the lists, kept under an inactive holder; their choose marks start off.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            Add<Trial.TrialController>(null);
            var ui = Add<Trial.TrialUI>(null);
            var hall = Add<Trial.HallUI>(ui.gameObject, "hallUI");
            Hidden(Add<Trial.CardUI>(ui.gameObject, "cardUI")).cardItem = Add<Trial.CardItem>(prefabs, "cardItem");
            hall.statueShows = Many<Trial.StatueShow>(Add<Transform>(hall.gameObject, "statues").gameObject, "statueShows", 6);
            hall.equipShows = Many<Trial.EquipShow>(hall.gameObject, "equipShows", 5);
            hall.rankShows = Many<Trial.RankShow>(hall.gameObject, "rankShows", 3);
            hall.rankeMe = Add<Trial.RankShow>(hall.gameObject, "rankeMe");
            var summon = Hidden(Add<Trial.SummonUI>(ui.gameObject, "summonUI"));
            summon.equipSelects = Many<EquipSelect>(summon.gameObject, "equipSelects", 5);
            summon.heroSelects = Many<Trial.HeroSelect>(Add<Transform>(summon.gameObject, "team").gameObject, "heroSelects", 10);
            var heroItem = Hidden(Add<Trial.SummonHero>(summon.gameObject, "summonHero")).heroItem = Add<Trial.HeroItem>(prefabs, "heroItem");
            heroItem.choose = Off(heroItem);
            var equipItem = Add<Trial.EquipItem>(prefabs, "equipItem");
            equipItem.choose = Off(equipItem);
            var summonEquip = Hidden(Add<Trial.SummonEquip>(summon.gameObject, "summonEquip"));
            (summonEquip.grids, summonEquip.equipItem) = (Many<Trial.EquipGrid>(summonEquip.gameObject, "grids", 5), equipItem);
            var military = Hidden(Add<Trial.MilitaryUI>(ui.gameObject, "militaryUI"));
            (military.grids, military.equipItem) = (Many<Trial.EquipGrid>(military.gameObject, "grids", 5), equipItem);
            var reward = Hidden(Add<Trial.RewardUI>(ui.gameObject, "rewardUI"));
            (reward.awardItem, reward.awardBox, reward.awardGold) = (Add<AwardItem>(prefabs, "awardItem"), Add<AwardBox>(prefabs, "awardBox"), Add<Transform>(prefabs, "awardGold"));
            var statue = Hidden(Add<Trial.StatueUI>(ui.gameObject, "statueUI"));
            statue.statues = Many<Trial.StatueItem>(statue.gameObject, "statues", 6);
            var gamble = Hidden(Add<Trial.GambleUI>(ui.gameObject, "gambleUI"));
            var sides = Add<ToggleGroup>(gamble.gameObject, "sides");
            gamble.wagerGroup = Add<ToggleGroup>(gamble.gameObject, "wagerGroup");
            (gamble.singleT, gamble.doubleT) = (Join(sides, "singleT"), Join(sides, "doubleT"));
            (gamble.wager10, gamble.wager20, gamble.wager50) = (Join(gamble.wagerGroup, "wager10"), Join(gamble.wagerGroup, "wager20"), Join(gamble.wagerGroup, "wager50"));
        }

        static Toggle Join(ToggleGroup group, string name)
        {
            group.allowSwitchOff = true;
            var t = Add<Toggle>(group.gameObject, name);
            t.group = group;
            return t;
        }

        static Image Off(Component c)
        {
            var choose = Add<Image>(c.gameObject, "choose");
            choose.enabled = false;
            return choose;
        }

        static T Hidden<T>(T c) where T : Component
        {
            c.gameObject.SetActive(false);
            return c;
        }

        // n new objects holding T under parent, named as the blank-scene rule names array elements.
        static T[] Many<T>(GameObject parent, string field, int n) where T : Component =>
            Enumerable.Range(0, n).Select(i => Add<T>(parent, $"{field}[{i}]")).ToArray();

        // A new object holding T, named after T unless a name is given.
        static T Add<T>(GameObject parent, string name = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }
    }
}
