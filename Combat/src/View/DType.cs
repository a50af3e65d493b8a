/*
 * Display kinds numbered from 1, with None at 1 rather than 0.
 */
namespace View
{ 
    public enum DType
    {
        None = 1,
        MyPlayer = 2,
        MyHero = 3,
        OpHero = 4,
        OpNPC = 5
    }
}
