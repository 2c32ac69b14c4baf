namespace RalraTix.HomePageCells
{
    /// <summary>
    /// Marks the view models shown as rows of the home page list.
    /// </summary>
    public interface IHomeItemViewModel
    {
    }
}
