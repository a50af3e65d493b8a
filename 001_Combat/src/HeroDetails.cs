using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hero details panel opened from the hero lists (employ, prepare, trial summon).
/// Its contents come with their own issue; for now SetShow has a default body.
/// </summary>
public class HeroDetails : MonoBehaviour
{
    public void SetShow(List<View.VHero> datas, int index)
    {
    }
}
