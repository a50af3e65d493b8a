// View models of the auction house.
using System.Collections.Generic;

namespace View
{
    public class VAuction
    {
        public int id;
        public int itemId;
        public int num;
        public int val;
    }

    /// <summary>
    /// One page of a paged answer: data holds the rows of that page and totalPage the number of
    /// pages.
    /// </summary>
    public class VPage<T>
    {
        public List<T> data;
        public int totalPage;
    }

    /// <summary>
    /// The two ratios are floats, while the gold amount and every price in this file are whole
    /// ints.
    /// </summary>
    public class VAuctionInfo
    {
        public int guideGold;
        public float chargeRatio;
        public float depositRatio;
    }

    public class VAuctionOn
    {
        public int id;
        public int price;

        public VAuctionOn(int id, int price)
        {
            this.id = id;
            this.price = price;
        }
    }

    // Search of the goods on sale; 0 (or "") leaves a filter out.
    public class VAuctinQuery
    {
        public int page;
        public int minNum, maxNum, minVal, maxVal;
        public Category category;
        public string name;

        /// <summary>
        /// Only the page is set here. The bounds stay 0, category keeps its enum default, and name
        /// stays null rather than the empty string.
        /// </summary>
        public VAuctinQuery(int page)
        {
            this.page = page;
        }
    }
}
