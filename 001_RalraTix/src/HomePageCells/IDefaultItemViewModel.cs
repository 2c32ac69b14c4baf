namespace RalraTix.HomePageCells
{
    /// <summary>
    /// Marks the plain rows, which the template selector shows with the default cell.
    /// </summary>
    public interface IDefaultItemViewModel
    {
    }
}
