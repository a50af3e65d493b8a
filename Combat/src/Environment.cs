/// <summary>
/// Deployment targets, with Local at 0 as the default value.
/// </summary>
public enum Environment
{
    Local = 0,
    Test = 1,
    Prod = 2
}
