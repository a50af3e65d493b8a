/*
 * One row in the mail list. SetData writes a localized title, a remaining-days label and an unread
 * dot. Hovering lights a highlight image. A left click marks the mail read on the server and
 * queues a MailEvent that carries this row.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MailItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    private MailUI mailUI;

    public Text title;
    public Text day;
    public Image point;
    public Image on;
    public Image choose;

    public View.VMail Mail { get; private set; }
    public bool IsChoose {
        get => choose.enabled;
        set => choose.enabled = value;
    }

    void Start()
    {
        mailUI =Singleton<UIManager>.Instance.Get<MailUI>();
    }

    public void SetData(View.VMail mail) {
        // Authority mails append the localized type text to their own title; every other type is
        // looked up by the key PANEL_MAIL_TYPE_ plus the upper-cased enum name.
        if (mail.type == View.MailType.Authority) {
            title.text = mail.content.title + Localizer.GetText("PANEL_MAIL_TYPE_AUTHORITY");
        } else {
            title.text = Localizer.GetText("PANEL_MAIL_TYPE_" + mail.type.ToString().ToUpper());
        }
        // The label counts down to 15 days after creation, measured against server time moved back
        // eight hours; a mail created 10 days before that moment leaves a span of about 5 days.
        DateTime deleteTime = mail.createdAt.AddDays(15);
        TimeSpan ts = deleteTime - GameManager.Instance.ServerTime.AddHours(-8);
        day.text = ParseMessage.PraseTimeToDay(ts);
        point.enabled = !mail.isRead;
        // Highlight and selection start off each time the row is filled.
        on.enabled = false;
        IsChoose = false;
        Mail = mail;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(eventData.button == PointerEventData.InputButton.Left) {
            if(!Mail.isRead) {
                HttpManager.Post(GameConfig.UMailRead, new View.VId(Mail.id),() => {
                    Mail.isRead = true;
                    point.enabled = false;
                });
            }
            // The event is queued whether or not the read request has finished.
            Singleton<EventManager>.Instance.QueueEvent(new MailEvent(this));
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        on.enabled = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        on.enabled = false;
    }

    public void Delete()
    {
        DestroyImmediate(gameObject);
    }
}
