/// <summary>
/// 返回码
/// </summary>
public enum Code
{
    //通用码
    success = 1,
    /// <summary>
    /// General failure codes sit at 9999 and from 10000 upward, well apart from success = 1.
    /// </summary>
    network_error = 9999,
    system_error = 10000,
    param_error = 10001,
    token_error = 10002,
    token_empty = 10003,

    // 玩家的状态
    id_not_exist = 20001,
    /// <summary>
    /// Player-state codes share the 200xx range, and account codes below move to 201xx.
    /// </summary>
    id_exist = 20002,
    lack_of_gold = 20003,
    full_of_bag = 20004,
    lack_of_num = 20006,
    top_of_level = 20007,
    lack_of_diamond = 20009,
    not_vip = 20010,

    username_exist = 20101,
    nickname_exist = 20102,
    login_fail = 20103,
    sign_duplicate = 20104,

    // 道具状态
    item_exist = 20201,
    /// <summary>
    /// Item codes use 202xx and facility codes 203xx; the rat-currency codes continue the same
    /// 203xx run.
    /// </summary>
    recipe_erro = 20202,
    num_overflow = 20203,

    //设施
    facility_work = 20301,
    collect_fail = 20302,

    //鼠币状态
    lack_of_rat = 20303,
    feed_item_error = 20304,
    full_of_rat = 20305,

    // 装备相关
    equip_exist = 20405,
    /// <summary>
    /// Equipment codes use 204xx and auction codes 205xx, starting at 20405 and 20501.
    /// </summary>
    last_not_compose = 20406,
    lack_of_level = 20407,

    //拍卖
    auction_not_self = 20501,
    auction_closed = 20502,
    lack_of_auction = 20503,

    cp_not_succeed = 20601,

    /// <summary>
    /// Trial codes use 207xx.
    /// </summary>
    trial_closed = 20701,
    trial_not_join = 20702
}
