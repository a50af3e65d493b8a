/*
 * Plays a map event's dialog in a two-portrait panel and then applies the event's results. A
 * CombatEvent opens the panel through SetEvent, each Next click advances dialogIndex and
 * SetMessage shows that line, and Skip jumps to the last line. When the index reaches the dialog
 * count, the results go to CombatController, the panel closes and combat continues. After each
 * line a blinking indicator is placed just past the text's last character.
 */
using AssetBundles;
using DG.Tweening;
using MapEditor;
using UnityEngine;
using UnityEngine.UI;

public class FightEvent : MonoBehaviour
{
    public Transform all;
    public RawImage picture1;
    public GameObject nameGo1;
    Text Name1;
    public RawImage picture2;
    public GameObject nameGo2;
    Text Name2;
    public Text content;
    public Button next;
    public Button skip;

    public Image Light;
    public Texture startTexture;
    int dialogIndex;

    public MapEvent CurrentEvent { get; private set; }

    private void Start()
    {
        // The name texts are looked up once here, and SetMessage relies on them.
        Name1 = nameGo1.GetComponentInChildren<Text>();
        Name2 = nameGo2.GetComponentInChildren<Text>();

        Singleton<EventManager>.Instance.AddListener<Combat.CombatEvent>((evt) => {
            SetEvent(evt.Value);
        },true);

        next.onClick.AddListener(NextClick);
        skip.onClick.AddListener(SkipClick);
    }

    public void SetEvent(MapEvent mapEvent) 
    {
        all.gameObject.SetActive(true);
        CurrentEvent = mapEvent;
        dialogIndex = 0;

        // Both portraits reset to startTexture so images from the previous event do not carry
        // over.
        picture1.texture = startTexture;
        picture2.texture = startTexture;

        SetMessage();
    }

    public void SetMessage() 
    {
        // This is reached by the Next click after the last line, so the results run only after
        // every line has been shown.
        if (dialogIndex == CurrentEvent.dialogs.Count)
        {
            Singleton<Combat.CombatController>.Instance.DoEventResults(CurrentEvent.results);//处理奖励结果
            all.gameObject.SetActive(false);
            Singleton<Combat.CombatController>.Instance.Continue();//继续
            return;
        }


        Dialog dialog = CurrentEvent.dialogs[dialogIndex];

        //对话切换处理

        switch (dialog.type)
        {
            // Own-side speakers use the left slot (picture1, Name1) and opponents the right; the
            // speaker's portrait turns white and the other grey, while None and MyPlayer grey both
            // and load no image, so the earlier portraits stay.
            case DialogType.None:
                nameGo1.SetActive(false);
                nameGo2.SetActive(false);
                this.picture1.color = Color.gray;
                this.picture2.color = Color.gray;
                break;
            case DialogType.MyPlayer:
                nameGo1.SetActive(true);
                Name1.text = GameManager.Instance.User.nickName;
                nameGo2.SetActive(false);
                this.picture1.color = Color.gray;
                this.picture2.color = Color.gray;
                break;
            case DialogType.MyHero:
                nameGo1.SetActive(true);
                Name1.text = GameManager.Instance.GetHero(dialog.id).name;
                nameGo2.SetActive(false);
                this.picture1.color = Color.white;
                // Portraits come from the "dialogue" asset in a bundle chosen by hero or NPC id.
                Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + dialog.id, "dialogue", this.picture1);
                this.picture2.color = Color.gray;
                break;
            case DialogType.OpHero:
                nameGo1.SetActive(false);
                nameGo2.SetActive(true);
                Name2.text = GameManager.Instance.GetHero(dialog.id).name;
                this.picture1.color = Color.gray;
                this.picture2.color = Color.white;
                Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + dialog.id, "dialogue", this.picture2);
                break;
            case DialogType.OpNPC:
                nameGo1.SetActive(false);
                nameGo2.SetActive(true);
                Name2.text = GameManager.Instance.GetNPC(dialog.id).name;

                this.picture1.color = Color.gray;
                this.picture2.color = Color.white;
                Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_NPC + dialog.id, "dialogue", this.picture2);
                break;
        }

        content.text = dialog.msg;

        SetLightPos();
    }

    public void NextClick()
    {
        dialogIndex++;
        SetMessage();
    }

    public void SkipClick()
    {
        // Skip shows the final line instead of ending the event, so the results still wait for one
        // more Next click.
        dialogIndex = CurrentEvent.dialogs.Count - 1;
        SetMessage();
    }

    //指示灯位置设置
    public void SetLightPos() 
    {
        DoLight(false);

        string text = content.text;
        // The generator uses the content Text's own settings and rect size, so its vertices match
        // the laid-out text; for "Hi" it yields 8 vertices and a lastIndex of 1.
        TextGenerator textGen = new TextGenerator(text.Length);
        Vector2 extents = content.rectTransform.rect.size;
        textGen.Populate(text, content.GetGenerationSettings(extents));
        int lastIndex = textGen.verts.Count / 4 - 1;
        // Each drawn character has four vertices; index +2 is taken as the corner the indicator
        // sits beside, then offset 30 right and 3 down. An empty line draws none and leaves it hidden.
        if (lastIndex < 0)
            return;
        int vertsStart = lastIndex * 4;
        Vector3 lastPos = textGen.verts[vertsStart + 2].position;
        Light.transform.localPosition = new Vector3(lastPos.x + 30, lastPos.y - 3, 0);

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
            // Killing the current tween without completing it breaks the OnComplete chain in
            // DoAnimation, and the instant fade leaves the light transparent.
            Light.DOKill();
            Light.DOFade(0, 0);
            Light.enabled = false;
        }
    }

    public void DoAnimation() 
    {
        // Each blink fades in over 0.3 s, holds at full for 0.5 s and fades out over 0.3 s,
        // restarting from the last OnComplete, for 1.1 s per cycle.
        Light.DOFade(1, 0.3f).SetEase(Ease.Linear).OnComplete(() => {
            Light.DOFade(1, 0.5f).SetEase(Ease.Linear).OnComplete(()=> {
                Light.DOFade(0, 0.3f).SetEase(Ease.Linear).OnComplete(DoAnimation);
            });
        });
        
    }
}
