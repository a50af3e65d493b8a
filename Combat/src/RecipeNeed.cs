/*
 * Lists the items a recipe needs by using pooled RecipeShow entries. SetShow returns the previous
 * entries to the pool, spawns one entry per needed item and moves the panel in its parent's
 * layout. Hide returns the entries to the pool and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RecipeNeed : MonoBehaviour
{
    public RecipeShow recipeShow;
    private List<RecipeShow> recipeShows = new List<RecipeShow>();

    private void Start()
    {
    }

    public void SetShow(List<View.UItem> items, int index)
    {
        gameObject.SetActive(true);
        // Entries from the previous call go back to the pool before new ones are spawned, so they
        // do not pile up.
        for (int i = 0; i < recipeShows.Count; i++)
        {
            recipeShows[i].Hide();
        }
        recipeShows.Clear();
        for (int i = 0; i < items.Count; i++)
        {
            RecipeShow show = Life.VillageController.Pool.Spawn(recipeShow.transform, transform).GetComponent<RecipeShow>();
            show.SetData(items[i]);
            recipeShows.Add(show);
        }
        // Places the panel at position index among its siblings.
        transform.SetSiblingIndex(index);
    }

    public void Hide()
    {
        for (int i = 0; i < recipeShows.Count; i++)
        {
            recipeShows[i].Hide();
        }
        recipeShows.Clear();
        gameObject.SetActive(false);
    }
}
