/// <summary>
/// The three damage kinds, numbered 1 to 3 so that 0 is unused.
/// </summary>
public enum DamageType
{
       Physics=1,
       Magic=2,
       Chaos=3

}
