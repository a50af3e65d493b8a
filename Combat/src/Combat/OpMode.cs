/*
 * Combat operation modes, with Normal at 0 as the default value.
 */
namespace Combat
{
    public enum OpMode
    {
        Normal = 0,

        Deploy = 1,
        Move = 2,
        Reform = 3
    }
}
