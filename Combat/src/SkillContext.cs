/*
 * Supplies formula variables from a skill user's stats. ResolveVariable maps the exact upper-case
 * names ATK, POW, MAXHP, HP, ARM and ES to the matching field. Any other name, including a
 * lower-case spelling, evaluates to 0 instead of failing.
 */
using SimpleExpression;

public class SkillContext : IContext
{
    public int atk;
    public int pow;
    public int maxHp;
    public int hp;
    public int es;
    public int arm;

    public float ResolveVariable(string name)
    {
        switch (name)
        {
            case "ATK":
                return atk;
            case "POW":
                return pow;
            case "MAXHP":
                return maxHp;
            case "HP":
                return hp;
            case "ARM":
                return arm;
            case "ES":
                return es;
            default:
                return 0;
        }
    }
}
