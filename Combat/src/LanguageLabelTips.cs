/*
 * Fills the Text on this object with the localized string for key, once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageLabelTips : MonoBehaviour
{
    public string key;
    void Start()
    {
        GetComponent<Text>().text = Localizer.GetText(key);
    }
}
