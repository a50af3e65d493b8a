/// <summary>
/// Role categories numbered from 1, so the default value 0 matches no member.
/// </summary>
public enum CharacterType
{
    Tank = 1,
    Output = 2,
    Assist = 3
}
