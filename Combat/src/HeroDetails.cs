using System.Collections.Generic;
using System.Linq;
using Game.FormulaExt;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero details panel opened from the hero lists (employ, prepare, trial summon): one hero of the list at a
/// time, paged with prev/next. Closing it queues HeroDetailsEvent type 0, so the opener shows its list again.
/// </summary>
public class HeroDetails : MonoBehaviour
{
    public RawImage icon;
    public Text heroName;
    public Text attr;
    public Text skill;
    public Button prev;
    public Button next;
    public Button close;

    private List<View.VHero> heroes;
    private int index;

    void Awake()
    {
        prev.onClick.AddListener(() => Show(index - 1));
        next.onClick.AddListener(() => Show(index + 1));
        close.onClick.AddListener(Close);
    }

    public void SetShow(List<View.VHero> datas, int index)
    {
        heroes = datas;
        gameObject.SetActive(true);
        Show(index);
    }

    void Show(int i)
    {
        if (i < 0 || i >= heroes.Count) return;
        index = i;
        View.VHero hero = heroes[i];
        Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + hero.id, SpriteType.card.ToString(), icon);
        heroName.text = hero.name;
        attr.text = Attributes(hero);
        string desc = string.Empty;
        hero.skill?.desc.ReplaceFormula(hero.GetContext()).ExtractTerm(out desc); // the values from the hero's stats, the term marks as their words
        skill.text = hero.skill == null ? string.Empty : hero.skill.name + "\n" + desc;
    }

    // One line per attribute: "HP 300", ...
    public static string Attributes(View.VHero hero)
    {
        return string.Join("\n", new[] { "HP", "SHIELD", "ATTACK", "MAGIC", "ARMOR", "RESISTANCE" }.Zip(
            new[] { hero.hp, hero.shield, hero.attack, hero.magicPower, hero.armor, hero.resistance },
            (key, value) => Localizer.GetText("GLOBAL_ATTR_" + key) + " " + value));
    }

    public void Close()
    {
        gameObject.SetActive(false);
        Singleton<EventManager>.Instance.QueueEvent(new HeroDetailsEvent { type = 0 });
    }
}
