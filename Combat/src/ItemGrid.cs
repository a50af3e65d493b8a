/*
 * A base slot that holds a UserItem at position Pos within a location AtWhere. Assigning Item
 * moves the item under this slot at its local origin, and Delete returns the slot to the village
 * pool.
 */
using UnityEngine;

public class ItemGrid : MonoBehaviour
{
    UserItem item;
    public int Pos { get; set; }
    public View.ItemStatus AtWhere { get; set; }

    public UserItem Item
    {
        get => item;
        set
        {
            item = value;
            // Setting null only clears the reference and leaves the old item where it was.
            if (value != null)
            {
                item.transform.SetParent (transform);

                item.transform.localPosition = Vector3.zero;
            }
        }
    }

    private void Start ()
    {

    }

    public void Delete ()
    {
        Life.VillageController.Pool.Despawn (transform, Life.VillageController.Pool.group);
    }
}
