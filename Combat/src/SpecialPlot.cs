/*
 * Runs a branching dialogue opened by clicking a SpecialNpc: it shows that NPC's portrait and name
 * and starts at the first entry of a DataSaver. Each entry shows its text until next is pressed,
 * then swaps to its choice buttons. A choice with id -1 closes the panel, and any other id loads
 * that entry through GetData and shows its text again.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 特殊剧情
/// </summary>
public class SpecialPlot:BaseUI
{
    private Special.DataSaver dataSaver;

    public GameObject all;

    public RawImage picture;
    public Text Name;
    public Text content;
    public Button next;

    public Transform selectT;
    public Button[] selects;

    public Texture startTexture;

    private Special.Data CurrentData;

    private bool isSelect;

    private void Awake()
    {
        dataSaver = new Special.DataSaver();

        Singleton<EventManager>.Instance.AddListener<PlotSpecialEvent>(SetShow, true);
    }

    private void Start()
    {
        next.onClick.AddListener(Next);
    }

    public void SetShow(PlotSpecialEvent specialEvent)
    {
        all.SetActive(true);

        SpecialNpc _specialNpc = specialEvent.specialNpc;

        Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_NPC + _specialNpc.ID, "dialogue", picture);
        Name.text = _specialNpc.Name;

        SetData(dataSaver.datas[0]);
    }

    public void SetData(Special.Data data)
    {
        CurrentData = data;

        content.text = data.dialog;
        selectT.gameObject.SetActive(false);
        // Clearing isSelect lets the next button reveal this entry's choices.
        isSelect = false;
    }

    public void Next()
    {
        // Once choices are showing, next does nothing; only a choice button moves on.
        if (isSelect)
        {
            return;
        }

        int nextCount = CurrentData.next.Count;

        content.text = string.Empty;
        selectT.gameObject.SetActive(true);
        isSelect = true;

        for (int i = 0; i < selects.Length; i++)
        {
            if (i < nextCount)
            {
                // Declared inside the loop so each listener keeps its own choice; within the loop
                // this name hides the next button field.
                Special.Next next = CurrentData.next[i];

                Button select = selects[i];

                select.gameObject.SetActive(true);
                select.onClick.RemoveAllListeners();
                select.GetComponentInChildren<Text>().text = next.text;

                if (next.id == -1)
                {
                    select.onClick.AddListener(Close);
                }
                else
                {
                    select.onClick.AddListener(() =>
                    {
                        SetData(dataSaver.GetData(next.id));
                    });
                }
            }
            else
            {
               selects[i].gameObject.SetActive(false);
            }
        }
    }

    public void Close()
    {
        all.SetActive(false);
    }
}
