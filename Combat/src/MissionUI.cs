/*
 * Mission panel that lists chapters and the plots of the selected chapter. Each time it is
 * enabled, it requests the chapter list and builds one ChapterItem per entry, with divider lines
 * between them. A chapter click comes back through ChapterClick, which moves the shared
 * ChapterInfo panel below that chapter and fills the story area through ShowStory. StoryItem calls
 * the Show methods to place reward widgets. Disabling destroys the generated children and resets
 * the selection.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionUI : BaseUI
{
    public Transform chapters;
    public ChapterItem chapterItem;
    public ChapterInfo chapterInfo;
    public Transform line;

    public Transform storys;
    public StoryItem storyItem;
    public AwardItem awardItem;
    public AwardHero awardHero;
    public Transform awardGold;
    public AwardReputation awardReputation;

    public Transform tips;
    public Toggle tipToggle;

    public Button close;

    /// <summary>
    /// The selected chapter, or null when none is selected; only ChapterClick and OnDisable change
    /// it.
    /// </summary>
    public ChapterItem CurrentChapter { get; private set; }
    List<StoryItem> storyItems = new List<StoryItem>();
    // Counts list requests, so only the latest one fills the list, and only while open.
    int chapterPosts;

    void Awake()
    {
        close.onClick.AddListener(Close);
        // The tip panel scales in or out over 0.2 seconds; turning it off also removes the UI tip
        // highlight.
        tipToggle.onValueChanged.AddListener((isOpen) => {
            tips.DOScale(isOpen ? 1 : 0, 0.2f);
            if (!isOpen) {
                Singleton<TipsManager>.Instance.RemoveUITip();
            }
        });
    }

    void Start()
    {
        UIFirstData first = GameManager.Instance.ReadData<UIFirstData>("MissionFirst");
        // The tip panel opens and is highlighted only while the saved MissionFirst flag is set;
        // the flag is then saved as false.
        if (first.isFirst) {
            tipToggle.isOn = true;
            Singleton<TipsManager>.Instance.AddUITip(tipToggle.transform);
            GameManager.Instance.SaveData<UIFirstData>("MissionFirst", new UIFirstData(false));
        }
    }

    private void OnEnable()
    {
        PostChapter();
    }

    /// <summary>
    /// 获取Plot列表
    /// </summary>
    public void PostChapter() {
        int post = ++chapterPosts;
        HttpManager.Post<List<View.UserChapter>>(GameConfig.QueryChapter, (List < View.UserChapter > chapterList) => {
            if (post != chapterPosts || !gameObject.activeSelf) return;
            int count = chapterList.Count;
            for (int i = 0; i < count; i++) {
                View.UserChapter userChapter = chapterList[i];
                ChapterItem newChapter = Instantiate(chapterItem, chapters);
                newChapter.SetData(userChapter);
                // A divider follows every chapter but the last, so three chapters give chapter,
                // line, chapter, line, chapter.
                if(i < count - 1) {
                    Instantiate(line, chapters);
                }
            }
        });
    }

    public void ChapterClick(ChapterItem item) {
        // Taking the info panel out of the chapter list first keeps it from shifting sibling
        // indexes; it is then put back at the clicked item's index plus one, directly after that
        // chapter.
        chapterInfo.transform.SetParent(transform);
        if (CurrentChapter == null) {
            item.IsChoose = true;
            CurrentChapter = item;
            string desc = Localizer.To(item.VChapter.chapter.desc);
            chapterInfo.transform.SetParent(chapters);
            chapterInfo.SetShow(desc, item.transform.GetSiblingIndex() + 1);
            ShowStory(item.VChapter.plots);
        } else if(CurrentChapter == item) {
            item.IsChoose = false;
            CurrentChapter = null;
            chapterInfo.Hide();
            DeleteStory();
        } else {
            CurrentChapter.IsChoose = false;
            item.IsChoose = true;
            CurrentChapter = item;
            string desc = Localizer.To(item.VChapter.chapter.desc);
            chapterInfo.transform.SetParent(chapters);
            chapterInfo.SetShow(desc, item.transform.GetSiblingIndex() + 1);
            ShowStory(item.VChapter.plots);
        }
    }

    /// <summary>
    /// 显示剧情
    /// </summary>
    /// <param name="plots"></param>
    public void ShowStory(List<View.ChapterContent> plots) {
        // Old story items are removed first, so only the new chapter's plots remain.
        DeleteStory();
        for(int i = 0; i < plots.Count; i++) {
            View.ChapterContent level = plots[i];
            StoryItem storyItem = Instantiate(this.storyItem, storys);
            storyItem.SetData(level);
            storyItems.Add(storyItem);
        }
    }

    /// <summary>
    /// 清除剧情
    /// </summary>
    public void DeleteStory() {
        for (int i = 0; i < storyItems.Count; i++) {
            storyItems[i].Delete();
        }
        storyItems.Clear();
    }

    /// <summary>
    /// 显示物品奖励
    /// </summary>
    /// <param name="id"></param>
    /// <param name="num"></param>
    public void ShowItem(int id,int num,Transform content) {
        Instantiate(awardItem, content).SetData(id, num);
    }

    /// <summary>
    /// 显示英雄奖励
    /// </summary>
    /// <param name="id"></param>
    public void ShowHero(int id,Transform content) {
        Instantiate(awardHero, content).SetData(id);
    }

    /// <summary>
    /// 显示金币奖励
    /// </summary>
    /// <param name="num"></param>
    public void ShowGold(int num,Transform content) {
        // The gold reward has no component of its own; its amount goes to the first Text found
        // under the prefab.
        Instantiate(awardGold, content).GetComponentInChildren<Text>().text = num.ToString();
    }

    /// <summary>
    /// 显示声望
    /// </summary>
    /// <param name="type"></param>
    /// <param name="num"></param>
    public void ShowRepotation(string type, int num,Transform content) {
        Instantiate(awardReputation, content).SetData(type, num);
    }

    private void OnDisable() {
        // Children are destroyed from the last index down, because DestroyImmediate removes each
        // one from the child list at once.
        for(int i = chapters.childCount - 1; i >= 0; i--) {
            DestroyImmediate(chapters.GetChild(i).gameObject);
        }
        tipToggle.isOn = false;
        CurrentChapter = null;
        chapterInfo.Hide();
        DeleteStory();
        Singleton<VillageUI>.Instance.OpenMask(false);
    }

    public void Close()
    {
        // The info panel is moved out of chapters before deactivation, so the OnDisable cleanup
        // does not destroy it along with the chapter items.
        chapterInfo.transform.SetParent(transform);
        gameObject.SetActive(false);
    }
}
