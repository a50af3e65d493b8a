/*
 * Drives the trial hall, the main screen of a trial run. Each trial-info refresh redraws the tower
 * floors, passives, user name and gold, the six statues, the five equipment slots, the heroes, and
 * the top ranks. If the trial is not open, every section shows its empty state. The buttons start
 * a run, end it, draw the next card, open summoning or the rank list, or go back to the village,
 * and their requests finish by refreshing trial info or opening another panel.
 */
using System.Collections.Generic;
using View;
using UnityEngine;
using UnityEngine.UI;

namespace Trial
{
    public class HallUI : MonoBehaviour
    {
        public Transform passives;
        /// <summary>
        /// Collected from the children of `passives` in `Awake`, so the number of slots follows the
        /// scene hierarchy.
        /// </summary>
        private PassiveShow[] passiveShows;
        public TowerShow[] towerShows;
        public RawImage head;
        public Text Name;
        public Text gold;
        public StatueShow[] statueShows;
        public EquipShow[] equipShows;
        public HeroShow[] heroShows;
        public Transform heros;
        public Button summon;
        public RankShow[] rankShows;
        public RankShow rankeMe;
        public Button rankOpen;
        public Button end;
        public Button next;
        public Button start;
        public Button back;

        void Awake()
        {
            passiveShows = passives.GetComponentsInChildren<PassiveShow>();
            // Slot types follow array order: weapon, armor, drug, then two decoration slots.
            // `SetEquip` fills them in the same order.
            equipShows[0].Type = EquipType.Weapon;
            equipShows[1].Type = EquipType.Armor;
            equipShows[2].Type = EquipType.Drug;
            equipShows[3].Type = EquipType.Decoration;
            equipShows[4].Type = EquipType.Decoration;

            summon.onClick.AddListener(SummonHero);
            rankOpen.onClick.AddListener(Singleton<TrialUI>.Instance.OpenRank);
            start.onClick.AddListener(StartTrial);
            end.onClick.AddListener(EndTrial);
            next.onClick.AddListener(Singleton<TrialUI>.Instance.GetCard);
            back.onClick.AddListener(Back);
            Singleton<EventManager>.Instance.AddListener<TrialInfoEvent>(SetData);
        }

        void Start()
        {

        }

        /// <summary>
        /// The hall draws its sections only when active. The open flag is read once, so every
        /// section agrees on whether the trial is running.
        /// </summary>
        public void SetData(TrialInfoEvent trialInfo)
        {
            if (!gameObject.activeSelf)
                return;
            bool isOpen = Singleton<TrialController>.Instance.IsOpen;
            SetTower(isOpen);
            SetPassive(isOpen);
            SetUser(isOpen);
            SetStatue(isOpen);
            SetEquip(isOpen);
            SetHero(isOpen);
            SetRank();
            ButtonOpen(isOpen);
            Singleton<TrialUI>.Instance.OpenMoney(false);
        }

        /// <summary>
        /// The tower shows one block of floors at a time. Integer division picks the block: floor
        /// 23 gives a `cardFloor` of 2, so the labels start at 21. The first `floorCard.Count`
        /// slots show their finished card, and any card beyond the slot count is not shown. When
        /// the trial is closed or the floor is zero or less, the labels read 1 upward and no cards
        /// appear.
        /// </summary>
        public void SetTower(bool isOpen = true)
        {
            if (!isOpen || Singleton<TrialController>.Instance.floor <= 0)
            {
                for (int i = 0; i < towerShows.Length; i++)
                {
                    int floor = i + 1;
                    towerShows[i].SetData(floor, false, Card.Bonfire);
                }
                return;
            }
            List<Card> floorCard = Singleton<TrialController>.Instance.floorCard;
            int cardFloor = Singleton<TrialController>.Instance.floor / 10;
            int floorNum = 0;
            if (floorCard != null && floorCard.Count > 0)
                floorNum = floorCard.Count;

            for (int i = 0; i < towerShows.Length; i++)
            {
                int floor = cardFloor * 10 + i + 1;
                if (i < floorNum)
                    towerShows[i].SetData(floor, true, floorCard[i]);
                else
                    towerShows[i].SetData(floor, false, Card.Bonfire);
            }
        }

        /// <summary>
        /// The passive bar appears only from floor 30 upward. Slot i shows `passive.current[i]` and
        /// any extra slots are hidden.
        /// </summary>
        public void SetPassive(bool isOpen = true)
        {
            if (!isOpen || Singleton<TrialController>.Instance.floor < 30)
            {
                passives.gameObject.SetActive(false);
                return;
            }
            passives.gameObject.SetActive(true);
            List<int> passive = Singleton<TrialController>.Instance.passive.current;
            int num = passive.Count;
            for (int i = 0; i < passiveShows.Length; i++)
            {
                var passiveShow = passiveShows[i];
                if (i + 1 <= num)
                {
                    passiveShow.SetData(passive[i]);
                }
                else
                {
                    passiveShow.Hide();
                }
            }
        }

        public void SetUser(bool isOpen = true)
        {
            Name.text = GameManager.Instance.User.nickName;
            if (!isOpen)
            {
                // A closed trial shows 0 gold instead of the controller's value.
                gold.text = 0.ToString();
                return;
            }
            gold.text = Singleton<TrialController>.Instance.gold.ToString();
        }

