/*
 * Picks how many units to split off a stack and hands that amount to the item as a split
 * operation. The amount is kept between 1 and allNum - 1 whether it comes from typing or from the
 * minus/plus buttons, so at least one unit stays behind. Yes marks the item as split, starts the
 * operation and closes the operate panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSplit : MonoBehaviour
{
    public InputField input;
    public Button delete;
    public Button add;
    public Button yes;

    private ItemOperate itemOperate;
    private UserItem currentItem;
    private int tempNum;
    private int allNum;


    private void Start()
    {
        itemOperate = UIManager.Instance.Get<ItemOperate>();
        input.onValueChanged.AddListener(ValueChange);
        delete.onClick.AddListener(Delete);
        add.onClick.AddListener(Add);
        yes.onClick.AddListener(Yes);
    }

    public void SetData(UserItem item)
    {
        currentItem = item;
        // Each new item starts the amount back at 1.
        tempNum = 1;
        allNum = currentItem.Num;
        input.text = tempNum.ToString();
    }

    public void ValueChange(string value)
    {
        // Text that fails to parse yields 0, which the clamp below raises to 1.
        int.TryParse(value, out tempNum);
        if (tempNum < 1)
        {
            tempNum = 1;
        }
        else if (tempNum > allNum - 1)
        {
            tempNum = allNum - 1;
        }
        input.text = tempNum.ToString();
    }

    public void Delete()
    {
        tempNum--;
        if (tempNum < 1)
        {
            tempNum = 1;
        }
        input.text = tempNum.ToString();
    }

    public void Add()
    {
        tempNum++;
        // Uses the same upper bound as typing, so plus stops at allNum - 1.
        if (tempNum > allNum - 1)
        {
            tempNum = allNum - 1;
        }
        input.text = tempNum.ToString();
    }

    public void Yes()
    {
        currentItem.IsSplit = true;
        // StartOperate masks the item and queues a ShowItemEvent for tempNum units.
        currentItem.StartOperate(tempNum);
        itemOperate.Close();
    }
}
