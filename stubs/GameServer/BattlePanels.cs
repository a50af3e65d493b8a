// The endpoints of the battle's prepare screen: the player's equipment and loadout pages, and the supply chests a
// checkpoint's reward chest asks for (data/chests.json: type 1 normal, 2 high; item id and number), paid when the
// fight starts.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        static readonly string[] PageSlots = { "weaponId", "armorId", "drugId", "decorationId1", "decorationId2" };

        void BattlePanels()
        {
            Route("/equipment/setDefaultPage", (p, b) =>
            {
                var page = p.S["equipPages"].FirstOrDefault(g => (int)g["id"] == (int?)b["id"]);
                if (page == null) return new Reply(Codes.id_not_exist);
                foreach (var g in p.S["equipPages"]) g["status"] = g == page ? 1 : 0;
                return null;
            });
            Route("/equipment/updatePage", (p, b) =>
            {
                var page = p.S["equipPages"].FirstOrDefault(g => (int)g["id"] == (int?)b["id"]);
                var ids = b["uEquipIds"].Select(id => (int)id).ToArray();
                JToken Owned(int id) => p.S["equips"].FirstOrDefault(e => (int)e["id"] == id);
                if (page == null || ids.Length != PageSlots.Length || ids.Any(id => id != 0 && Owned(id) == null)) return new Reply(Codes.id_not_exist);
                for (int i = 0; i < ids.Length; i++) page[PageSlots[i]] = ids[i] == 0 ? 0 : (int)Owned(ids[i])["equipId"];
                page["name"] = b["name"];
                return null;
            });
            Route("/checkpoint/queryById", (p, b) => Row("checkpoints", (int?)b["id"] ?? 0) == null ? new Reply(Codes.id_not_exist) : Needs(p, Table("chests")));
        }

        /// <summary>Takes the supplies of the chest type staked on a fight (0: none, as in plot fights).</summary>
        Reply PayChest(Player p, int type)
        {
            var chest = Table("chests").FirstOrDefault(c => (int)c["type"] == type);
            if (chest == null) return type == 0 ? null : new Reply(Codes.param_error);
            return Pay(p, 0, new JArray(chest));
        }
    }
}
