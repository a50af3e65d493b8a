/*
 * Four levels numbered 0 to 3, from Apathy up to Esteem.
 */
namespace View
{
    /// <summary>
    /// 好感度等级
    /// </summary>
    public enum PrestigeLevel
    {
        Apathy = 0,
        Amity = 1,
        Respect = 2,
        Esteem = 3
    }
}
