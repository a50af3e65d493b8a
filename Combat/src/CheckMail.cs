/*
 * Shows one mail in a detail panel and claims its attachments. SetMail writes the title and body
 * from the mail's type, clears the attachment area, then fills it with one entry per attached item
 * plus a gold entry. The claim button is visible only when there is something to claim. Receive
 * posts the claim for the mail open at click time and updates the mail list from the reply code.
 * Close clears CurrentMail and hides the panel.
 */
using View;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CheckMail : MonoBehaviour
{
    /// <summary>
    /// Looked up in Awake, so it is already set before Start wires the button or any reply arrives.
    /// </summary>
    private MailUI mailUI;
    public Text theme;
    public Text message;
    public Button receive;
    public AwardItem awardItem;
    public Transform awardGold;
    /// <summary>
    /// Parent of the attachment entries; CloseShow empties it.
    /// </summary>
    public Transform content;
    private List<AwardItem> awardItems = new List<AwardItem>();

    public MailItem CurrentMail { get; private set; }

    private void Awake()
    {
        mailUI = Singleton<UIManager>.Instance.Get<MailUI>();
    }

    private void Start()
    {
        receive.onClick.AddListener(Receive);
    }

    public void SetMail(MailItem item)
    {
        // The local `content` below hides this field, so the attachment code refers to the
        // Transform as `this.content`.
        gameObject.SetActive(true);
        CurrentMail = item;
        VMail vMail = item.Mail;
        MailContent content = vMail.content;

        if (vMail.type == MailType.Authority)
        {
            theme.text = content.title + Localizer.GetText("PANEL_MAIL_TYPE_AUTHORITY");
            message.text = content.content + "\n" + Localizer.GetText("PANEL_MAIL_INFO_AUTHORITY");
        }
        else
        {
            // Non-authority mails take their title and body template from keys built from the
            // upper-cased type name. For example, AuctionSell reads "PANEL_MAIL_INFO_AUCTIONSELL".
            theme.text = Localizer.GetText("PANEL_MAIL_TYPE_" + vMail.type.ToString().ToUpper());
            string info = StringExtends.ParseLine(Localizer.GetText("PANEL_MAIL_INFO_" + vMail.type.ToString().ToUpper()));
            if (vMail.type == MailType.AuctionSell)
            {

                VItem vItem = GameManager.Instance.GetItem(content.itemId);
                // The template's placeholders {0}..{4} receive the item name, count, price, charge
                // and deposit, in that order.
                message.text = string.Format(info, vItem.name, content.num, content.price, content.charge, content.deposit);
            }
            else if (vMail.type == MailType.AuctionBuy)
            {
                VItem vItem = GameManager.Instance.GetItem(content.itemId);
                message.text = string.Format(info, vItem.name, content.num, content.price);
            }
            else if (vMail.type == MailType.AuctionOff)
            {
                VItem vItem = GameManager.Instance.GetItem(content.itemId);
                message.text = string.Format(info, vItem.name, content.num);
            }
            else if (vMail.type == MailType.Bag)
            {
                // The access value is appended straight to the key with no separator.
                string text = Localizer.GetText("PANEL_MAIL_ACCESS" + content.access);
                message.text = string.Format(info, text);
            }
            else if (vMail.type == MailType.Trial)
            {
                message.text = string.Format(info, content.rank, content.num);
            }
            else if (vMail.type == MailType.Mall)
            {
                message.text = string.Format(info, content.name);
            }
            else if (vMail.type == MailType.Vip)
            {
                message.text = info;
            }
        }

        // Old entries are removed and the button is hidden first. It reappears only if this mail
        // has items or gold.
        CloseShow();
        if (vMail.mailItems != null && vMail.mailItems.Count > 0)
        {
            for (int i = 0; i < vMail.mailItems.Count; i++)
            {
                VMailItem vMailItem = vMail.mailItems[i];
                AwardItem itemObj = Instantiate(awardItem, this.content);
                itemObj.SetData(vMailItem.itemId, vMailItem.num);
                awardItems.Add(itemObj);
            }
            receive.gameObject.SetActive(true);
        }
        if (vMail.gold > 0)
        {
            // Gold is shown as a separate entry that is not kept in awardItems. CloseShow still
            // removes it because it destroys every child of content.
            Transform gold = Instantiate(awardGold, this.content);
            gold.GetComponentInChildren<Text>().text = vMail.gold.ToString();
            receive.gameObject.SetActive(true);
        }
    }

    public void CloseShow()
    {
        int length = content.childCount;
        if (length > 0)
        {
            // DestroyImmediate detaches the child at once and childCount shrinks, so the loop
            // counts down. With 3 children it destroys indices 2, 1 and then 0.
            for (int i = length - 1; i >= 0; i--)
            {
                DestroyImmediate(content.GetChild(i).gameObject);
            }
        }
        awardItems.Clear();
        receive.gameObject.SetActive(false);
    }

    public void Receive()
    {
        // The reply acts on the mail it was sent for, even if another one is open by then; once
        // that mail is removed (by the reply to an earlier click), a later reply is ignored.
        MailItem mail = CurrentMail;
        HttpManager.PostWithResp(GameConfig.UMailExtract, new VId(mail.Mail.id), (Response resp) =>
        {
            if (mail == null) return;
            switch (resp.code)
            {
                // On success the mail is removed from the list and the panel closes.
                case Code.success:
                    {
                        mailUI.DeleteMail(mail);
                        Close();
                    }
                    break;
                // With a full bag only a tip appears, and the mail stays open so it can be claimed
                // again.
                case Code.full_of_bag:
                    {
                        Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                    }
                    break;
                // The mail is dropped from the list and the tip names mail as the missing thing,
                // but the panel stays open. Any other code does nothing.
                case Code.id_not_exist:
                    {
                        mailUI.DeleteMail(mail);
                        string text = string.Format(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()), Localizer.GetText("GLOBAL_CODEFORMAT_MAIL"));
                        Singleton<TipsManager>.Instance.ShowNote(text);
                    }
                    break;
            }
        });
    }

    public void Close()
    {
        CurrentMail = null;
        gameObject.SetActive(false);
    }
}
