/*
 * Pairs an id with one line of guide text for display.
 */
using UnityEngine;
public class GuideDialog
{
    public int id;
    public string dialog;
    public GuideDialog()
    {
    }
    public GuideDialog(int id, string dialog)
    {
        this.id = id;
        this.dialog = dialog;
    }
}
