/*
 * Shows one randomly chosen line from an NPC's list of lines, together with that NPC's name and
 * portrait, and closes the plot screen when PlotUI's next button calls Over.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlotRandom : MonoBehaviour
{
    PlotUI plotUI;

    public RawImage picture;
    public Text Name;
    public Text content;

    private void Awake()
    {
        plotUI = Singleton<UIManager>.Instance.Get<PlotUI>();
    }

    private void Start()
    {
    }

    public void SetDialog(int npcID ,List<string> dialogs)
    {
        gameObject.SetActive(true);
        picture.texture = plotUI.startTexture;
        Name.text = GameManager.Instance.GetNPC(npcID).name;  

        // The upper bound is exclusive, so 3 lines give an index of 0, 1 or 2.
        int i = UnityEngine.Random.Range(0, dialogs.Count);
        content.text = Localizer.To(dialogs[i]).ParseColor();

        Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_NPC + npcID, "dialogue", picture);
    }

    public void Over()
    {
        gameObject.SetActive(false);
        plotUI.Close();
    }
}
