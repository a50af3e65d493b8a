using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using View;

/// <summary>
/// Lab panel: the known recipes, a chosen recipe's needs and composing it; studying bag items to learn a recipe.
/// </summary>
public class LabUI : BaseUI
{
    public Transform recipeContent;
    public RecipeItem recipeItem;
    public RecipeNeed recipeNeed;
    public Button compose;
    public Transform studyContent;
    public StudyUserItem studyUserItem;
    public StudyShow[] studyShows;
    public Button study;
    public Button close;

    public RecipeItem CurrentRecipe { get; private set; }
    private List<RecipeItem> recipes = new List<RecipeItem>();
    private List<StudyUserItem> studyItems = new List<StudyUserItem>();

    private void Awake()
    {
        compose.onClick.AddListener(Compose);
        study.onClick.AddListener(Study);
        close.onClick.AddListener(Close);
    }

    private void OnEnable()
    {
        GetRecipes();
        GetStudyItems();
    }

    public void GetRecipes()
    {
        HttpManager.Post<List<Recipe>>(GameConfig.ItemQueryRecipe, list =>
        {
            recipeNeed.Hide();
            CurrentRecipe = null;
            recipes.ForEach(item => item.Delete());
            recipes.Clear();
            foreach (Recipe recipe in list)
            {
                RecipeItem item = Instantiate(recipeItem, recipeContent);
                item.SetData(recipe);
                recipes.Add(item);
            }
        });
    }

    /// <summary>
    /// The bag's items, to be placed in the study slots.
    /// </summary>
    public void GetStudyItems()
    {
        foreach (StudyShow show in studyShows) show.ResetShow();
        HttpManager.Post<List<VUserItem>>(GameConfig.ItemQuery, new VItemQuery(ItemStatus.Bag), list =>
        {
            studyItems.ForEach(item => item.Delete());
            studyItems.Clear();
            foreach (VUserItem data in list)
            {
                StudyUserItem item = Instantiate(studyUserItem, studyContent);
                item.SetData(data);
                studyItems.Add(item);
            }
        });
    }

    public void RecipeClick(RecipeItem item)
    {
        // A second click on the chosen recipe folds its needs away.
        if (CurrentRecipe != null) CurrentRecipe.IsChoose = false;
        if (CurrentRecipe == item)
        {
            CurrentRecipe = null;
            recipeNeed.Hide();
            return;
        }
        CurrentRecipe = item;
        item.IsChoose = true;
        ShowNeed();
    }

    /// <summary>
    /// The chosen recipe's needs with the bag's counts, just below the recipe.
    /// </summary>
    private void ShowNeed()
    {
        RecipeItem item = CurrentRecipe;
        HttpManager.Post<List<UItem>>(GameConfig.ItemGetRecipe, new VId(item.Recipe.itemId), needs =>
        {
            recipeNeed.transform.SetAsLastSibling();
            recipeNeed.SetShow(needs, item.transform.GetSiblingIndex() + 1);
        });
    }

    public void Compose()
    {
        if (CurrentRecipe == null) return;
        HttpManager.PostWithResp(GameConfig.ItemCompose, new VId(CurrentRecipe.Recipe.itemId), resp =>
        {
            if (resp.code != Code.success)
            {
                TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
                return;
            }
            ShowNeed();
            GetStudyItems();
        });
    }

    public void AddStudyItem(StudyUserItem item)
    {
        // The first free slot takes one unit; with every slot taken nothing happens.
        foreach (StudyShow show in studyShows)
        {
            if (show.UserItem == null)
            {
                show.SetShow(item);
                return;
            }
        }
    }

    /// <summary>
    /// Studies the placed items: the set of a recipe teaches it and is used up, any other set comes back.
    /// </summary>
    public void Study()
    {
        var items = new List<int>();
        foreach (StudyShow show in studyShows)
        {
            if (show.UserItem != null) items.Add(show.UserItem.VUserItem.itemId);
        }
        HttpManager.PostWithResp(GameConfig.ItemRecipe, new Dictionary<string, object> { { "items", items } }, resp =>
        {
            bool learnt = resp.code == Code.success;
            foreach (StudyShow show in studyShows)
            {
                if (learnt) show.ResetShow();
                else show.RemoveShow();
            }
            if (learnt) GetRecipes();
            else TipsManager.Instance.ShowNote(Localizer.GetText("GLOBAL_CODE_" + resp.code.ToString().ToUpper()));
        });
    }

    private void OnDisable()
    {
        Singleton<VillageUI>.Instance.OpenMask(false);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
