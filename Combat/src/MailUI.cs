/*
 * Lists the player's mail from a server query as alternating separator and item rows under one
 * parent, and lets the player select one mail at a time or claim them all. Selection arrives
 * through MailEvent and switches the CheckMail panel between showing a mail and closed. Claiming
 * all runs a coroutine that posts one extract request per row, waits for each reply, and removes
 * rows that succeed or no longer exist. Enabling the panel rebuilds the list, and disabling it
 * clears the list and selection and requests fresh user info for the village.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using View;

public class MailUI : BaseUI
{
    public MailItem CurrentMail { get; private set; }

    public Button receiveAll;
    public Transform parent;
    public MailItem mail;
    public Transform line;
    public CheckMail check;
    public Transform tips;
    public Toggle tipToggle;
    public Button close;

    private void Awake()
    {
        close.onClick.AddListener(Close);
        receiveAll.onClick.AddListener(ReceiveAll);
        tipToggle.onValueChanged.AddListener(isOpen =>
        {
            tips.DOScale(isOpen ? 1 : 0, 0.2f);
            if (!isOpen) Singleton<TipsManager>.Instance.RemoveUITip();
        });

        Singleton<EventManager>.Instance.AddListener<MailEvent>(OpenMail, true);
    }

    private void Start()
    {
        // The first time the panel starts, the tip toggle is opened and marked, and the flag is
        // saved as false so later starts skip this.
        UIFirstData firstData = GameManager.Instance.ReadData<UIFirstData>("MailFirst");
        if (firstData.isFirst)
        {
            tipToggle.isOn = true;
            Singleton<TipsManager>.Instance.AddUITip(tipToggle.transform);
            GameManager.Instance.SaveData("MailFirst", new UIFirstData(false));
        }
    }

    private void OnEnable()
    {
        PostMail();
    }

    public void PostMail()
    {
        Delete();

        HttpManager.Post<List<VMail>>(GameConfig.UMailQuery, mails =>
        {
            if (mails == null || mails.Count <= 0) return;
            // Rows come out as line, item, line, item, ..., line; two mails give five children,
            // and DeleteMail relies on this layout.
            for (int i = 0; i < mails.Count; i++)
            {
                Instantiate(line, parent);
                MailItem item = Instantiate(mail, parent);
                item.SetData(mails[i]);
            }

            Instantiate(line, parent);
        });
    }

    public void OpenMail(MailEvent mailEvent)
    {
        MailItem item = mailEvent.Mail;
        // Clicking with nothing selected selects the mail, clicking the selected mail again
        // deselects it and closes the view, and clicking another mail moves the selection to it.
        if (CurrentMail == null)
        {
            item.IsChoose = true;
            CurrentMail = item;

            check.SetMail(item);
        }
        else if (CurrentMail == item)
        {
            item.IsChoose = false;
            CurrentMail = null;

            check.Close();
        }
        else
        {
            CurrentMail.IsChoose = false;
            item.IsChoose = true;
            CurrentMail = item;

            check.SetMail(item);
        }
    }

    public void DeleteMail(MailItem item)
    {
        // An item's separator sits at its sibling index plus one. Once only the leading separator
        // is left, it is removed too, and DestroyImmediate keeps childCount current for that
        // check.
        int index = item.transform.GetSiblingIndex() + 1;
        GameObject line = parent.GetChild(index).gameObject;
        item.Delete();
        DestroyImmediate(line);
        if (parent.childCount <= 1) DestroyImmediate(parent.GetChild(0).gameObject);
    }

    public void ReceiveAll()
    {
        check.Close();
        // Off until the run ends, so a second press does not claim the same rows again.
        receiveAll.interactable = false;
        MailItem[] items = parent.GetComponentsInChildren<MailItem>();
        StartCoroutine(OpenMail(items));
    }

    public IEnumerator OpenMail(MailItem[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            MailItem mailItem = items[i];
            bool isGet = false;
            bool isBreak = false;
            HttpManager.PostWithResp(GameConfig.UMailExtract, new VId(mailItem.Mail.id), resp =>
            {
                switch (resp.code)
                {
                    case Code.success:
                        DeleteMail(mailItem);
                        break;
                    case Code.full_of_bag:
                        Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                        isBreak = true;
                        break;
                    case Code.id_not_exist:
                        DeleteMail(mailItem);
                        string note = string.Format(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()), Localizer.GetText("GLOBAL_CODEFORMAT_MAIL"));
                        Singleton<TipsManager>.Instance.ShowNote(note);
                        isBreak = true;
                        break;
                }

                isGet = true;
            });
            // Requests go one at a time: each waits for its reply, a full bag or a missing mail
            // stops the run, and any other code moves on after a half-second pause.
            yield return new WaitUntil(() => isGet);
            if (isBreak) break;
            yield return new WaitForSeconds(0.5f);
        }
        receiveAll.interactable = true;
    }

    public void Delete()
    {
        // Walking from the last child keeps the remaining children's indices valid while each one
        // is destroyed at once.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(parent.GetChild(i).gameObject);
        }
    }

    private void OnDisable()
    {
        Delete();
        CurrentMail = null;
        check.Close();
        tipToggle.isOn = false;
        // Closing stops a claiming run, so its button is on again at the next open.
        receiveAll.interactable = true;

        Singleton<Life.VillageController>.Instance.GetUserInfo(0);
        Singleton<VillageUI>.Instance.OpenMask(false);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
