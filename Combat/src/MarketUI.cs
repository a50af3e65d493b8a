/*
 * Market hub with one button per shop sub-panel. Each button only activates its sub-panel, and
 * that panel's own enable logic loads its data; for DrugUI this is OnEnable. The close button
 * hides the hub itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketUI : BaseUI
{
    public Button wine;
    public WineUI wineUI;

    public Button weapon;
    public WeaponUI weaponUI;
    public Button armor;
    public ArmorUI armorUI;

    public Button decoration;
    public DecorationUI decorationUI;

    public Button drug;
    public DrugUI drugUI;
    public Button ratUnion;
    public RatUI ratUI;
    public Button close;

    /// <summary>
    /// Each of the six shop buttons maps to one Open method below, and close maps to Close.
    /// </summary>
    void Start()
    {
        weapon.onClick.AddListener(OpenWeapon);
        armor.onClick.AddListener(OpenArmor);
        drug.onClick.AddListener(OpenDrug);
        decoration.onClick.AddListener(OpenDecoration);
        wine.onClick.AddListener(OpenWine);
        ratUnion.onClick.AddListener(OpenRatUnion);

        close.onClick.AddListener(Close);
    }

    public void OpenWeapon()
    {
        weaponUI.gameObject.SetActive(true);
    }

    public void OpenArmor()
    {
        armorUI.gameObject.SetActive(true);
    }

    public void OpenDrug()
    {
        drugUI.gameObject.SetActive(true);
    }

    public void OpenDecoration()
    {
        decorationUI.gameObject.SetActive(true);
    }

    public void OpenWine()
    {
        wineUI.gameObject.SetActive(true);
    }
    public void OpenRatUnion()
    {
        ratUI.gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
