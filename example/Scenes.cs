// Scene builders of the host: each creates the root game scripts of a scene the code loads and names the panels
// hidden at load; the engine stand-in's blank-scene rule wires the rest.
using System.Linq;
using Life;
using UnityEngine;

namespace Example
{
    public static class Scenes
    {
        public static void Register()
        {
            Host.RegisterScene("Start", Start);
            Host.RegisterScene("Village", Village);
            Host.RegisterScene("CombatTemplate", CombatTemplate);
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

        // The battle: controllers, the grid ("Grid/<column>,<row>"), the HUD at the paths the tutorials look up, the
        // prepare screen (normalCanvas) and the prefabs the battle clones.
        static void CombatTemplate()
        {
            Host.HideAtLoad("all", "ResultUI", "startGo", "resultReward", "setting", "bossGuide", "operateGo", "heroDetails");
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var cc = Add<Combat.CombatController>(null, "CombatTemplate");
            cc.gameObject.AddComponent<Combat.CheatController>();
            var prepare = Add<Combat.Normal.PrepareUI>(Add<Transform>(prefabs, "normalCanvas").gameObject, "PrepareUI");
            cc.normalCanvas = prepare.transform.parent;
            prepare.heroPrefab = Add<Combat.Normal.PreHero>(prefabs, "PreHero");
            prepare.heroSelects = Enumerable.Range(0, 4).Select(i => Add<Combat.Normal.HeroSelect>(prepare.gameObject, $"heroSelects[{i}]")).ToArray();
            foreach (var slot in prepare.heroSelects)
            {
                slot.icon = Add<UnityEngine.UI.RawImage>(slot.gameObject, "icon");
                slot.icon.enabled = false; // an empty slot
                slot.Lock = Add<UnityEngine.UI.Image>(slot.gameObject, "Lock");
                slot.Lock.enabled = false;
            }
            // The enemy preview and the loadout editor (hidden at load), with the prefabs they clone.
            var look = prepare.enemyInfo = Add<Combat.EnemyLook>(prepare.gameObject, "enemyInfo");
            look.icon = Add<Combat.EnemyLookIcon>(prefabs, "EnemyLookIcon");
            look.firstSkill = Add<UnityEngine.UI.RawImage>(look.gameObject, "firstSkill").gameObject.AddComponent<Combat.EnemyLookSkill>();
            look.secondSkill = Add<UnityEngine.UI.RawImage>(look.gameObject, "secondSkill").gameObject.AddComponent<Combat.EnemyLookSkill>();
            var editor = prepare.equipTr = Add<Combat.Normal.PrepareEquip>(prepare.gameObject, "equipTr");
            editor.equip = Add<Combat.Normal.PreEquip>(prefabs, "PreEquip");
            editor.pageItem = prepare.pageItem = Add<Combat.Normal.EquipPageItem>(prefabs, "EquipPageItem");
            editor.types = new UnityEngine.UI.Toggle[4];
            editor.views = new GameObject[4];
            editor.contents = new Transform[4];
            var tabs = editor.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
            for (int i = 0; i < 4; i++) // weapons, armour, drugs, decorations: a tab and its list, the first open
            {
                editor.types[i] = Add<UnityEngine.UI.Toggle>(editor.gameObject, $"types[{i}]");
                editor.types[i].group = tabs;
                editor.types[i].isOn = i == 0;
                editor.views[i] = Add<Transform>(editor.gameObject, $"views[{i}]").gameObject;
                editor.views[i].SetActive(i == 0);
                editor.contents[i] = Add<Transform>(editor.views[i], $"contents[{i}]");
            }
            editor.equipSelects = Enumerable.Range(0, 5).Select(i => Add<Combat.Normal.EquipSelect>(editor.gameObject, $"equipSelects[{i}]")).ToArray();
            look.gameObject.SetActive(false);
            editor.gameObject.SetActive(false);
            // The two chests, one of them staked.
            var chests = Add<UnityEngine.UI.ToggleGroup>(prepare.gameObject, "boxGo");
            prepare.boxGo = chests.gameObject;
            prepare.box = Add<UnityEngine.UI.Toggle>(prepare.boxGo, "box");
            prepare.highBox = Add<UnityEngine.UI.Toggle>(prepare.boxGo, "highBox");
            foreach (var chest in new[] { prepare.box, prepare.highBox })
            {
                chest.group = chests;
                Add<UnityEngine.UI.Text>(chest.gameObject, "num");
            }
            Add<Combat.MapController>(null, "Grid").itemPT = Add<Combat.Item>(prefabs, "itemPT");
            var canvas = new GameObject("BGCanvas");
            var fight = Add<FightUI>(canvas, "FightPanel");
            fight.allObject = new GameObject("AllObject");
            fight.allObject.transform.SetParent(fight.transform, false);
            fight.operate = Add<Transform>(fight.gameObject, "operate");
            fight.operate.localScale = new Vector3(0.4f, 0.4f, 1f); // folded
            var collages = Add<Combat.CollageController>(Add<Transform>(fight.allObject, "Bottom").gameObject, "CollagePanel");
            collages.collagePanel = Add<Transform>(collages.gameObject, "Collages");
            collages.discardBoard = Add<DiscardBoard>(collages.gameObject, "Discards");
            collages.collagePT = Add<Combat.CollageItem>(prefabs, "Collage").transform;
            collages.collagePT.gameObject.AddComponent<Canvas>();
            collages.lockPT = Add<Transform>(prefabs, "Lock");
            Add<Combat.OverTurn>(collages.transform.parent.gameObject, "Over");
            Add<FightEnergy>(fight.allObject, "Energy");
            Add<FightTech>(fight.allObject, "Tech");
            var background = Add<Combat.BackgroundUI>(canvas, "BackgroundUI");
            background.heroPT = Idle(Add<Combat.Hero>(prefabs, "Hero"));
            background.monsterPT = Idle(Add<Combat.Monster>(prefabs, "Monster"));
            background.bossPT = Idle(Add<Combat.Boss>(prefabs, "Boss"));
            background.organPT = Idle(Add<Combat.Organ>(prefabs, "Organ"));
            background.platePT = Add<RectTransform>(prefabs, "Plate");
            background.triggerPT = Add<Transform>(prefabs, "Trigger");
            background.effectPT = Add<Combat.Effect>(prefabs, "Effect").transform;
            var cutIn = Add<AnimationScript>(canvas);
            cutIn.damagePT = Add<Combat.DamagePanel>(prefabs, "Damage").transform;
            cutIn.affectAnimations = Enumerable.Range(0, 10).Select(i => Add<Spine.Unity.SkeletonAnimation>(cutIn.gameObject, $"affectAnimations[{i}]")).ToList();
            cutIn.victimAnimation = cutIn.affectAnimations[0]; // a target's counter-attack plays on the target
            Add<Combat.RoundUI>(canvas);
            var story = Add<FightEvent>(canvas);
            story.all = Add<Transform>(story.gameObject, "all");
            story.content = Add<UnityEngine.UI.Text>(story.all.gameObject, "content");
            story.next = Add<UnityEngine.UI.Button>(story.all.gameObject, "next");
            story.skip = Add<UnityEngine.UI.Button>(story.all.gameObject, "skip");
            var buff = Add<BuffInfo>(prefabs, "BuffInfo").transform;
            UnitPanel<Combat.MyInfo>(fight.allObject, buff);
            UnitPanel<Combat.EnemyInfo>(fight.allObject, buff);
            Host.HideAtLoad(Enumerable.Range(0, 10).Select(i => $"skillShows[{i}]").ToArray()); // the boss's, shown per skill
            Tip<MouseTipsCommon>(canvas);
            Tip<SkillShowCommon>(canvas);
            var heroTip = Tip<SkillShowHero>(canvas).transform.Find("Info").gameObject;
            Add<UnityEngine.UI.Text>(Add<Transform>(heroTip, "Energy").gameObject, "Text");
            var collageRow = Add<Transform>(heroTip, "Collages").gameObject;
            for (int i = 0; i < 3; i++)
                Add<UnityEngine.UI.RawImage>(Add<UnityEngine.UI.Image>(collageRow, "Collage").gameObject, "icon");
            Add<HeroAttr>(canvas);
            var result = Add<Combat.ResultUI>(canvas);
            result.resultReward = Add<Combat.ResultReward>(result.gameObject, "resultReward");
            result.resultReward.item = Add<AwardItem>(prefabs, "AwardItem");
            result.resultReward.box = Add<AwardBox>(prefabs, "AwardBox");
        }

        // A unit prefab whose skeleton starts in its looping idle animation.
        static T Idle<T>(T unit) where T : Combat.Organism
        {
            unit.skeletonAnimation = Add<Spine.Unity.SkeletonAnimation>(unit.gameObject, "skeletonAnimation");
            unit.skeletonAnimation.AnimationName = "idle";
            unit.skeletonAnimation.loop = true;
            return unit;
        }

        // A unit panel (hidden by itself once awake) with its skill slots, under "Skills" as the tutorials look
        // them up, and its buff row.
        static T UnitPanel<T>(GameObject parent, Transform buff) where T : Combat.OrganismInfo
        {
            var panel = Add<T>(parent);
            var skills = Add<Transform>(panel.gameObject, "Skills").gameObject;
            panel.active = Add<Combat.SkillShow>(skills, "0");
            panel.passive = Add<Combat.SkillShow>(skills, "1");
            panel.buffT = Host.Real(Add<Transform>(panel.gameObject, "Buffs"));
            panel.buff = buff;
            return panel;
        }

        // A tooltip box: an "Info" box with its Text and a "Terms" panel side by side.
        static T Tip<T>(GameObject parent) where T : Component
        {
            var tip = Add<UnityEngine.UI.HorizontalLayoutGroup>(parent, typeof(T).Name);
            Add<UnityEngine.UI.Text>(Add<Transform>(tip.gameObject, "Info").gameObject, "Text");
            Add<TermContent>(tip.gameObject, "Terms");
            return tip.gameObject.AddComponent<T>();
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
