// View models of the account: login, the player's state and heroes, and the small request bodies.
using System;

namespace View
{
    /// <summary>
    /// Login answer: the nickname and the token.
    /// </summary>
    public class VUser
    {
        public string nickName;
        public string token;
    }

    /// <summary>
    /// Every balance and count is a whole int; only the vip time is a DateTime.
    /// </summary>
    public class UserInfo
    {
        public int gold, diamond, auction, capacity, store, seniorStore, bag1, bag2, bag3, bag4;
        public int oran, zanty, elf, parliament;
        public int bronzeMedal, silverMedal, goldMedal, diamondMedal;
        public int normalBox, middleBox, seniorBox, vipBox;
        /// <summary>
        /// A missing value leaves default(DateTime), the minimum date.
        /// </summary>
        public DateTime vipDatetime;
    }

    public class UserFeature
    {
        public bool chapter;
        public bool mail;
    }

    public class VUserHero
    {
        public int id;
        public int heroId;
        public int status;
    }

    /// <summary>
    /// Both strings are kept as given in plain fields; nothing here checks their form.
    /// </summary>
    public class VUserLogin
    {
        public string email;
        public string password;

        public VUserLogin(string email, string password)
        {
            this.email = email;
            this.password = password;
        }
    }

    /// <summary>
    /// confirmPassword and code travel beside the password, and nothing in this class compares
    /// password with confirmPassword.
    /// </summary>
    public class VUserRegist
    {
        public string email;
        public string password;
        public string confirmPassword;
        public string code;

        public VUserRegist(string email, string password, string confirmPassword, string code)
        {
            this.email = email;
            this.password = password;
            this.confirmPassword = confirmPassword;
            this.code = code;
        }
    }

    public class MailCheck
    {
        public string email;
    }

    public class SetNickName
    {
        public string nickName;
    }

    public class FeatureType
    {
        public int type;
    }

    /// <summary>
    /// Has no fields, so it carries no data, and neither does VToken below.
    /// </summary>
    public class HeroQuery
    {
    }

    public class VToken
    {
    }

    /// <summary>
    /// This and the next two classes are single-purpose bodies whose fields are all set by their
    /// constructors.
    /// </summary>
    public class VId
    {
        public int id;

        public VId(int id)
        {
            this.id = id;
        }
    }

    public class VType
    {
        public FacilityType type;

        public VType(FacilityType type)
        {
            this.type = type;
        }
    }

    public class VHeroShow
    {
        public int id;
        public bool show;

        public VHeroShow(int id, bool show)
        {
            this.id = id;
            this.show = show;
        }
    }
}
