using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of special items, rebuilt in full from the server on each query.
/// </summary>
public class BagSprcial : MonoBehaviour
{
    public Transform specialContent;
    public Transform specialItem;

    List<SpecialItem> bagSpecials = new List<SpecialItem> ();

    private void Start ()
    {

    }

    public void GetMission ()
    {
        // Cleared before the request, so the list stays empty until the response arrives, and
        // again in it, so a second call before then does not show the items twice.
        DeleteSpecials ();
        HttpManager.Post<List<View.VUserItem>> (GameConfig.ItemQuery,
            new View.VItemQuery (View.ItemStatus.Special),
            (items) =>
            {
                DeleteSpecials ();
                for (int i = 0; i < items.Count; i++)
                {
                    var item = items[i];
                    Transform itemTr = Life.VillageController.Pool.Spawn (specialItem, specialContent);
                    SpecialItem spItem = itemTr.GetComponent<SpecialItem> ();
                    spItem.SetData (item);
                    bagSpecials.Add (spItem);
                }

            });
    }

    public void DeleteSpecials ()
    {
        for (int i = 0; i < bagSpecials.Count; i++)
        {
            bagSpecials[i].Delete ();
        }
        bagSpecials.Clear ();
    }

}
