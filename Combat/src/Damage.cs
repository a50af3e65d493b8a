/// <summary>
/// Mutable damage record split into physic, magic and chaos parts, which its methods scale, convert
/// and reduce in place before Final sums them. Flags carry crit, back-attack, shield-use and
/// hit-back options. Setting IsAOE also halves bossLess.
/// </summary>
public class Damage
{
    public float physic;
    public float magic;
    public float chaos;
    public int armorBreak;
    public bool isCrit;
    public bool isBack;
    private bool isAoe;
    public _Vector position;
    public bool canUseSHD = true;
    public bool canHitBack = true;
    public float bossLess = 1;

    public Damage() { }
    public Damage(float physic, float magic = 0, float chaos = 0)
    {
        this.physic = physic;
        this.magic = magic;
        this.chaos = chaos;
    }

    /// <summary>
    /// Setting it false afterwards leaves bossLess at 0.5.
    /// </summary>
    public bool IsAOE { get { return isAoe; } set { isAoe = value; if (value) { bossLess = 0.5f; } } }

    public static Damage newInstance(float value, DamageType type = DamageType.Physics)
    {
        switch (type)
        {
            case DamageType.Physics: return new Damage(value);
            case DamageType.Magic: return new Damage(0, value);
            default: return new Damage(0, 0, value);
        }
    }

    public void Caculate(int arm, int res)
    {
        // arm 50 with armorBreak 10 scales physic by 100/140, and res 100 halves magic; chaos is
        // not reduced.
        physic = physic * 100 / (arm - armorBreak + 100);
        magic = magic * 100 / (res + 100);
    }
    public void SetScale(float scale)
    {
        physic *= scale * 1f;
        magic *= scale * 1f;
        chaos *= scale * 1f;
    }

    public void SetSingleScale(float phyDamagedScale, float magicDamageScale)
    {
        physic *= phyDamagedScale;
        magic *= magicDamageScale;
    }

    public void PhysicToMagic(float scale)
    {
        magic += physic * scale;
        physic *= (1 - scale);
    }

    public void AddSingleDamage(float _physic, float _magic = 0, float _chaos = 0)
    {
        physic += _physic;
        magic += _magic;
        chaos += _chaos;
    }

    /// <summary>
    /// Physic converts before magic: physicS 0.2 on physic 100 moves 20 into chaos.
    /// </summary>
    public void ToChaos(float physicS, float magicS)
    {
        chaos += physicS * physic;
        physic *= (1 - physicS);
        chaos += magicS * magic;
        magic *= (1 - magicS);
    }

    public float Final()
    {
        return physic + magic + chaos;
    }

    /// <summary>
    /// Shallow copy, so the position object is shared with the original.
    /// </summary>
    public Damage Clone() { return MemberwiseClone() as Damage; }
}
