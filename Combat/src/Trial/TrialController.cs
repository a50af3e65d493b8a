/*
 * Holds the player's trial state and loads it from the server. Init requests owned equipment,
 * owned heroes and the trial record. GetTrialInfo copies the record's fields into public fields
 * and queues a TrialInfoEvent for listeners. Awake reads the local reward table into awards, keyed
 * by rank, and starts loading the trial music. The summon pickers read userHeroes and userEquips,
 * and TrialUI reads heroes, myTrial and vCard. Requests are asynchronous, so values keep their
 * earlier contents until each callback runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using PathologicalGames;

namespace Trial
{
    /// <summary>
    /// One row of the rank reward table, filled from ReadFile's CSV columns in field order.
    /// </summary>
    public class TrialAwardData
    {
        public int rank;     // 排名（按record排序）
        public int ticket;   // 发放活动券数量
        public int hero;     // 随机英雄数量
        public int lower;    // 初级配件
        public int middle;   // 中级配件
        public int high;     // 高级配件
        public int medal;    // 勇者奖章
        public TrialAwardData() { }
        public TrialAwardData(int rank, int ticket, int hero, int lower, int middle, int high, int medal)
        {
            this.rank = rank;
            this.ticket = ticket;
            this.hero = hero;
            this.lower = lower;
            this.middle = middle;
            this.high = high;
            this.medal = medal;
        }

        public override string ToString()
        {
            return "rank=" + rank +
                "，ticket=" + ticket +
                "，hero=" + hero +
                "，lower=" + lower +
                "，middle=" + middle +
                "，high=" + high +
                "，medal=" + medal;
        }
    }
    /// <summary>
    /// 试炼控制器
    /// </summary>
    public class TrialController : Singleton<TrialController>
    {
        /// <summary>
        /// The pool is looked up by name on each access, so the "Trial" pool must exist before a
        /// picker spawns items.
        /// </summary>
        public static SpawnPool Pool { get { return PoolManager.Pools["Trial"]; } }
        
        public View.VUserTrial myTrial = new View.VUserTrial();
        [HideInInspector]
        public bool IsOpen;
        [HideInInspector]
        public int gold;
        [HideInInspector]
        public int floor;
        [HideInInspector]
        public List<View.Card> floorCard = new List<View.Card>();
        public View.VStatue statue = new View.VStatue();
        public List<View.THero> heroes = new List<View.THero>();
        public View.EquipSuit equips = new View.EquipSuit();
        public View.PassiveSkill passive = new View.PassiveSkill();
        public View.VCardContent vCard = new View.VCardContent();
        public Dictionary<int, TrialAwardData> awards = new Dictionary<int, TrialAwardData>();
        
        public List<View.VUserHero> userHeroes = new List<View.VUserHero>();
        public List<View.VUserEquip> userEquips = new List<View.VUserEquip>();
        
        private const int _MAX_MONSTER = 4;
        
        private void Awake()
        {
            // The table is read synchronously before the music load starts.
            ReadFile();

            Singleton<BundleManager>.Instance.Load<AudioClip>(BundleConfig.AUDIO_MUSIC + "17", music =>
            {
                AudioManager.Instance.PlayMusic(music);
            });
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // The three requests are sent without waiting on each other, so their replies can
            // arrive in any order.
            GetEquip();
            GetHero();
            
            GetTrialInfo();
        }
        //查询试炼信息
        public void GetTrialInfo()
        {
            HttpManager.Post<View.VUserTrial>(GameConfig.TrialQuery, (ut) =>
            {
                // A null reply means no trial is open. myTrial becomes null and gold and floor
                // reset, but floorCard, statue, heroes, equips, passive and vCard keep their
                // earlier values. Listeners get the event with a null Info.
                if (ut == null)
                {
                    // 没有开启试炼
                    IsOpen = false;
                    // 清空
                    myTrial = null;
                    // 之前的状态
                    gold = 0;
                    floor = 0;
                    
                    Singleton<EventManager>.Instance.QueueEvent(new TrialInfoEvent(ut));
                }
                else
                {
                    IsOpen = true;
                    // 获得试炼实体
                    myTrial = ut;
                    // 之前的状态
                    gold = ut.gold;
                    floor = ut.floor;
                    // These take the server's objects directly and replace the defaults.
                    floorCard = ut.floorCard;
                    statue = ut.statue;
                    heroes = ut.hero;
                    equips = ut.equip;
                    passive = ut.skill;
                    vCard = ut.card;
                    
                    Singleton<EventManager>.Instance.QueueEvent(new TrialInfoEvent(ut));
                }
            });
        }
        //查询用户所有装备
        public void GetEquip()
        {
            HttpManager.Post<List<View.VUserEquip>>(GameConfig.EquipQuery, equips =>
            {
                // The list is replaced as a whole. A picker opened before this reply arrives sees
                // the previous list, which starts out empty.
                userEquips = equips;
            });
        }
        //查询用户所有英雄
        public void GetHero()
        {
            HttpManager.Post<List<View.VUserHero>>(GameConfig.HeroQuery, new View.HeroQuery(), heroes =>
            {
                userHeroes = heroes;
            });
        }
        /// <summary>
        /// 通关奖励
        /// </summary>
        public void Pass()
        {
            // 远程调用，发放奖励
            HttpManager.Post(GameConfig.TrialCardPass, () =>
            {
                // 回到试炼大厅
                Singleton<TrialUI>.Instance.OpenHall();
                // The hall is already open when the refreshed info comes back; TrialInfoEvent
                // listeners pick up the new state.
                GetTrialInfo();
            });
        }
        /// <summary>
        /// 读取本地试炼数据配置表
        /// </summary>
        public void ReadFile()
        {
            // Expects a header row, then rows of seven comma-separated integers: rank, ticket,
            // hero, lower, middle, high, medal. For example, "1,5,2,3,1,0,10" becomes awards[1]
            // with ticket 5 and medal 10. int.Parse throws on a non-numeric cell, and Add throws
            // on a repeated rank.
            string filePath = Path.Combine(Application.streamingAssetsPath, "Trial/TrialAward.csv");
            StreamReader _sr = File.OpenText(filePath);
            if (_sr == null)
            {
                Debug.Log("读表为空");
                return;
            }
            _sr.ReadLine();//略过第一行
            while (!_sr.EndOfStream)
            {
                string[] strArray = _sr.ReadLine().Split(',');
                int key = int.Parse(strArray[0]);
                int ticket = int.Parse(strArray[1]);
                int hero = int.Parse(strArray[2]);
                int lower = int.Parse(strArray[3]);
                int middle = int.Parse(strArray[4]);
                int high = int.Parse(strArray[5]);
                int medal = int.Parse(strArray[6]);
                awards.Add(key, new TrialAwardData(key, ticket, hero, lower, middle, high, medal));
            }
            // Close and Dispose both release the same reader.
            _sr.Close();
            _sr.Dispose();
        }
    }
}
