/*
 * Carries the fetched UserInfo and the caller's type code from VillageController.GetUserInfo to
 * its listeners.
 */
using View;

public class UserInfoEvent : GameEvent
{
    public UserInfoEvent(UserInfo UserInfo,int Type = 0)
    {   
        this.UserInfo = UserInfo;
        this.Type = Type;
    }

    public UserInfo UserInfo { get; private set; }
    public int Type { get; private set; }
}
