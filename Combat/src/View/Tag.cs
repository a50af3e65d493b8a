/*
 * Label values numbered 1 to 7, starting with Oran.
 */
namespace View
{
    /// <summary>
    /// 对应featureLabel.json
    /// </summary>
    public enum Tag
    {
        Oran = 1,
        Zanty = 2,
        Elf = 3,
        Crystal = 4,
        Grocery = 5,
        Providence = 6,
        Mystery = 7
    }
}
