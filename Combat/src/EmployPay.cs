/*
 * Confirmation panel for hiring one hero. SetData stores the chosen item and fills in the prompt
 * text and the ticket cost. Employ then posts a hire request for that hero's id. On success the
 * panel hides itself and tells the cached EmployUI to drop the hero from its list, reselect and
 * refresh tickets; a lack_of_num reply only shows a note.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EmployPay : MonoBehaviour
{
    private EmployUI employUI;
    public Text content;
    public Text ticket;
    public Button employ;
    public Button close;

    public EmployItem CurrentItem
    {
        get;
        private set;
    }

    private void Start()
    {
        // Cached once here because the success callback in Employ uses it to update the hero list.
        employUI = Singleton<UIManager>.Instance.Get<EmployUI>();
        employ.onClick.AddListener(Employ);
        close.onClick.AddListener(Close);
    }

    public void SetData(EmployItem item)
    {
        CurrentItem = item;
        content.text = string.Format(Localizer.GetText("PANEL_EMPLOY_SUREEMPLOY"), item.VHero.name);
        ticket.text = item.VHero.ticket.ToString();
    }

    public void Employ()
    {
        // Depends on SetData having run first, since the request id comes from CurrentItem.
        // Response codes other than the two handled below do nothing.
        HttpManager.PostWithResp(GameConfig.HeroHire, new View.VId(CurrentItem.VHero.id), (resp) =>
        {
            switch (resp.code)
            {
                case Code.success:
                    Close();
                    employUI.heroList.Remove(CurrentItem.VHero);
                    employUI.SelectHero();
                    employUI.GetHeroTickets();
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("PANEL_EMPLOY_SUCCESS"));
                    break;
                case Code.lack_of_num:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_LACK_OF_NUM"));
                    break;
            }
        });
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
