/*
 * Plays a list of dialogue messages one at a time on two facing speaker panels, tinting the
 * speaking side white and the other gray, and places a pulsing light after the last drawn
 * character of each line. SetDialog resets the position and shows the first message, and each
 * ShowDialog advances index, so index names the next message to show. Next, bound by PlotUI to its
 * next button, either shows that message or, once index reaches the list's count, hides the light,
 * turns the bottom background off and hands control back to PlotUI.DialogEnd.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlotDialog : MonoBehaviour
{
    private PlotUI plotUI;

    public RawImage picture1;
    public GameObject nameGo1;
    /// <summary>
    /// Found under nameGo1 in Awake; that name plate is shown for MyPlayer and MyHero speakers.
    /// </summary>
    private Text Name1;

    public RawImage picture2;
    public GameObject nameGo2;
    private Text Name2;

    //文本
    public Text content;
    //跳过
    public Button skip;
    // 闪光
    public Image Light;            
    //当前文本索引
    private int index;
    // 文本集
    public List<View.VMessage> dialogs = new List<View.VMessage>();

    private void Awake()
    {
        plotUI = Singleton<UIManager>.Instance.Get<PlotUI>();

        // GetComponentInChildren returns the first Text at or below each name object, so the name
        // label must be the first Text there.
        Name1 = nameGo1.GetComponentInChildren<Text>();
        Name2 = nameGo2.GetComponentInChildren<Text>();
    }

    private void Start()
    {
        skip.onClick.AddListener(Skip);
    }

    /// <summary>
    /// 设置对话框
    /// </summary>
    /// <param name="list"></param>
    public void SetDialog(List<View.VMessage> list)
    {
        // The list is kept by reference, not copied, and the position restarts at the first
        // message.
        dialogs = list;
        index = 0;

        // None and MyPlayer messages load no portrait, so both images start from the shared start
        // texture rather than a portrait left from an earlier plot.
        picture1.texture = plotUI.startTexture;
        picture2.texture = plotUI.startTexture;

        ShowDialog(list[index]);
    }

    /// <summary>
    /// 展示对话框
    /// </summary>
    /// <param name="vMessage"></param>
    public void ShowDialog(View.VMessage vMessage)
    {
        // Each case picks which name plate shows and which portrait is lit: the speaking side
        // turns white and the other gray, while None and MyPlayer leave both gray and keep
        // whatever images are already loaded.
        switch (vMessage.type)
        {
            case View.DType.None:
                nameGo1.SetActive(false);
                nameGo2.SetActive(false);
                picture1.color = Color.gray;
                picture2.color = Color.gray;
                break;
            case View.DType.MyPlayer:
                nameGo1.SetActive(true);
                Name1.text = GameManager.Instance.User.nickName;
                nameGo2.SetActive(false);
                picture1.color = Color.gray;
                picture2.color = Color.gray;
                break;
            case View.DType.MyHero:
                nameGo1.SetActive(true);
                Name1.text = GameManager.Instance.GetHero(vMessage.id).name;
                nameGo2.SetActive(false);
                picture1.color = Color.white;
                Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + vMessage.id, "dialogue", picture1);
                picture2.color = Color.gray;
                break;
            case View.DType.OpHero:
                nameGo1.SetActive(false);
                nameGo2.SetActive(true);
                Name2.text = GameManager.Instance.GetHero(vMessage.id).name;
                picture1.color = Color.gray;
                picture2.color = Color.white;
                Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + vMessage.id, "dialogue", picture2);
                break;
            case View.DType.OpNPC:
                nameGo1.SetActive(false);
                nameGo2.SetActive(true);
                Name2.text = GameManager.Instance.GetNPC(vMessage.id).name;
                picture1.color = Color.gray;
                picture2.color = Color.white;
                Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_NPC + vMessage.id, "dialogue", picture2);
                break;
        }

        // A bgId above zero turns the bottom background on with that id; zero or less turns it
        // off, so bgId 0 sends (false, 0).
        Singleton<EventManager>.Instance.QueueEvent(new PlotBottomChangeEvent(vMessage.bgId > 0, vMessage.bgId));
        // The text is localized first, then its nickname and color markup are parsed; it must be
        // set before SetLightPos, which lays out content.text.
        content.text = Localizer.To(vMessage.msg).ParseNick().ParseColor();
        SetLightPos();

        // Advanced after showing, so after the first of three messages index is 1 and Next shows
        // dialogs[1].
        index++;
    }

    public void Skip()
    {
        // Jumps to the final message; ShowDialog then moves index to Count, so the following Next
        // call ends the dialogue. With 5 messages index goes to 4, that message shows, and index
        // becomes 5.
        index = dialogs.Count - 1;

        ShowDialog(dialogs[index]);
    }

    /// <summary>
    /// 展示下一个
    /// </summary>
    public void Next()
    {
        // True only after the last message was shown, since ShowDialog leaves index one past it.
        if (index == dialogs.Count)
        {
            DoLight(false);

            Singleton<EventManager>.Instance.QueueEvent(new PlotBottomChangeEvent(false, 0));

            plotUI.DialogEnd();
            return;
        }

        ShowDialog(dialogs[index]);
    }

    /// <summary>
    /// 设置光的位置
    /// </summary>
    public void SetLightPos()
    {
        DoLight(false);

        string str = content.text;//输入的文字
        TextGenerator textGenerator = new TextGenerator(str.Length);//文字数量
        // Populating with the label's own generation settings and rect size reproduces its layout,
        // so the vertices match where the glyphs are drawn.
        Vector2 extents = content.rectTransform.rect.size;
        textGenerator.Populate(str, content.GetGenerationSettings(extents));

        // Each drawn character produces 4 vertices; for 10 characters the last glyph starts at vertex
        // 36 and end + 2 is its third corner. An empty line draws none and leaves the light hidden.
        int lastCharIndex = textGenerator.verts.Count / 4 - 1;
        if (lastCharIndex < 0)
            return;
        int end = lastCharIndex * 4;                             //找到第n个项点位置

        Vector3 lastVec = textGenerator.verts[end + 2].position;    //获得若干项点中最后一个的位置，相对UGUI父物体（UGUI界面中心）的位置
        Light.transform.localPosition = new Vector3(lastVec.x + 30, lastVec.y - 3, 0);

        DoLight(true);
    }

    public void DoLight(bool isStart)
    {
        if (isStart)
        {
            Light.enabled = true;
            DoAnimation();
        }
        else
        {
            Light.DOKill();
            // A zero-duration fade sets alpha to 0 at once, so the next pulse fades in from
            // invisible.
            ShortcutExtensions46.DOFade(Light, 0, 0);
            Light.enabled = false;
        }
    }

    public void DoAnimation()
    {
        // Killing earlier tweens keeps a single pulse loop running when SetLightPos runs again for
        // a new line.
        Light.DOKill();

        // One pulse lasts 1.1 seconds: fade in over 0.3, hold at full alpha for 0.5 (a fade from 1
        // to 1), fade out over 0.3, then start again; the loop runs until DoLight(false) kills it.
        ShortcutExtensions46.DOFade(Light, 1f, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            ShortcutExtensions46.DOFade(Light, 1f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                ShortcutExtensions46.DOFade(Light, 0, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    DoAnimation();
                });
            });
        });
    }
}
