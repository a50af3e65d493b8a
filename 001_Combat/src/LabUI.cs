/// <summary>
/// Lab panel (recipes and study). Its behaviour comes with a later issue.
/// </summary>
public class LabUI : BaseUI
{
    public void RecipeClick(RecipeItem item)
    {
    }

    public void AddStudyItem(StudyUserItem item)
    {
    }
}
