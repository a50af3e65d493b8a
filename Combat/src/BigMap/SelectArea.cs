using System.Collections.Generic;
using View;

namespace BigMap
{
    /// <summary>
    /// A map region was selected (with its checkpoints) or deselected; city labels follow it.
    /// </summary>
    public class SelectArea : GameEvent
    {
        public bool isShow;
        public List<Checkpoint> checkpoints;
        public MapArea area;

        public SelectArea(bool isShow, List<Checkpoint> checkpoints = null, MapArea area = null)
        {
            this.isShow = isShow;
            this.checkpoints = checkpoints;
            this.area = area;
        }
    }
}
