/*
 * Mail categories numbered 1 to 8.
 */
namespace View
{
    public enum MailType
    {
        AuctionSell = 1,
        AuctionBuy = 2,
        AuctionOff = 3,
        Bag =4,
        Trial =5,
        Mall=6,
        Vip=7,
        Authority = 8
    };
}
