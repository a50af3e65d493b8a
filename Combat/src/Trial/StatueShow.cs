/*
 * Shows one statue's level as a fill bar and, on hover, a localized description. Each statue works
 * out which one it is from its position among its siblings and posts show and hide tooltip events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Trial
{
    public class StatueShow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Image levelT;
        private int index;
        private int level;

        void Start()
        {
            // The sibling index, read once in `Start`, picks the tooltip key, so reordering the
            // statues in the scene changes which text each one shows.
            index = transform.GetSiblingIndex();
        }

        public void SetData(int value)
        {
            level = value;
            // Each level adds a fifth of the bar, so level 3 fills 0.6 and level 5 fills it
            // completely.
            levelT.fillAmount = 0.2f * value;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            string message = string.Empty;
            // Each statue formats its text with the level and a fixed multiple of it. For example,
            // guard at level 3 passes 3 and 15. An index outside 0 to 5 leaves the message empty.
            switch(index)
            {
                case 0:
                    message = string.Format(Localizer.GetText("TRIAL_STATUEINFO_WAR"), level, 4*level);
                    break;
                case 1:
                    message = string.Format(Localizer.GetText("TRIAL_STATUEINFO_GUARD"), level, 5*level);
                    break;
                case 2:
                    message = string.Format(Localizer.GetText("TRIAL_STATUEINFO_CURE"), level, 2*level);
                    break;
                case 3:
                    message = string.Format(Localizer.GetText("TRIAL_STATUEINFO_ARCANE"), level, 1*level);
                    break;
                case 4:
                    message = string.Format(Localizer.GetText("TRIAL_STATUEINFO_TRIUMPH"), level, 4*level);
                    break;
                case 5:
                    message = string.Format(Localizer.GetText("TRIAL_STATUEINFO_GREED"), level, 8*level);
                    break;
            }
            message = StringExtends.ParseLine(message);
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(2, true, message, null));
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(2, false, string.Empty, null));
        }
    }
}
