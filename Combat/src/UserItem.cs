/*
 * An inventory slot item bound to a grid cell, with its icon loaded by item id. A left click picks
 * up the whole stack: the mask turns on and a ShowItemEvent is queued. A right click queues an
 * OperateItem event instead. While masked, or while any item is picked up, clicks are ignored.
 * OverOperate clears the mask and the split flag, and Delete unlinks the item from its grid and
 * despawns it to the pool.
 */
using Life;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

public class UserItem : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public RawImage icon;
    public Image mask;
    public Text num;

    public VUserItem _UserItem { get; private set; }
    public VItem Info { get; private set; }
    /// <summary>
    /// The mask's enabled state doubles as the flag for an operation in progress.
    /// </summary>
    public bool IsMask { get { return mask.enabled; } }
    /// <summary>
    /// Reads the count from the data record, so it always reflects the current _UserItem.
    /// </summary>
    public int Num { get { return _UserItem.num; } }
    public ItemGrid Grid { get; private set; }
    public bool IsSplit { get; set; }

    private void Start()
    {

    }

    public void SetData(VUserItem userItem, ItemGrid grid)
    {
        _UserItem = userItem;
        Info = GameManager.Instance.GetItem(userItem.itemId);
        BundleManager.Instance.Load<Texture>(BundleConfig.SPRITE_ITEM + Info.id, (texture) =>
        {
            icon.texture = texture;
        });
        num.text = userItem.num.ToString();
        SetGrid(grid);
    }

    private void SetGrid(ItemGrid grid)
    {
        Grid = grid;
        // The link goes both ways, and RemoveGrid undoes both sides.
        grid.Item = this;
    }

    public void RemoveGrid()
    {
        Grid.Item = null;
        Grid = null;
    }

    public void StartOperate(int number)
    {
        // Masking first blocks further clicks on this item until OverOperate runs.
        mask.enabled = true;
        EventManager.Instance.QueueEvent(new ShowItemEvent(true, this, number));
    }

    public void OverOperate()
    {
        mask.enabled = false;
        IsSplit = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (IsMask) return;
        // Only one item can be picked up at a time.
        if (VillageController.CurrentItem != null) return;
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            StartOperate(Num);
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            EventManager.Instance.QueueEvent(new OperateItem(this));
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        EventManager.Instance.QueueEvent(new MouseTipsEvent(1, true, ParseMessage.ParseItemInfo(Info), null));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        EventManager.Instance.QueueEvent(new MouseTipsEvent(1, false, string.Empty, null));
    }

    public void Delete()
    {
        // The operation state is reset and the grid link cleared before pooling, so a reused
        // instance starts unmasked and unlinked.
        OverOperate();
        RemoveGrid();
        VillageController.Pool.Despawn(transform, VillageController.Pool.group);
    }
}
