/*
 * Confirmation panel for raising a bag's level. SetData shows it with a price message, confirm
 * hands the level to BagUI, and cancel hides it. Start caches the BagUI, so Sure relies on Start
 * having run.
 */
using UnityEngine;
using UnityEngine.UI;
using View;

public class BagLevelUp : MonoBehaviour
{
    private BagUI bagUI;
    public BagLevel Level { get; private set; }
    public Text tips;
    public Button cancel;
    public Button sure;

    private void Start()
    {
        bagUI = Singleton<UIManager>.Instance.Get<BagUI>();
        cancel.onClick.AddListener(Close);
        sure.onClick.AddListener(Sure);
    }

    public void SetData(BagLevel level)
    {
        gameObject.SetActive(true);
        Level = level;
        tips.text = GetPrice();
    }

    private string GetPrice()
    {
        string tip = string.Empty;
        // A level outside 0 to 6 matches no case and leaves the tip empty.
        switch (Level.Level)
        {
            case 0:
                tip = string.Format(Localizer.GetText("PANEL_BAG_BAGLEVELUP0").ParseLine(), 2000);
                break;
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                // Doubles from 500 per level: level 1 gives 500, level 3 gives 2000, level 5 gives
                // 8000.
                float price = 500 * Mathf.Pow(2, Level.Level - 1);
                tip = string.Format(Localizer.GetText("PANEL_BAG_BAGLEVELUP").ParseLine(), Level.Level, price);
                break;
            case 6:
                tip = string.Format(Localizer.GetText("PANEL_BAG_BAGLEVELUP").ParseLine(), Level.Level, 8000);
                break;
        }
        return tip;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Sure()
    {
        bagUI.BagLevelUp(Level);
    }
}
