// World map endpoints of the server stand-in: the daily boss state.
using System;

namespace GameServer
{
    public partial class Server
    {
        void WorldMap()
        {
            // Whether a boss was beaten today (server day, UTC+8): a boss win records its day in bossDay.
            Route("/checkpoint/dailySucceed", (p, b) => (string)p.S["bossDay"] == DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd"));
        }
    }
}
