/*
 * Test panel that F9 shows and F8 hides, and whose item button posts an item-add request to the
 * server.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestCheat : MonoBehaviour
{
    public GameObject all;

    public InputField itemID;
    public InputField itemNum;
    public Button itemAdd;

    public InputField goldNum;
    public Button goldAdd;

    public InputField trialNum;
    public Button trialAdd;


    void Awake()
    {
        DestroyImmediate(gameObject);
    }

    public void Start()
    {
        itemAdd.onClick.AddListener(AddItem);
    }

    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.F9))
        {
            all.gameObject.SetActive(true);
        }

        if (Input.GetKeyUp(KeyCode.F8))
        {
            all.gameObject.SetActive(false);
        }
    }

    public void AddItem()
    {
        int id = 10102;
        int.TryParse(itemID.text, out id);
        int num = 1;
        // Both values come from the input fields and are sent as parsed.
        int.TryParse(itemNum.text, out num);

        HttpManager.Post(GameConfig.ItemAdd, new ItemAddRequest { id = id, num = num });
    }

    public void AddGold()
    {

    }

    public void AddTrial()
    {

    }
}

/// <summary>
/// Request body for GameConfig.ItemAdd: which item and how many.
/// </summary>
public class ItemAddRequest
{
    public int id;
    public int num;
}
