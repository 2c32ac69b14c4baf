/*
 * Marks a type as having a readable and writable string Name.
 */
namespace RalraTix.Common.Interfaces
{
    public interface ISearchable
    {
        string Name { get ; set ; }
    }
}
