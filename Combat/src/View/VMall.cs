// View models of the mall (goods, services, gifts) and the mail box.
using System;
using System.Collections.Generic;

namespace View
{
    public class MallItem
    {
        public int id;
        public int itemId;
        public int price;
        public Currency currency;
        public PrestigeLevel prestige;
    }

    // price in cents
    public class MallService
    {
        public int id;
        public string name;
        public string desc;
        public int price;
    }

    // startDate <= DateTime.MinValue: no time limit; duration in days; restrict <= 0: no quota.
    public class MallGift
    {
        public int id;
        public string name;
        public int price;
        public int restrict;
        public int hasBuy;
        public DateTime startDate;
        public int duration;
        public GiftContent content;
    }

    public class GiftContent
    {
        public List<RItem> items;
        public int normalBox;
        public int middleBox;
        public int seniorBox;
    }

    public class VMail
    {
        public int id;
        public MailType type;
        public bool isRead;
        public int gold;
        public DateTime createdAt;
        public MailContent content;
        public List<VMailItem> mailItems;
    }

    public class VMailItem
    {
        public int itemId;
        public int num;
    }

    // The text parts of a mail; which are set depends on VMail.type.
    public class MailContent
    {
        public string title;
        public string content;
        public string name;
        public int itemId, num, price, charge, deposit, rank, access;
    }
}
