/// <summary>
/// Hero panel of the village; VillageUI only opens it. Its content comes with a later issue.
/// </summary>
public class HeroUI : BaseUI
{
}
