/*
 * Contract for anything that reacts when a TempBagItem is clicked.
 */
using UnityEngine;

public  interface  IClick
{
    void Click(TempBagItem item);
}
