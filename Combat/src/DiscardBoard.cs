/*
 * A drop target that moves a tile into the discard area and counts it in
 * CollageController.disCardNum, unless CantStore is set.
 */
using Combat;
using UnityEngine;
using UnityEngine.UI;

public class DiscardBoard : MonoBehaviour,ICollageHandler
{
    public void Unlock() 
    {
        Destroy(transform.GetChild(0).gameObject);
    }

    public void Handle(Transform t)
    {
        if (CollageController.Instance.CantStore)
            return;

        CollageController.Instance.disCardNum += 1;
        t.SetParent(this.transform);
    }
}
