/*
 * Fills a panel of reused hero slots from a list of hero ids. Awake collects the slots once,
 * including inactive ones, so each SetData call can refill them.
 */
using DG.Tweening;  using System.Collections.Generic;  using System.Linq;  using UnityEngine;  using UnityEngine.UI; namespace Trial {
public class RankHeroShow : MonoBehaviour
{
    public Transform content;
    private RankHeroItem[] heroItems;
    public Button close;

    private void Awake()
    {
        heroItems = content.GetComponentsInChildren<RankHeroItem>(true);
    }
    public void Start()
    {
        close.onClick.AddListener(Close);
    }

    public void SetData(List<int> heroes)
    {
        gameObject.SetActive(true);
        for (var i = 0; i < heroItems.Length; i++)
        {
            var item = heroItems[i];
            // With 3 ids and 5 slots, slots 3 and 4 are hidden; ids beyond the slot count are not
            // shown.
            if (i < heroes.Count)
            {
                item.SetData(heroes[i]);
            }
            else
            {
                item.Hide();
            }
        }
    }


    public void Close()
    {
        gameObject.SetActive(false);
    }
}
}
