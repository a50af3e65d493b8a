// View models of the trial (endless abyss): the run, its cards, statues, team, ranks and requests.
using System.Collections.Generic;

namespace View
{
    // Undone: the last run's fight was left unfinished.
    public enum TStatus
    {
        Undone = 1
    }

    public class VUserTrial
    {
        public TStatus status;
        public int gold;
        public int floor;
        public List<Card> floorCard;
        public List<THero> hero;
        public EquipSuit equip;
        public PassiveSkill skill;
        public VStatue statue;
        public VCardContent card;
    }

    // The card being played; eld is the boss map file.
    public class VCardContent
    {
        public Card select;
        public int times;
        public int gold;
        public int collage;
        public int[] monsterIds;
        public string eld;
    }

    public class VStatue
    {
        public int war, guard, cure, arcane, triumph, greed;
    }

    // A hero of a team: hero id, hit points; status 1 = dead (trial) or deployed by default.
    public class THero
    {
        public int id;
        public int hp;
        public int maxHp;
        public int status;

        public THero()
        {
        }

        public THero(int id, int hp, int status)
        {
            this.id = id;
            this.hp = hp;
            this.status = status;
        }
    }

    // Monster passive skill ids in force.
    public class PassiveSkill
    {
        public List<int> current;
    }

    public class TrialRanks
    {
        public List<TrialRank> list;
        public int rank;
        public int point;
        public List<int> hero;
    }

    public class TrialRank
    {
        public string name;
        public int point;
        public List<int> hero;
    }

    public class UseCard
    {
        public int index;

        public UseCard(int index)
        {
            this.index = index;
        }
    }

    public class Prepare
    {
        public int[] uhIds;
        public int[] ueIds;
    }

    public class ChangeEquip
    {
        public int[] ueIds;
    }

    public class RankLimit
    {
        public int limit;
    }

    public class VGameble
    {
        public bool single;
        public int wage;

        public VGameble(bool single, int wage)
        {
            this.single = single;
            this.wage = wage;
        }
    }

    // A won trial fight: its key and the heroes' hit points after it.
    public class TrialPass
    {
        public string key;
        public List<THero> heroes = new List<THero>();

        public TrialPass(string key)
        {
            this.key = key;
        }

        public void AddHero(int id, int hp, int maxHp)
        {
            heroes.Add(new THero(id, hp, hp <= 0 ? 1 : 0) { maxHp = maxHp });
        }
    }
}

namespace View.Request
{
    public class TrialCombat
    {
        public List<int> heroIds;

        public TrialCombat(List<int> heroIds)
        {
            this.heroIds = heroIds;
        }
    }
}

namespace View.Response
{
    public class Finish
    {
        public int gold, step, statue, total;
        public Reward reward;
    }
}
