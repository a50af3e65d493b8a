// View models of the village facilities and the rat union (gathering sites).
using System.Collections.Generic;

namespace View
{
    public class VUFacility
    {
        public int smithy;
        public int leather;
        public int gold;
    }

    /// <summary>
    /// Cost of one level: a gold sum plus UItem rows, each carrying id, num and have.
    /// </summary>
    public class VFacilityLevel
    {
        public int gold;
        public List<UItem> items;
    }

    // One gathering site; status 2 = collecting, leftTime in seconds.
    public class VCollect
    {
        public int level;
        public int num;
        public int status;
        /// <summary>
        /// leftTime is in seconds; the status value 2 marks collecting, as the comment above says.
        /// </summary>
        public int leftTime;
    }

    /// <summary>
    /// One VCollect per site under its own field, plus totalNum and leftNum as whole counts.
    /// </summary>
    public class RatUnion
    {
        public VCollect farm;
        public VCollect mine;
        public VCollect fish;
        public int totalNum;
        public int leftNum;
    }

    /// <summary>
    /// Request body whose three values are all set by the constructor; timeCode is a code, not a
    /// duration.
    /// </summary>
    public class SCollect
    {
        public FacilityType type;
        public int num;
        public int timeCode;

        public SCollect(FacilityType type, int num, int timeCode)
        {
            this.type = type;
            this.num = num;
            this.timeCode = timeCode;
        }
    }

    public class FeedRat
    {
        public int id;
        public FacilityType type;

        public FeedRat(int id, FacilityType type)
        {
            this.id = id;
            this.type = type;
        }
    }
}
