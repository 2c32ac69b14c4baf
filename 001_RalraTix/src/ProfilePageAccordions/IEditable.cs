/*
 * Contract for types that expose one settable edit-mode flag.
 */
namespace RalraTix.ProfilePageAccordions
{
    public interface IEditable
    {
        bool IsEdit { get; set; }
    }
}
