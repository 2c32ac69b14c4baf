namespace RalraTix.Common.Enums
{
    /// <summary>
    /// Category is 1; the settings of one lookup category.
    /// </summary>
    public enum SettingMode
    {
        Preferences = 0,
        Category = 1,
        ParentChild = 2,
        DocumentTemplate = 3,
        FirstSecondLevel = 4
    }
}
