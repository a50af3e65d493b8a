// View models of rewards and of the requests that start and win a checkpoint.
using System.Collections.Generic;

namespace View
{
    public class Reward
    {
        public int gold;
        public List<RItem> items;
        public BoxInfo box;
    }

    public class BoxInfo
    {
        public int normalBox, middleBox, seniorBox, vipBox;
    }

    // A drop picked up in a fight.
    public class EnemyDrop
    {
        public int id;
        public int type;

        public EnemyDrop(int id, int type)
        {
            this.id = id;
            this.type = type;
        }
    }

    // type: the chest taken along (1 normal, 2 high).
    public class StartPoint
    {
        public int id;
        public int type;
    }

    public class PointSuccess
    {
        public int id;
        public string key;
        public BoxInfo box;
        public List<EnemyDrop> drops;

        public PointSuccess(int id, string key)
        {
            this.id = id;
            this.key = key;
        }
    }
}
