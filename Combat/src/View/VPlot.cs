// View models of the story: plot nodes, their dialogue, tasks and rewards, and the chapter list.
using System.Collections.Generic;

namespace View
{
    // type 1..4; status 2 = accepted; triggerId = NPC or city id.
    public class VPlot
    {
        public int id;
        public int type;
        public int status;
        public int triggerId;
        public List<VMessage> dialog;
        public PlotContent content;
    }

    public class PlotContent
    {
        public VTask task;
        public string lastDialog;
        public PlotReward reward;
        public List<VNext> next;
    }

    // checkpoint > 0: a fight to win; items: what to hand in.
    public class VTask
    {
        public int checkpoint;
        public List<RItem> items;
        public string submitDialog;
        public bool force;
    }

    public class VNext
    {
        public int id;
        public string text;
    }

    // One line of dialogue; id is the hero or NPC who speaks.
    public class VMessage
    {
        public int id;
        public DType type;
        public string msg;
        public int bgId;
    }

    // Ends a plot node; nextId is the choice made (0 = none).
    public class VSuccess
    {
        public int id;
        public int nextId;

        public VSuccess(int id, int nextId)
        {
            this.id = id;
            this.nextId = nextId;
        }
    }

    public class PlotReward
    {
        public int gold;
        public List<RItem> items;
        public int[] heroes;
        public Prestige prestige;
    }

    public class Prestige
    {
        public int oran, zanty, elf, parliament;
    }

    // status 2 = finished.
    public class UserChapter
    {
        public int id;
        public bool isRead;
        public int status;
        public Chapter chapter;
        public List<ChapterContent> plots;
    }

    public class Chapter
    {
        public string title;
        public string desc;
    }

    // type 1: targetId is a city, 2: an NPC.
    public class ChapterContent
    {
        public int type;
        public int targetId;
        public string title;
        public string desc;
        public PlotReward reward;
    }
}
