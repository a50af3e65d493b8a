/*
 * Runs an auction panel with buy and sell tabs, a gold readout and a close button. Each toggle
 * shows or hides its own sub-panel, user info events refresh gold and the sell grid count, and
 * hiding the panel resets it to the buy tab.
 */
using UnityEngine;
using UnityEngine.UI;
using View;
using S = Singleton<AhUI>;
public class AhUI : BaseUI
{


    public AhBuy ahBuy;
    public AhSell ahSell;
    public Toggle buyT;
    public Toggle sellT;
    public Text gold;
    public Button close;

    private void Awake()
    {
        buyT.onValueChanged.AddListener((isOpen) =>
        {
            ahBuy.gameObject.SetActive(isOpen);
        });
        sellT.onValueChanged.AddListener((isOpen) =>
        {
            ahSell.gameObject.SetActive(isOpen);
        });
        close.onClick.AddListener(Close);

        Singleton<EventManager>.Instance.AddListener<UserInfoEvent>(SetGold, true);
    }



    void Start()
    {
        
    }


    public void SetGold(UserInfoEvent playerInfo)
    {
        // Events that arrive while the panel is hidden are dropped, so it keeps its old values
        // until the next event.
        if (!gameObject.activeSelf)
        {
            return;
        }
        var data = playerInfo.UserInfo;
        gold.text = data.gold.ToString();
        ahSell.GridNum = data.auction;
    }

    private void OnDisable()
    {
        ahBuy.OnDisable();
        // Setting isOn fires the toggle listeners, so the sub-panels switch to match.
        buyT.isOn = true;
        sellT.isOn = false;
        // The mask is turned off only when the bag panel is not showing.
        if (!Singleton<VillageUI>.Instance.bagUI.gameObject.activeSelf)
        {
            Singleton<VillageUI>.Instance.OpenMask(false);
        }
    }

    public void Close()
    {
        // Deactivating runs OnDisable, which resets the tabs.
        gameObject.SetActive(false);
    }
}
