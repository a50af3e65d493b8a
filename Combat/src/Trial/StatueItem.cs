/*
 * Shows one statue as a clickable tile whose fill shows its level and whose hover tip describes
 * it. The statue's identity is its sibling index under its parent, read once in Awake, and that
 * index picks which localized description the tip uses. Clicks are queued as StatueItemClick
 * events. Selection lives in the choose image's enabled flag, which the listener sets.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Trial
{
    public class StatueItem : MonoBehaviour,IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public Image level;

        public Image choose;

        public bool IsChoose
        {
            get
            {
                return choose.enabled;
            }
            set
            {
                choose.enabled = value;
            }
        }

        int index;
        int Level;
        private void Awake()
        {
            // The index is read only once, so reordering siblings after Awake leaves the tip tied
            // to the old position.
            index = this.transform.GetSiblingIndex();

        }
        private void Start()
        {
            IsChoose = false;
        }

        public void SetData(int value)
        {
            // Each level adds a fifth of the bar: level 3 gives 0.6 and level 5 fills it
            // completely. Unity clamps fillAmount to the range 0–1.
            level.fillAmount = 0.2f * value;
            Level = value;
        }

        /// <summary>
        /// 点击
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Singleton<EventManager>.Instance.QueueEvent(new StatueItemClick(this));
            }
        }
        /// <summary>
        /// 鼠标划入弹出显示信息
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerEnter(PointerEventData eventData)
        {
            string text = string.Empty;
            // The description receives the level and the level times a per-statue factor; for
            // example, level 3 at index 1 formats 3 and 15. An index outside 0–5 leaves the text
            // empty.
            switch (index)
            {
                case 0:
                    text = string.Format(Localizer.GetText("TRIAL_STATUEINFO_WAR"), Level, 4 * Level);
                    break;
                case 1:
                    text = string.Format(Localizer.GetText("TRIAL_STATUEINFO_GUARD"), Level, 5 * Level);
                    break;
                case 2:
                    text = string.Format(Localizer.GetText("TRIAL_STATUEINFO_CURE"), Level, 2 * Level);
                    break;
                case 3:
                    text = string.Format(Localizer.GetText("TRIAL_STATUEINFO_ARCANE"), Level, 1 * Level);
                    break;
                case 4:
                    text = string.Format(Localizer.GetText("TRIAL_STATUEINFO_TRIUMPH"), Level, 4 * Level);
                    break;
                case 5:
                    text = string.Format(Localizer.GetText("TRIAL_STATUEINFO_GREED"), Level, 8 * Level);
                    break;
            }
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, true, StringExtends.ParseLine(text), null));
        }
        /// <summary>
        /// 鼠标划出消除显示信息
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerExit(PointerEventData eventData)
        {
            Singleton<EventManager>.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
        }
    }
}
