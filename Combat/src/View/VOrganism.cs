// View models of the combat units (JSON from the hero, monster and boss catalogues).
using System.Collections.Generic;

namespace View
{
    /// <summary>
    /// Stats shared by heroes, monsters and bosses; each subclass adds its own fields.
    /// </summary>
    public class VOrganism
    {
        public int id;
        public string name;
        public int hp;
        public int shield;
        public int attack;
        public int magicPower;
        public int armor;
        public int resistance;
        public DamageType damageType;
    }

    public class VHero : VOrganism
    {
        public VSkill skill;
        public Collage collage;
        /// <summary>
        /// attackRange and moveAttr sit on VHero and VMonster but not on this base, so VBoss has
        /// neither.
        /// </summary>
        public int attackRange;
        public MoveAttr moveAttr;
        public CharacterType mainType;
        public CharacterType secType;
        public int ticket;
    }

    public class VSkill
    {
        public string scriptName;
        public string name;
        public string desc;
        public string passiveName;
        public string passiveDesc;
        /// <summary>
        /// A skill holds an array of Collage, while VHero.collage is a single value.
        /// </summary>
        public Collage[] collage;
        public int energy;
    }

    public class VMonster : VOrganism
    {
        public int attackRange;
        public int move;
        public MoveAttr moveAttr;
        public int firstPassiveId;
        public int secondPassiveId;
        public int level;
    }

    public class VBoss : VOrganism
    {
        public int width;
        public int height;
        public string skin;
        /// <summary>
        /// Organs are full VBoss objects, so each part has its own stats, skills and size, and may
        /// itself hold organs to any depth.
        /// </summary>
        public List<VBoss> organs;
        public List<VBossSkill> skills;
    }

    public class VBossSkill
    {
        public int id;
        public string name;
        public string desc;
        public string animation;
        public string scriptName;
    }

    /// <summary>
    /// Unlike VBossSkill, this carries an int val next to its script name.
    /// </summary>
    public class MonsterPassiveSkill
    {
        public int id;
        public string name;
        public string desc;
        public int val;
        public string scriptName;
    }
}
