using UnityEngine;
using System;

/// <summary>
/// 客户端系统配置
/// </summary>
public static class GameConfig
{
    #region 通讯相关配置
    /// <summary> 当前环境 </summary>
    public static Environment Env = Environment.Prod;


    /// <summary>游戏服务器相关地址 </summary>
    public static string ServerUrl = "http://192.168.2.101:3000";

    #region 用户信息地址
    /// <summary> 用户登录 </summary>
    public static string UserLogin = "/user/login";
    /// <summary> 用户注册</summary>
    public static string UserRegist = "/user/regist";
    /// <summary> 用户信息查询 </summary>
    public static string UserInfo = "/user/queryInfo";
    /// <summary> 用户邮箱验证激活 </summary>
    public static string UserEmailValidate = "/user/emailValidate";
    /// <summary> 用户昵称设置 </summary>
    public static string UserSetNickName = "/user/setNickName";
    /// <summary> 用户签名 </summary>
    public static string UserSign = "/user/sign";
    // <summary> 用户特征查询</summary>
    public static string UserQueryFeature = "/user/queryFeature";
    // <summary> 用户特征观察</summary>
    public static string UserViewFeature = "/user/viewFeature";
    #endregion

    #region 物品相关地址
    /// <summary> 捡取物品 </summary>
    public static string ItemGet = "/item/get";
    /// <summary> 移动物品 </summary>
    public static string ItemMove = "/item/move";
    /// <summary> 销毁物品 </summary>
    public static string ItemRecycle = "/item/recycle";
    /// <summary> 查询物品 背包、箱子、物品栏 </summary>
    public static string ItemQuery = "/item/query";
    /// <summary> 整理背包 </summary>
    public static string ItemOrderBag = "/item/orderBag";
    /// <summary> 扩充背包 </summary>
    public static string ItemUpBag = "/item/upBag";
    /// <summary> 查询物品可合成配方 </summary>
    public static string ItemQueryRecipe = "/item/queryRecipe";
    /// <summary> 获取合成配方信息 </summary>
    public static string ItemGetRecipe = "/item/getRecipe";
    /// <summary> 合成配方 </summary>
    public static string ItemCompose = "/item/compose";
    /// <summary> 获取配方</summary>
    public static string ItemRecipe = "/item/recipe";
    /// <summary> 统计物品数量 </summary>
    public static string ItemSum = "/item/sum";

    /// <summary> 打开礼包</summary>
    public static string ItemOpenBox = "/item/openBox";
    #endregion

    #region 商城相关地址
    /// <summary> 查询商城物品</summary>
    public static string MallQuery = "/mall/query";
    /// <summary> 购买商城物品</summary>
    public static string MallBuyItem = "/mall/buyItem";
    /// <summary> 购买商城礼包</summary>
    public static string MallBuyGift = "/mall/buyGift";
    /// <summary> 购买服务</summary>
    public static string MallBuyService = "/mall/buyService";
    #endregion

    #region 邮件相关地址
    /// <summary> 查询邮件</summary>
    public static string UMailQuery = "/mail/query";
    /// <summary> 阅读邮件</summary>
    public static string UMailRead = "/mail/setRead";
    /// <summary> 提取邮件附件物品</summary>
    public static string UMailExtract = "/mail/extract";
    #endregion

    #region 挂卖所相关地址
    /// <summary> 物品锁定</summary>
    public static string AuctionGetLock = "/auction/getLock";
    /// <summary> 物品摄一摄</summary>
    public static string AuctionGetInfo = "/auction/getInfo";
    /// <summary> 挂卖所查询 </summary>
    public static string AuctionQuery = "/auction/query";
    /// <summary> 上架的物品查询 </summary>
    public static string AuctionQueryOn = "/auction/queryOn";
    /// <summary> 上架 </summary>
    public static string AuctionOn = "/auction/on";
    /// <summary> 下架 </summary>
    public static string AuctionOff = "/auction/off";
    /// <summary> 购买 </summary>
    public static string AuctionPurchase = "/auction/purchase";
    #endregion

    #region 关卡相关地址
    /// <summary> 查询副本 </summary>
    public static string CheckpointGet = "/checkpoint/get";
    /// <summary> 查询地图 </summary>
    public static string CheckpointQuery = "/checkpoint/query";
    /// <summary> 通关副本</summary>
    public static string CPSuccess = "/checkpoint/success";
    // <summary> 通过Id查询副本</summary>
    public static string CPQueryInfo = "/checkpoint/queryById";
    // <summary> 今日副本完成情况</summary>
    public static string CPDailySucceed = "/checkpoint/dailySucceed";
    // <summary> 请求关卡战斗</summary>
    public static string StartCombat = "/checkpoint/startCombat";
    #endregion

    #region 装备相关地址
    /// <summary> 查询装备 </summary>
    public static string EquipGet = "/equipment/get";
    /// <summary> 查看装备关联装备</summary>
    public static string EquipRelationQuery = "/equipment/queryRelation";
    /// <summary> 装备查询 </summary>
    public static string EquipQuery = "/equipment/query";
    /// <summary> 查询装备页</summary>
    public static string EquipQueryPage = "/equipment/queryPage";
    /// <summary> 修改装备 </summary>
    public static string EquipUpdatePage = "/equipment/updatePage";
    /// <summary> 查询装备可合成列表</summary>
    public static string EquipComposeQuery = "/equipment/queryCompose";
    /// <summary> 合成装备</summary>
    public static string EquipCompose = "/equipment/compose";
    /// <summary> 设置为默认装备</summary>
    public static string EquipSetDefautPage = "/equipment/setDefaultPage";
    #endregion

