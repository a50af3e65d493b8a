/*
 * Shows the player's name, gold and diamonds, refreshed whenever a UserInfoEvent arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using Life;
using View;

namespace Life
{
    public class MyInfo : MonoBehaviour
    {
        public RawImage head;
        public Text Name;
        public Text gold;
        public Text diamond;

        private void Awake()
        {
            // Registered in Awake, before Start sends the request, so the reply's event can't
            // arrive before the listener exists.
            Singleton<EventManager>.Instance.AddListener<UserInfoEvent>(SetInfo);
        }

        private void Start()
        {
            Singleton<VillageController>.Instance.GetUserInfo();
        }

        public void SetInfo(UserInfoEvent infoEvent)
        {
            // The name comes from GameManager's user, not from the event.
            Name.text = GameManager.Instance.User.nickName;
            UserInfo info = infoEvent.UserInfo;
            gold.text = info.gold.ToString();
            diamond.text = info.diamond.ToString();
        }
    }
}
