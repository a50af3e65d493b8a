/*
 * One clickable chapter entry in the mission list. SetData fills the title, the unread dot and the
 * finished mark from a user chapter. Hovering toggles two highlight images. A left click marks the
 * chapter read on the server, then passes the item to MissionUI.ChapterClick, which decides the
 * selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChapterItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    private MissionUI missionUI;

    public Image on1;
    public Image on2;
    public Image choose;
    public Image point;
    public Text title;
    public Image finish;

    public View.UserChapter VChapter { get; private set; }
    /// <summary>
    /// Selection state is kept only in the enabled flag of the choose image; MissionUI reads and
    /// writes it when the selected chapter changes.
    /// </summary>
    public bool IsChoose {
        get => choose.enabled;
        set => choose.enabled = value;
    }
    private void Awake() {
        missionUI = Singleton<UIManager>.Instance.Get<MissionUI>();
    }

    void Start()
    {
    }

    /// <summary>
    /// 设置Item好的数据
    /// </summary>
    /// <param name="userChapter"></param>
    public void SetData(View.UserChapter userChapter) {
        VChapter = userChapter;
        // The dot shows while the chapter is unread, and status 2 marks it finished.
        point.enabled = !userChapter.isRead;
        title.text = Localizer.To(userChapter.chapter.title);
        finish.enabled = userChapter.status == 2;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(eventData.button == PointerEventData.InputButton.Left) {
            // The read request only fires while isRead is false; its callback sets isRead, and
            // status to 1 unless the chapter is finished.
            if(!VChapter.isRead) {
                HttpManager.Post(GameConfig.ReadChapter, new View.VId(VChapter.id), () => {
                    VChapter.isRead = true;
                    if (VChapter.status != 2) VChapter.status = 1;
                    point.enabled = false;
                });
            }
            // ChapterClick runs at once, without waiting for the read request to return.
            missionUI.ChapterClick(this);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        on1.enabled = true;
        on2.enabled = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        on1.enabled = false;
        on2.enabled = false;
    }

    public void Delete() {
        DestroyImmediate(gameObject);
    }
}
