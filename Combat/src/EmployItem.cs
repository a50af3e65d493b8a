/*
 * One pooled hero card in the hiring list. SetData fills the icon, name and ticket cost and sets
 * the lock overlay. A left click asks EmployUI to show the hero's details, and the buy button
 * passes the card to EmployUI for payment unless the card is locked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

public class EmployItem
  : MonoBehaviour,
    IPointerClickHandler
{
    private EmployUI employUI;

    public VHero VHero { get; private set; }
    /// <summary>
    /// The locked state is held only in the overlay's active flag, which SetData sets.
    /// </summary>
    public bool IsLock { get { return lockGo.activeSelf; } }
    public RawImage icon;
    public Text Name;
    public Text ticket;
    public Button buy;
    public GameObject lockGo;

    private void Start()
    {
        employUI = Singleton<UIManager>.Instance.Get<EmployUI>();
        buy.onClick.AddListener(BuyHero);
    }
    public void SetData(VHero vHero, bool isLock = false)
    {
        VHero = vHero;
        Singleton<BundleManager>.Instance.LoadImage(BundleConfig.SPRITE_HERO + VHero.id, SpriteType.card.ToString(), icon);
        Name.text = VHero.name;
        ticket.text = VHero.ticket.ToString();
        lockGo.SetActive(isLock);
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            employUI.HeroShow(this);
        }
    }
    public void BuyHero()
    {
        if (IsLock)
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_HEROLOCK"));
            return;
        }
        employUI.EmployHero(this);
    }
    public void Delete()
    {
        // Hands the card back to the village pool that EmployUI.InitHero spawned it from.
        Life.VillageController.Pool.Despawn(transform, Life.VillageController.Pool.group);
    }
}
