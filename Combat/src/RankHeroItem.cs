/*
 * Shows one hero in a ranking list: SetData activates the object, looks up the hero by id, loads
 * its head image into the icon and shows its name, while Hide deactivates it.
 */
using System.Collections;  using System.Collections.Generic;  using UnityEngine; using View;  using System;  using UnityEngine.UI; namespace Trial {
public class RankHeroItem : MonoBehaviour
{
    public RawImage icon;
    public Text Name;

    public VHero VHero { get; private set; }
    // Start is called before the first frame update
    public void Start()
    {
        
    }

    public void SetData(int id)
    {
        gameObject.SetActive(true);

        VHero = GameManager.Instance.GetHero(id);

        // The image is found by the hero-sprite prefix joined with the id, so id 12 appends "12".
        BundleManager.Instance.LoadImage(BundleConfig.SPRITE_HERO + id, SpriteType.head.ToString(), icon);

        Name.text = VHero.name;
    }
    public void Hide() {
        gameObject.SetActive(false);
    }
    
}
}
