/*
 * A clickable row in the lab's recipe list. SetData stores the recipe, looks up its item and loads
 * the icon. A left click hands the row to the lab UI, which can mark it selected through IsChoose.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

public class RecipeItem : MonoBehaviour, IPointerClickHandler
{
    private LabUI labUI;
    public RawImage icon;
    public Text Name;
    public Image choose;

    public Recipe Recipe { get; private set; }

    public VItem Info { get; private set; }

    /// <summary>
    /// Selection state is the enabled flag of the highlight image.
    /// </summary>
    public bool IsChoose
    {
        get
        {
            return choose.enabled;
        }
        set
        {
            choose.enabled = value;
        }
    }

    private void Start()
    {
        labUI = Singleton<UIManager>.Instance.Get<LabUI>();
        // Start clears the highlight, so a row starts unselected.
        IsChoose = false;
    }

    public void SetData(Recipe recipe)
    {
        this.Recipe = recipe;
        Info = GameManager.Instance.GetItem(recipe.itemId);
        Name.text = recipe.name;

        Singleton<BundleManager>.Instance.Load<Texture>(BundleConfig.SPRITE_ITEM + Info.id, texture =>
        {
            // Unity's == reports a destroyed object as null, so an icon that finishes loading
            // after Delete is dropped.
            if (this == null)
            {
                return;
            }
            icon.texture = texture;
        });
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            labUI.RecipeClick(this);
        }
    }

    public void Delete()
    {
        DestroyImmediate(gameObject);
    }
}