    #region 设施相关地址
    /// <summary> 查询设施 </summary>
    public static string FacilityQuery = "/facility/query";
    /// <summary> 查询采集老鼠联盟的各项信息</summary>
    public static string RatUnionQuery = "/facility/queryRatUnion";
    /// <summary> 开始采集</summary>
    public static string CollectStart = "/facility/startCollect";
    /// <summary> 结束采集</summary>
    public static string CollectEnd = "/facility/endCollect";
    /// <summary> 查询升级项 </summary>
    public static string FacilityUpQuery = "/facility/queryLevelUp";
    /// <summary> 设施升级 </summary>
    public static string FacilityLevelUp = "/facility/levelUp";
    /// <summary> 设施老鼠喂养 </summary>
    public static string RatFeed = "/facility/feed";
    /// <summary> 设施老鼠招募</summary>
    public static string FacilityBuyRat = "/facility/buyRat";
    #endregion

    #region 基础数据查询
    /// <summary> 查询服务器时间 </summary>
    public static string GetTime = "/basic/getTime";
    /// <summary> 查询名词解释</summary>
    public static string TermQuery = "/basic/queryTerm";
    /// <summary> 查询怪物</summary>
    public static string MonsterQuery = "/basic/queryMonster";
    /// <summary> 查询Boss</summary>
    public static string BossQuery = "/basic/queryBoss";
    /// <summary> 查询Buff</summary>
    public static string BuffQuery = "/basic/queryBuff";
    /// <summary> 查询城市</summary>
    public static string CityQuery = "/basic/queryCity";
    /// <summary> 查询NPC</summary>
    public static string NpcQuery = "/basic/queryNPC";
    /// <summary> 查询表情</summary>
    public static string ChartletQuery = "/basic/queryChartlet";
    /// <summary> 查询怪物被动技能</summary>
    public static string MonsterPassiveSkillQuery = "/basic/queryMonsterPassiveSkill";
    #endregion

    #region 剧情查询相关地址
    /// <summary> 查询剧情/支线 </summary>
    public static string PlotQuery = "/plot/query";
    /// <summary> 接受剧情 </summary>
    public static string PlotAccept = "/plot/accept";
    /// <summary> 完成剧情 </summary>
    public static string PlotSuccess = "/plot/success";
    /// <summary> 查询剧情章节区间 </summary>
    public static string QueryChapter = "/plot/queryChapter";
    /// <summary> 查看已读章节 </summary>
    public static string ReadChapter = "/plot/readChapter";
    #endregion

    #region 英雄相关地址
    /// <summary> 查询 英雄 </summary>
    public static string HeroGet = "/hero/get";
    /// <summary> 更换默认展示英雄 </summary>
    public static string HeroShow = "/hero/show";
    /// <summary> 查询 雇佣所英雄列表 </summary>
    public static string HeroQuery = "/hero/query";
    /// <summary> 雇佣英雄 </summary>
    public static string HeroHire = "/hero/hire";
    #endregion

    #region 试炼相关地址
    /// <summary>查询试炼 </summary>
    public static string TrialQuery = "/trial/query";
    /// <summary>试炼开始 </summary>
    public static string TrialPrepare = "/trial/prepare";
    /// <summary>试炼-抽牌 </summary>
    public static string TrialCardDraw = "/trial/card/draw";
    /// <summary>试炼-选牌 </summary>
    public static string TrialCardSelect = "/trial/card/select";
    /// <summary>试炼-卡牌-赌博 </summary>
    public static string TrialGamble = "/trial/card/gamble";
    /// <summary>试炼-卡牌-萨满战咒 </summary>
    public static string TrialShaman = "/trial/card/shaman";
    /// <summary>试炼-卡牌-节日 </summary>
    public static string TrialFete = "/trial/card/fete";
    /// <summary>试炼-卡牌-阅兵 </summary>
    public static string TrialMilitary = "/trial/card/military";
    /// <summary>试炼-卡牌-神抑 </summary>
    public static string TrialDivine = "/trial/card/divine";
    /// <summary>试炼-卡牌-选择跳过 </summary>
    public static string TrialCardPass = "/trial/card/pass";
    /// <summary>完成试炼 </summary>
    public static string TrialFinish = "/trial/finish";
    /// <summary>试炼/迷宫 报名 </summary>
    public static string TrialJoin = "/trial/join";
    /// <summary>试炼/迷宫 查看 </summary>
    public static string TrialPass = "/trial/pass";
    /// <summary>试炼/迷宫 排行榜 </summary>
    public static string TrialRank = "/trial/rank";
    /// <summary>试炼/迷宫 战斗 </summary>
    public static string TrialCombat = "/trial/combat";


    #endregion

    #region steam 相关
    /// <summary> steam登录</summary>
    public static string SteamLogin = "/steam/login";
    /// <summary> steam初始化交易</summary>
    public static string SteamInitTxn = "/steam/initTxn";
    /// <summary> steam完成交易</summary>
    public static string SteamFinalizeTxn = "/steam/finalizeTxn";
    #endregion


    /// <summary>添加物品：Get的子类，带有数量 </summary>
    public static string ItemAdd = "/item/add";

    /// <summary> 忘记密码页面</summary>
    public static string ForgetPassWord = "www.baidu.com";
    /// <summary> 用户协议页面</summary>
    public static string ReadPact = "www.baidu.com";
    #endregion

    /// <summary>
    /// Declared const, so the value is compiled into every caller. Unlike the static string fields
    /// above, it cannot be reassigned at run time.
    /// </summary>
    public const float MOVE_TIME = 0.2f;

    /// <summary>
    /// Also const and fixed at compile time. Changing it needs a rebuild of every caller that reads
    /// it.
    /// </summary>
    public const float FLEW_TIME = 0.1f;

    /// <summary>
    /// 试炼英雄的个数
    /// </summary>
    public const int TRIAL_HERO_NUM = 10;
}
