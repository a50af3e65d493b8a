// Endpoints of the village hub: the mission log.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        void Village()
        {
            // The player's chapters (id, isRead, status) joined with their rows of the chapter table.
            Route("/plot/queryChapter", (p, b) => p.S["chapters"].Select(c =>
            {
                var row = (JObject)Table("chapters").First(t => (int)t["id"] == (int)c["id"]).DeepClone();
                row.Merge(c);
                return row;
            }).ToList());
            Route("/plot/readChapter", (p, b) =>
            {
                p.S["chapters"].First(c => (int)c["id"] == (int)b["id"])["isRead"] = true;
                return null;
            });
        }
    }
}