        /// <summary>
        /// The statue values are written in the order war, guard, cure, arcane, triumph, greed.
        /// `StatueShow` picks its tooltip text from its sibling index using that same order, so
        /// this array and the child order must match.
        /// </summary>
        public void SetStatue(bool isOpen = true)
        {
            VStatue statue = Singleton<TrialController>.Instance.statue;
            if (!isOpen || statue == null)
            {
                statueShows[0].SetData(0);
                statueShows[1].SetData(0);
                statueShows[2].SetData(0);
                statueShows[3].SetData(0);
                statueShows[4].SetData(0);
                statueShows[5].SetData(0);
                return;
            }
            statueShows[0].SetData(statue.war);
            statueShows[1].SetData(statue.guard);
            statueShows[2].SetData(statue.cure);
            statueShows[3].SetData(statue.arcane);
            statueShows[4].SetData(statue.triumph);
            statueShows[5].SetData(statue.greed);
        }

        public void SetEquip(bool isOpen = true)
        {
            EquipSuit equipSuit = Singleton<TrialController>.Instance.equips;
            if(!isOpen || equipSuit == null)
            {
                equipShows[0].SetData(0);
                equipShows[1].SetData(0);
                equipShows[2].SetData(0);
                equipShows[3].SetData(0);
                equipShows[4].SetData(0);
                return;
            }
            equipShows[0].SetData(equipSuit.weaponId);
            equipShows[1].SetData(equipSuit.armorId);
            equipShows[2].SetData(equipSuit.drugId);
            equipShows[3].SetData(equipSuit.decorationId1);
            equipShows[4].SetData(equipSuit.decorationId2);
        }

        /// <summary>
        /// Summoning stays enabled only when there are no heroes or the trial is closed. The
        /// disable step sits inside the loop, so an empty `heroShows` array would leave the button
        /// as it was.
        /// </summary>
        public void SetHero(bool isOpen = true)
        {
            List<THero> tHeroes = Singleton<TrialController>.Instance.heroes;
            if (!isOpen || tHeroes == null || tHeroes.Count <= 0)
            {
                summon.interactable = true;
                for (int i = 0; i < heroShows.Length; i++)
                {
                    heroShows[i].Hide();
                }
                return;
            }
            int num = tHeroes.Count;
            for (int i = 0; i < heroShows.Length; i++)
            {
                summon.interactable = false;
                if (i + 1 <= num)
                {
                    heroShows[i].SetData(tHeroes[i]);
                }
                else
                {
                    heroShows[i].Hide();
                }
            }
        }

        /// <summary>
        /// Asks the server for the top 3 entries and fills `rankShows` by position, with entry i
        /// shown as rank i+1. The player's own line is shown only for a positive rank. When the
        /// list comes back empty, the early return leaves that line unchanged.
        /// </summary>
        public void SetRank()
        {
            RankLimit requestCont = new RankLimit();
            requestCont.limit = 3;
            HttpManager.Post(GameConfig.TrialRank, requestCont, (TrialRanks rank) =>
            {
                if (rank == null || rank.list == null || rank.list.Count <= 0)
                {
                    for (int i = 0; i < rankShows.Length; i++)
                    {
                        rankShows[i].SetNull();
                    }
                    return;
                }
                List<TrialRank> list = rank.list;
                int num = list.Count;
                for (int i = 0; i < rankShows.Length; i++)
                {
                    if (i < num)
                        rankShows[i].SetData(i + 1, list[i]);
                    else
                        rankShows[i].SetNull();
                }
                if (rank.rank > 0)
                    rankeMe.SetData(rank.rank, GameManager.Instance.User.nickName, rank.point);
                else
                    rankeMe.SetNull();
            });
        }

        /// <summary>
        /// `end` and `next` appear only during an open trial, and `start` appears only when no
        /// trial is open.
        /// </summary>
        public void ButtonOpen(bool isOpen = true)
        {
            end.gameObject.SetActive(isOpen);
            next.gameObject.SetActive(isOpen);
            start.gameObject.SetActive(!isOpen);
        }

        /// <summary>
        /// 开始尝试
        /// </summary>
        public void StartTrial()
        {
            // The join request is sent only after confirmation. Success triggers a full trial-info
            // refresh, which redraws this hall. For lack_of_num, the note key is built from the
            // code's name in upper case, and other codes show nothing.
            Singleton<TipsManager>.Instance.ShowConfirm(Localizer.GetText("TRIAL_TIP_STARTTRIAL"), null, () => 
            {
                HttpManager.PostWithResp(GameConfig.TrialJoin, null, (Response resp) =>
                {
                    switch (resp.code)
                    {
                        case Code.success:
                            Singleton<TrialController>.Instance.GetTrialInfo();
                            break;
                        case Code.lack_of_num:
                            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                            break;
                    }
                });
            });
        }

        /// <summary>
        /// 召唤英雄
        /// </summary>
        public void SummonHero()
        {
            // Summoning requires an open trial. Otherwise a localized note is shown and the summon
            // panel stays closed.
            if(!Singleton<TrialController>.Instance.IsOpen)
            {
                Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("TRIAL_TIP_OEPNFIRST"));
                return;
            }
            Singleton<TrialUI>.Instance.OpenSummon();
        }

        /// <summary>
        /// 完成尝试
        /// </summary>
        public void EndTrial()
        {
            // After confirmation the finish request is posted. On success the result goes to the
            // reward panel that `OpenReward` returns, and trial_closed shows a note built from the
            // code's name.
            Singleton<TipsManager>.Instance.ShowConfirm(Localizer.GetText("TRIAL_TIP_SURECLEAR"), null, () =>
            {
                HttpManager.PostWithResp<View.Response.Finish>(GameConfig.TrialFinish, null, (Response<View.Response.Finish> resp) =>
                {
                    switch (resp.code)
                    {
                        case Code.success:
                            View.Response.Finish finish = resp.content;
                            Singleton<TrialUI>.Instance.OpenReward().SetShow(finish);
                            break;
                        case Code.trial_closed:
                            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                            break;
                    }
                    
                });
            });
        }

        public void Back()
        {
            Singleton<UIProgress>.Instance.LoadScene("Village");
        }
    }
}
