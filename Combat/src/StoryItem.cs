/*
 * One plot entry in the mission panel's story list. SetData writes the title, location and colored
 * description. It then walks the optional reward and asks MissionUI to create one widget per
 * reward: items, heroes and gold under award, and faction reputation under reputation. Delete
 * removes the entry at once when MissionUI clears the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryItem : MonoBehaviour
{
    private MissionUI missionUI;

    public Text title;
    public Text pos;
    public Text content;
    public Transform award;
    public Transform reputation;

    public View.ChapterContent ChapterContent { get; private set; }
    private void Awake() {
        missionUI = Singleton<UIManager>.Instance.Get<MissionUI>();
    }

    void Start()
    {
    }

    /// <summary>
    /// 需要将剧情解析出
    /// </summary>
    /// <param name="chapterContent"></param>
    public void SetData(View.ChapterContent chapterContent) {
        ChapterContent = chapterContent;
        title.text = Localizer.To(chapterContent.title);
        // Type 1 targets a city and shows its name. Type 2 targets an NPC and shows the city and
        // NPC names, so city A and NPC B give "A-B". Other types leave pos as it was.
        if (chapterContent.type == 1) {
            View.City city = GameManager.Instance.GetCity(chapterContent.targetId);
            pos.text = city.name;
        }else if(chapterContent.type == 2) {
            View.NPC npc = GameManager.Instance.GetNPC(chapterContent.targetId);
            View.City city = GameManager.Instance.GetCity(npc.cityId);
            pos.text = string.Format("{0}-{1}", city.name, npc.name);
        }
        content.text = chapterContent.desc.ParseColor();
        // Without a reward, the entry stops after its text and no award widgets are created.
        if (chapterContent.reward == null) { return; }
        View.PlotReward reward = chapterContent.reward;
        if(reward.items != null && reward.items.Count > 0) {
            for (int i = 0; i < reward.items.Count; i++) {
                View.RItem item = reward.items[i];
                missionUI.ShowItem(item.id, item.num,award);
            }
        }
        if (reward.heroes != null && reward.heroes.Length > 0) {
            for (int i = 0; i < reward.heroes.Length; i++) {
                int heroId = reward.heroes[i];
                missionUI.ShowHero(heroId,award);
            }
        }
        // Gold and each of the four reputation values show only when above zero; a prestige of
        // oran 5 and elf 0 adds just one Oran widget.
        if(reward.gold > 0) {
            missionUI.ShowGold(reward.gold,award);
        }
        if(reward.prestige != null) {
            View.Prestige prestige = reward.prestige;
            if(prestige.oran > 0) {
                missionUI.ShowRepotation("Oran",prestige.oran,reputation);
            }
            if(prestige.zanty > 0) {
                missionUI.ShowRepotation("Zanty", prestige.zanty, reputation);
            }
            if(prestige.elf > 0) {
                missionUI.ShowRepotation("Elf", prestige.elf, reputation);
            }
            if(prestige.parliament > 0) {
                missionUI.ShowRepotation("Parliament", prestige.parliament, reputation);
            }
        }
    }

    public void Delete() {
        DestroyImmediate(gameObject);
    }
}
