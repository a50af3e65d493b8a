using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the gathering rewards as cards to flip. Its behaviour comes with a later issue.
/// </summary>
public class PickCard : MonoBehaviour
{
    public void SetCard(List<View.RItem> items)
    {
    }
}
