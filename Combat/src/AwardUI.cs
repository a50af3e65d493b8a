/*
 * Fills a reward panel whenever an AwardEvent arrives, after subscribing in Awake. Hero rewards
 * get a page of their own, and its sure button clears the panel and shows the items, prestige,
 * boxes and gold through SetCommon, or closes at once and runs the callback if there are none.
 * Without heroes the common rewards are shown directly. Each Set method instantiates prefab copies
 * under content or reputationTr and reports whether it added anything. ReSet destroys those copies
 * and drops the button's listeners, and Close also hides the panel and asks the village controller
 * for user info.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AwardUI : MonoBehaviour
{
    public GameObject all;
    public Text title;
    public GameObject heroTip;
    public Transform content;
    public AwardItem awardItem;
    public AwardHero awardHero;
    public AwardBox awardBox;
    public Transform awardGold;
    public Transform reputationTr;
    public AwardReputation awardReputation;
    public Button sure;

    public void Awake ()
    {
        EventManager.Instance.AddListener<AwardEvent> (SetAward);
    }

    public void Start ()
    {

    }

    public void SetAward (AwardEvent award)
    {
        all.SetActive (true);

        if (award.heroes != null && award.heroes.Length > 0)
        {
            title.text = Localizer.GetText ("GLOBAL_LABEL_GETHERO");
            heroTip.SetActive (true);
            SetHeroes (award.heroes);
            // The listener captures award, so the second page is built from the same event when
            // the button is pressed.
            sure.onClick.AddListener (() =>
            {
                // ReSet runs before SetCommon so the hero icons and this listener are gone before
                // the item page adds its own Close and callback listeners.
                ReSet ();
                if (SetCommon (award))
                {
                    SetAction (award.action);
                    title.text = Localizer.GetText ("GLOBAL_LABEL_GETITEM");
                }
                else
                {
                    // With nothing beyond heroes, Close and the callback run at once instead of
                    // showing an empty item page.
                    Close ();
                    award.action?.Invoke ();
                }
            });
        }
        else
        {
            // The SetCommon result is not checked here, so the panel opens even when it adds
            // nothing.
            SetCommon (award);
            SetAction (award.action);
            title.text = Localizer.GetText ("GLOBAL_LABEL_GETITEM");
        }

    }

    /// <summary>
    /// Every setter runs regardless of earlier results, so all categories get built. The result is
    /// true if at least one of them added something.
    /// </summary>
    public bool SetCommon (AwardEvent award)
    {
        bool isHave = false;
        if (SetItems (award.items) == true) isHave = true;

        if (SetPrestige (award.prestige) == true) isHave = true;

        if (SetBoxes (award.box) == true) isHave = true;

        if (SetGold (award.gold) == true) isHave = true;


        return isHave;
    }

    bool SetGold (int gold)
    {
        // Zero or negative gold adds nothing and returns false.
        if (gold <= 0) return false;

        Transform gItem = Instantiate (awardGold, content);
        gItem.GetComponentInChildren<Text> ().text = gold.ToString ();

        return true;
    }

    bool SetItems (List<View.RItem> items)
    {
        // A null or empty list counts as no items.
        if (items == null || items.Count <= 0) return false;

        for (int i = 0; i < items.Count; i++)
        {
            AwardItem item = Instantiate (awardItem, content);
            item.SetData (items[i].id, items[i].num);
        }
        return true;
    }

    void SetHeroes (int[] heroes)
    {
        // Callers reach this only after checking that heroes is non-null and non-empty.
        for (int i = 0; i < heroes.Length; i++)
        {
            AwardHero item = Instantiate (awardHero, content);
            item.SetData (heroes[i]);
        }
    }
    bool SetPrestige (View.Prestige prestige)
    {
        if (prestige == null) return false;

        bool isHave = false;
        // Each faction with a positive value gets its own entry under reputationTr, not content.
        // For example, oran 5 and elf 0 give one "Oran" entry.
        if (prestige.oran > 0)
        {
            AwardReputation item = Instantiate (awardReputation, reputationTr);
            item.SetData ("Oran", prestige.oran);
            isHave = true;
        }

        if (prestige.zanty > 0)
        {
            AwardReputation item = Instantiate (awardReputation, reputationTr);
            item.SetData ("Zanty", prestige.zanty);
            isHave = true;
        }

        if (prestige.elf > 0)
        {
            AwardReputation item = Instantiate (awardReputation, reputationTr);
            item.SetData ("Elf", prestige.elf);
            isHave = true;
        }

        if (prestige.parliament > 0)
        {
            AwardReputation item = Instantiate (awardReputation, reputationTr);
            item.SetData ("Parliament", prestige.parliament);
            isHave = true;
        }

        return isHave;
    }

    bool SetBoxes (View.BoxInfo boxInfo)
    {


        if (boxInfo == null) return false;
        bool isHave = false;
        // The numbers passed to AwardBox.SetData are normal 1, middle 2, senior 3 and vip 4. They
        // pick both the icon and the tip text.
        if (boxInfo.normalBox > 0)
        {
            AwardBox box = Instantiate (awardBox, content);
            box.SetData (1, boxInfo.normalBox);
            isHave = true;
        }

        if (boxInfo.middleBox > 0)
        {
            AwardBox box = Instantiate (awardBox, content);
            box.SetData (2, boxInfo.middleBox);
            isHave = true;
        }

        if (boxInfo.seniorBox > 0)
        {
            AwardBox box = Instantiate (awardBox, content);
            box.SetData (3, boxInfo.seniorBox);
            isHave = true;
        }

        if (boxInfo.vipBox > 0)
        {
            AwardBox box = Instantiate (awardBox, content);
            box.SetData (4, boxInfo.vipBox);
            isHave = true;
        }

        return isHave;
    }

    //设置回调
    public void SetAction (UnityEngine.Events.UnityAction action)
    {
        // Close is registered before the callback, so on a click it is invoked first.
        sure.onClick.AddListener (Close);
        if (action == null) return;
        sure.onClick.AddListener (action);
    }

    public void ReSet ()
    {
        int count = content.childCount;
        if (count > 0)
        {
            // Children are destroyed from last to first because DestroyImmediate removes them at
            // once and shifts later indices.
            for (int i = count - 1; i >= 0; i--)
            {
                DestroyImmediate (content.GetChild (i).gameObject);
            }
        }

        count = reputationTr.childCount;
        if (count > 0)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                DestroyImmediate (reputationTr.GetChild (i).gameObject);
            }
        }

        heroTip.SetActive (false);
        // Clearing the listeners here lets SetAward and SetAction add fresh ones without stacking
        // handlers from a previous award.
        sure.onClick.RemoveAllListeners ();
    }

    public void Close ()
    {
        ReSet ();
        all.SetActive (false);
        Life.VillageController.Instance.GetUserInfo ();
    }
}
