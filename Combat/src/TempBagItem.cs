/*
 * A drag ghost that follows the mouse while an item is picked up. A ShowItemEvent copies the
 * item's icon and count, starts following the pointer and records the item in
 * VillageController.CurrentItem, which blocks UserItem clicks. A left click raycasts for an IClick
 * target and hands this ghost to it; a right click ends the source item's operation and sends the
 * ghost back to its rest position.
 */
using Life;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TempBagItem : MonoBehaviour, IPointerClickHandler
{
    public RawImage icon;
    public Text numT;

    private int num;
    public UserItem Item { get; private set; }
    public int Num
    {
        get { return num; }
        set
        {
            num = value;
            numT.text = num.ToString();
        }
    }
    public bool IsTarget { get; set; }

    private Vector3 tempPos;
    private Vector3 offsetV;

    private void Awake()
    {
        // The ghost sits 5 units left of and 5 units above the pointer.
        offsetV = new Vector3(-5, 5, 0);
        Singleton<EventManager>.Instance.AddListener<ShowItemEvent>(Show, true);
    }

    private void Start()
    {
        // The rest position is captured once in Start, and Hide returns the ghost to it.
        tempPos = transform.position;
    }

    private void Update()
    {
        if (IsTarget)
        {
            transform.position = Input.mousePosition + offsetV;
        }
    }

    public void Show(ShowItemEvent showItemEvent)
    {
        Item = showItemEvent.Item;
        icon.texture = showItemEvent.Item.icon.texture;
        Num = showItemEvent.num;
        IsTarget = true;
        // Setting the shared current item makes UserItem.OnPointerClick ignore clicks until Hide
        // clears it.
        VillageController.CurrentItem = Item;
    }

    public void Hide()
    {
        IsTarget = false;
        transform.position = tempPos;
        VillageController.CurrentItem = null;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            RaycastHit result;
            // The ray starts at the mouse's screen position and travels along +z for up to 10
            // units.
            if (Physics.Raycast(Input.mousePosition, new Vector3(0, 0, 1), out result, 10))
            {
                if (result.transform.GetComponent(typeof(IClick)))
                {
                    result.transform.GetComponent<IClick>().Click(this);
                }
            }
        }

        if (eventData.button == PointerEventData.InputButton.Right)
        {
            // OverOperate unmasks the source item and clears its split flag before the ghost
            // hides.
            Item.OverOperate();
            Hide();
        }
    }

}
