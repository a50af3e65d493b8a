/// <summary>
/// Uses the same 1 to 3 numbering as DamageType and adds Cure as 4.
/// </summary>
public enum FormulaType
{
    Physics = 1,
    Magic = 2,
    Chaos = 3,
    Cure = 4
}
