namespace RalraTix.Common.Enums
{
    /// <summary>
    /// No member has value 1, so casting 1 gives an unnamed value.
    /// </summary>
    public enum SettingMode
    {
        Preferences = 0,
        ParentChild = 2,
        DocumentTemplate = 3,
        FirstSecondLevel = 4
    }
}
