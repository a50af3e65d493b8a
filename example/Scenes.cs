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
                "boxUI", "shopUI", "optionsUI", "noticeUI", "userUI", "mask", "batchBuy");
            Host.HideAtLoad(Enumerable.Range(0, 10).Select(i => $"childCities[{i}]").ToArray()); // shown per sub-town
            Add<VillageController>(null);
            var ui = Add<VillageUI>(null);
            var hall = Add<HallUI>(null);
            Add<MyInfo>(hall.gameObject);
            Teach(hall);
            Tips();
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var award = Add<AwardUI>(null);
            Award(award, prefabs);
            Shop(Add<ShopUI>(ui.gameObject, "shopUI"), prefabs);
            Mail(Add<MailUI>(ui.gameObject, "mailUI"), award, prefabs);
            Box(Add<BoxUI>(ui.gameObject, "boxUI"));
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
            var terms = Add<TermContent>(common.gameObject, "Terms").gameObject;
            for (int i = 0; i < 3; i++) Add<Text>(Add<TermItem>(terms, $"term[{i}]").gameObject, "text");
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

        // A new object holding T, named after T unless a name is given.
        static T Add<T>(GameObject parent, string name = null) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }
    }
}
