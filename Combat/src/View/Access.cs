/*
 * Ways of gaining access, numbered from 1, so 0 is not a member.
 */
namespace View
{
    public enum Access
    {
        Checkpoint = 1,
        Farm = 2,
        Ore = 3,
        Fish = 4,
        Shop = 5,
        Research = 6,
        Task = 7
    }
}
