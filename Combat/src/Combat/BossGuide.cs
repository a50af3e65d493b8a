/*
 * Fills a panel with five localized boss guide texts when it starts, and hides the panel when its
 * close button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Combat
{
    public class BossGuide : MonoBehaviour
    {
        public Button close;
        public Text text1;
        public Text text2;
        public Text text3;
        public Text text4;
        public Text text5;

        // Start is called before the first frame update
        private void Start()
        {
            close.onClick.AddListener(Close);
            // Start runs only once, so reopening the panel keeps these texts unless SetGuide is
            // called again.
            SetGuide();
        }

        public void SetGuide()
        {
            text1.text = Localizer.GetText("GUIDE_BOSS_1");
            // Unlike the first text, the other four pass through ParseLine.
            text2.text = Localizer.GetText("GUIDE_BOSS_2").ParseLine();
            text3.text = Localizer.GetText("GUIDE_BOSS_3").ParseLine();
            text4.text = Localizer.GetText("GUIDE_BOSS_4").ParseLine();
            text5.text = Localizer.GetText("GUIDE_BOSS_5").ParseLine();
        }
        
        public void Close()
        {
            // Deactivates rather than destroys, so the panel can be shown again.
            gameObject.SetActive(false);
        }
    }
}
