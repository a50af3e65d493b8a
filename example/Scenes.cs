// Scene builders of the host: each creates the root game scripts of a scene the code loads and names the panels
// hidden at load; the engine stand-in's blank-scene rule wires the rest.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BigMap;
using Life;
using UnityEngine;
using View;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        public static void Register()
        {
            Host.RegisterScene("Start", Start);
            Host.RegisterScene("Village", Village);
            Host.RegisterScene("Map", Map);
            Host.RegisterScene("CombatTemplate", CombatTemplate);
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
                "boxUI", "shopUI", "optionsUI", "noticeUI", "userUI", "mask", "batchBuy",
                "levelUp", "bagSprcial", "ahSell");
            Host.HideAtLoad(Enumerable.Range(0, 10).Select(i => $"childCities[{i}]").ToArray()); // shown per sub-town
            Host.HideAtLoad("headView", "modifyName");
            Add<VillageController>(null);
            var ui = Add<VillageUI>(null);
            var hall = Add<HallUI>(null);
            Add<UserVip>(Add<MyInfo>(hall.gameObject).gameObject);
            Teach(hall);
            Tips();
            // Prefabs (rows, cells, tiles) are kept under an inactive holder.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            // The mission log with its row and reward prefabs.
            var mission = ui.missionUI = Add<MissionUI>(ui.gameObject, "missionUI");
            mission.gameObject.SetActive(false);
            mission.chapterItem = Add<ChapterItem>(prefabs);
            mission.line = Add<Transform>(prefabs, "line");
            mission.storyItem = Add<StoryItem>(prefabs);
            mission.awardItem = Add<AwardItem>(prefabs);
            mission.awardHero = Add<AwardHero>(prefabs);
            mission.awardGold = Add<Text>(prefabs, "awardGold").transform;
            mission.awardReputation = Add<AwardReputation>(prefabs);
            var award = Add<AwardUI>(null);
            Award(award, prefabs);
            Shop(Add<ShopUI>(ui.gameObject, "shopUI"), prefabs);
            Mail(Add<MailUI>(ui.gameObject, "mailUI"), award, prefabs);
            Box(Add<BoxUI>(ui.gameObject, "boxUI"));
            // The notice's page toggles (the first on) stay hidden until a page is loaded for them.
            ui.noticeUI = Add<NoticeUI>(ui.gameObject, "noticeUI");
            ui.noticeUI.pages = Add<Transform>(ui.noticeUI.gameObject, "pages");
            foreach (var page in Tabs(ui.noticeUI.pages, Enumerable.Range(0, 20).Select(i => $"Toggle[{i}]").ToArray())) page.gameObject.SetActive(false);
            Items(ui.gameObject, prefabs);
            Market();
            Story();
        }

        // The bag, depot, auction house and lab with their item prefabs, the carried item and the item panel.
        static void Items(GameObject ui, GameObject prefabs)
        {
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

        // The box panel: the four box types, each named by its label and on hover, and the opener.
        static void Box(BoxUI box)
        {
            box.gameObject.SetActive(false);
            string[] kinds = { "NORMAL", "MIDDLE", "SENIOR", "VIP" };
            box.boxes = Enumerable.Range(0, 4).Select(i =>
            {
                var item = Add<BoxItem>(box.gameObject, $"boxes[{i}]");
                item.gameObject.AddComponent<LanguageEnterTips>().key = "GLOBAL_BOX_" + kinds[i];
                Add<LanguageLabelTips>(item.gameObject, "label").key = "GLOBAL_BOX_" + kinds[i];
                return item;
            }).ToArray();
            Add<OpenBox>(box.gameObject);
        }

        // The mail box: row and separator prefabs, the reading panel showing attachments with the reward cells.
        static void Mail(MailUI mail, AwardUI award, GameObject prefabs)
        {
            mail.gameObject.SetActive(false);
            mail.mail = Add<MailItem>(prefabs, "mail");
            mail.line = Add<Transform>(prefabs, "line");
            mail.check = Add<CheckMail>(mail.gameObject, "check");
            mail.check.gameObject.SetActive(false);
            mail.check.awardItem = award.awardItem;
            mail.check.awardGold = award.awardGold;
        }

        // The hall's feature buttons, each with its label shown brighter on hover.
        static void Teach(HallUI hall)
        {
            foreach (var name in new[] { "depot", "transmit", "ah", "lab", "market", "hero", "bag", "equip", "mission", "mail", "box", "collect", "shop" })
            {
                var button = Add<Button>(hall.gameObject, name);
                button.gameObject.AddComponent<TeachTip>().key = "FEATURE_LABEL_";
                typeof(HallUI).GetField(name).SetValue(hall, button);
            }
        }

        // The hover tips: the common one (text and a term panel) and the name one.
        static void Tips()
        {
            var common = Add<MouseTipsCommon>(null);
            common.gameObject.AddComponent<HorizontalLayoutGroup>();
            Add<Text>(Add<Transform>(common.gameObject, "Info").gameObject, "text");
            Terms(common.gameObject);
            var name = Add<Text>(null, "MouseTipsName");
            name.gameObject.AddComponent<MouseTipsName>();
            Add<Text>(name.gameObject, "Text");
        }

        // The reward popup: its parts inside "all", hidden until a reward comes; its cell prefabs.
        static void Award(AwardUI award, GameObject prefabs)
        {
            var all = award.all = Add<Transform>(award.gameObject, "all").gameObject;
            award.title = Add<Text>(all, "title");
            award.heroTip = Add<Transform>(all, "heroTip").gameObject;
            award.content = Add<Transform>(all, "content");
            award.reputationTr = Add<Transform>(all, "reputationTr");
            award.sure = Add<Button>(all, "sure");
            all.SetActive(false);
            award.awardItem = Add<AwardItem>(prefabs);
            award.awardHero = Add<AwardHero>(prefabs);
            award.awardBox = Add<AwardBox>(prefabs);
            award.awardReputation = Add<AwardReputation>(prefabs);
            award.awardGold = Add<Transform>(prefabs, "awardGold");
        }

        // The shop: its seven tabs in one group (in Tag order) and its tile prefabs.
        static void Shop(ShopUI shop, GameObject prefabs)
        {
            shop.gameObject.SetActive(false);
            var group = shop.gameObject.AddComponent<ToggleGroup>();
            shop.types = Enumerable.Range(0, 7).Select(i => Add<Toggle>(shop.gameObject, $"types[{i}]")).ToArray();
            foreach (var t in shop.types) t.group = group;
            shop.types[0].isOn = true;
            var goods = Tile<ShopGoodsItem>(prefabs);
            goods.reputationTr = Add<Transform>(goods.gameObject, "reputation");
            goods.reNum = Add<Text>(goods.reputationTr.gameObject, "reNum");
            shop.shopItem = new[] { goods.transform, Tile<ShopServiceItem>(prefabs).transform, Tile<ShopGiftItem>(prefabs).transform };
        }

        // A shop tile with its hover area.
        static T Tile<T>(GameObject prefabs) where T : ShopItem
        {
            var tile = Add<T>(prefabs);
            Add<ShopItemEnter>(tile.gameObject, "enter");
            return tile;
        }

        // The market and its panels under VillageUI. Each workshop gets its own level-up popup, craft panel and
        // item trees (the blank-scene rule would hand one object of a script type to every field of that type);
        // the tavern's dialog and the hiring list sit under the objects the code hides.
        static void Market()
        {
            Host.HideAtLoad("wineUI", "weaponUI", "armorUI", "decorationUI", "drugUI", "ratUI", "employUI", "employPay",
                "heroDetails", "levelUp", "upItem", "feedRat", "pickCard");
            var market = Add<MarketUI>(Object.FindObjectOfType<VillageUI>().gameObject, "marketUI").gameObject;
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var wine = Add<WineUI>(market, "wineUI");
            wine.dialogGo = Add<Transform>(wine.gameObject, "dialogGo").gameObject;
            wine.dialog = Add<Text>(wine.dialogGo, "dialog");
            wine.sign = Add<Button>(wine.dialogGo, "sign");
            wine.employ = Add<Button>(wine.dialogGo, "employ");
            wine.leave = Add<Button>(wine.dialogGo, "leave");
            wine.sure = Add<Button>(wine.dialogGo, "sure");
            wine.cancel = Add<Button>(wine.dialogGo, "cancel");
            var employ = Add<EmployUI>(wine.gameObject, "employUI");
            employ.main = Add<Transform>(employ.gameObject, "main");
            employ.content = Add<Transform>(employ.main.gameObject, "content");
            employ.types = Toggles(employ.main.gameObject, "typeT", "Tank", "Output", "Assist");
            employ.typeT = employ.types[0].group;
            var weapon = Add<WeaponUI>(market, "weaponUI");
            weapon.levelUp = Add<FacilityLevelUp>(weapon.gameObject, "levelUp");
            weapon.compound = Compound(weapon.gameObject);
            weapon.wood = Add<Transform>(weapon.gameObject, "wood");
            weapon.woodItem = Tree(weapon.wood.gameObject, "woodItem", 2);
            weapon.iron = Add<Transform>(weapon.gameObject, "iron");
            weapon.ironItem = Tree(weapon.iron.gameObject, "ironItem", 2);
            var armor = Add<ArmorUI>(market, "armorUI");
            armor.levelUp = Add<FacilityLevelUp>(armor.gameObject, "levelUp");
            armor.compound = Compound(armor.gameObject);
            armor.armorItem = new[] { Tree(armor.gameObject, "armorItem[0]", 2), Tree(armor.gameObject, "armorItem[1]", 2) };
            var drug = Add<DrugUI>(market, "drugUI");
            drug.levelUp = Add<FacilityLevelUp>(drug.gameObject, "levelUp");
            drug.compound = Compound(drug.gameObject);
            drug.drugItem = Tree(drug.gameObject, "drugItem", 2);
            var decoration = Add<DecorationUI>(market, "decorationUI");
            decoration.compound = Compound(decoration.gameObject);
            decoration.decorationItem = Tree(prefabs, "decorationItem", 1);
            var rat = Add<RatUI>(market, "ratUI");
            rat.levelUp = Add<FacilityLevelUp>(rat.gameObject, "levelUp");
            rat.types = Toggles(rat.gameObject, "types", "farm", "mine", "fish");
            rat.content = Add<RatContent>(rat.gameObject, "content");
            rat.content.chooses = Toggles(rat.content.gameObject, "chooseT", "1h", "3h", "6h");
            rat.content.chooseT = rat.content.chooses[0].group.transform;
            rat.ratItems = new[] { "farmRat", "mineRat", "fishRat" }.Select(n => Add<RatItem>(rat.gameObject, n)).ToArray();
            var hall = Object.FindObjectOfType<HallUI>();
            hall.collect.gameObject.AddComponent<CollectTimer>().key = "FEATURE_LABEL_COLLECT";
        }

        // Toggles in a group of that name (all may be off).
        static Toggle[] Toggles(GameObject parent, string group, params string[] names)
        {
            var toggleGroup = Add<ToggleGroup>(parent, group);
            toggleGroup.allowSwitchOff = true;
            var toggles = names.Select(n => Add<Toggle>(toggleGroup.gameObject, n)).ToArray();
            foreach (var t in toggles) t.group = toggleGroup;
            return toggles;
        }

        static EquipCompound Compound(GameObject parent)
        {
            var compound = Add<EquipCompound>(parent, "compound");
            compound.compoundItem = Add<CompoundItem>(compound.gameObject, "compoundItem");
            Add<RawImage>(compound.compoundItem.gameObject, "Icon").enabled = false; // nothing chosen yet
            var slots = Add<Transform>(compound.compoundItem.gameObject, "Child").gameObject;
            for (int i = 0; i < 3; i++) Add<MaterialItem>(slots, "material" + i);
            return compound;
        }

        // A gear slot with `depth - 1` levels of two child slots under its "Child".
        static MarketEquipItem Tree(GameObject parent, string name, int depth)
        {
            var item = Add<MarketEquipItem>(parent, name);
            var child = Add<Transform>(item.gameObject, "Child").gameObject;
            for (int i = 0; i < 2 && depth > 1; i++) Tree(child, "slot" + i, depth - 1);
            return item;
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

        // The story panels: a panel's parts sit under its hidden "all", choice buttons alone under their
        // parent (a button's sibling index is its choice).
        static void Story()
        {
            Host.HideAtLoad("plotRandom");
            var plot = Add<PlotUI>(null);
            plot.all = Add<Transform>(plot.gameObject, "all").gameObject;
            plot.all.SetActive(false);
            plot.next = Add<Button>(plot.all, "next");
            Add<PlotRandom>(plot.all, "plotRandom");
            Add<PlotDialog>(plot.all, "plotDialog");
            var last = Add<PlotLast>(plot.all, "plotLast");
            last.selectT = Add<Transform>(last.gameObject, "selectT");
            last.selects = Many<Button>(last.selectT.gameObject, "selects", 5);
            last.taskT = Add<Transform>(last.gameObject, "taskT");
            last.showItemT = Add<Transform>(last.taskT.gameObject, "showItemT");
            last.needItems = Many<NeedItem>(last.showItemT.gameObject, "needItems", 5);
            last.showPointT = Add<Transform>(last.taskT.gameObject, "showPointT");
            last.neenPoint = Add<Text>(last.showPointT.gameObject, "neenPoint");
            last.no = Add<Button>(last.taskT.gameObject, "no");
            last.yes = Add<Button>(last.taskT.gameObject, "yes");

            var special = Add<SpecialPlot>(null);
            special.all = Add<Transform>(special.gameObject, "all").gameObject;
            special.all.SetActive(false);
            special.Name = Add<Text>(special.all, "Name");
            special.content = Add<Text>(special.all, "content");
            special.next = Add<Button>(special.all, "next");
            special.selectT = Add<Transform>(special.all, "selectT");
            special.selects = Many<Button>(special.selectT.gameObject, "selects", 5);
        }

        // The battle: controllers, the grid ("Grid/<column>,<row>"), the HUD at the paths the tutorials look up, the
        // prepare screen (normalCanvas) and the prefabs the battle clones.
        static void CombatTemplate()
        {
            Host.HideAtLoad("all", "ResultUI", "startGo", "resultReward", "setting", "bossGuide", "operateGo", "heroDetails", "bossSkillInfo");
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var cc = Add<Combat.CombatController>(null, "CombatTemplate");
            cc.gameObject.AddComponent<Combat.CheatController>();
            cc.tutorialCanvas = new[] { Tutorial<Guide1Controller>(prefabs, 60), Tutorial<Guide2Controller>(prefabs, 61),
                Tutorial<Guide3Controller>(prefabs, 62), Tutorial<Guide4Controller>(prefabs, 63) };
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
            // The trial prepare screen (trialCanvas): a slot for each hero the battle takes, the five equipment slots.
            var trial = Add<Combat.Trial.PrepareUI>(Add<Transform>(prefabs, "trialCanvas").gameObject, "PrepareUI");
            cc.trialCanvas = trial.transform.parent;
            trial.heroPrefab = Add<Combat.Trial.PreHero>(prefabs, "PreHero");
            trial.heroSelects = Enumerable.Range(0, Combat.CombatController.MAX_HERO).Select(i => Add<Combat.Trial.HeroSelect>(trial.gameObject, $"heroSelects[{i}]")).ToArray();
            trial.equipSelects = Many<EquipSelect>(trial.gameObject, "equipSelects", 5);
            // The enemy preview and the loadout editor (hidden at load), with the prefabs they clone.
            trial.enemyLook = EnemyLook(trial, prefabs, "enemyLook");
            prepare.enemyInfo = EnemyLook(prepare, prefabs, "enemyInfo");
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
            foreach (var (row, slots) in new[] { ("CollageBottom", Combat.CollageController.MAX_SLOT), ("DiscardBottom", 2) })
            {
                var frames = Add<Transform>(collages.gameObject, row).gameObject; // the slot frames under the hand and the store
                for (int i = 0; i < slots; i++)
                    Add<UnityEngine.UI.Image>(frames, i.ToString());
            }
            collages.collagePanel = Add<Transform>(collages.gameObject, "Collages");
            collages.discardBoard = Add<DiscardBoard>(collages.gameObject, "Discards");
            collages.collagePT = Add<Combat.CollageItem>(prefabs, "Collage").transform;
            collages.collagePT.gameObject.AddComponent<Canvas>();
            collages.lockPT = Add<Transform>(prefabs, "Lock");
            Add<Combat.OverTurn>(collages.transform.parent.gameObject, "Over");
            var energy = Add<FightEnergy>(fight.allObject, "Energy");
            energy.skill = energy.gameObject.AddComponent<UnityEngine.UI.Button>(); // a gauge is its own skill button
            var tech = Add<FightTech>(fight.allObject, "Tech");
            tech.skill = tech.gameObject.AddComponent<UnityEngine.UI.Button>();
            var background = Add<Combat.BackgroundUI>(canvas, "BackgroundUI");
            background.heroPT = Idle(Add<Combat.Hero>(prefabs, "Hero"));
            background.heroPT.moveRange = 5; // the tutorials walk heroes five cells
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

        // The enemy preview of a prepare screen (hidden at load): the icon it clones, the two passive skills.
        static Combat.EnemyLook EnemyLook(Component prepare, GameObject prefabs, string name)
        {
            var look = Add<Combat.EnemyLook>(prepare.gameObject, name);
            look.icon = Add<Combat.EnemyLookIcon>(prefabs, "EnemyLookIcon");
            look.firstSkill = Add<UnityEngine.UI.RawImage>(look.gameObject, "firstSkill").gameObject.AddComponent<Combat.EnemyLookSkill>();
            look.secondSkill = Add<UnityEngine.UI.RawImage>(look.gameObject, "secondSkill").gameObject.AddComponent<Combat.EnemyLookSkill>();
            look.gameObject.SetActive(false);
            return look;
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
            Terms(tip.gameObject);
            return tip.gameObject.AddComponent<T>();
        }

        // A tooltip's "Terms" panel with the rows it fills.
        static void Terms(GameObject tip)
        {
            var terms = Add<TermContent>(tip, "Terms").gameObject;
            for (int i = 0; i < 3; i++) Add<Text>(Add<TermItem>(terms, $"term[{i}]").gameObject, "text");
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
            Tips();
            Add<HeroAttr>(null);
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

        // A tutorial prefab, named after its checkpoint: a screen-sized canvas holding the guide T (its panel, pointer,
        // flag and dialog are blank content).
        static Transform Tutorial<T>(GameObject prefabs, int pointId) where T : Component
        {
            var canvas = Add<Canvas>(prefabs, pointId.ToString());
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            canvas.gameObject.AddComponent<T>();
            return canvas.transform;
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
