using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The attribute box shown while the pointer is on a hero of a hero list (HeroAttrEvent).
/// </summary>
public class HeroAttr : MonoBehaviour
{
    public Text info;

    private void Awake()
    {
        Singleton<EventManager>.Instance.AddListener<HeroAttrEvent>(Show, true);
        gameObject.SetActive(false);
    }

    public void Show(HeroAttrEvent attrEvent)
    {
        gameObject.SetActive(attrEvent.IsShow);
        if (attrEvent.IsShow)
        {
            info.text = attrEvent.Hero.name + "\n" + HeroDetails.Attributes(attrEvent.Hero);
        }
    }
}
