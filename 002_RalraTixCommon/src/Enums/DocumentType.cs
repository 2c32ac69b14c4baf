/*
 * Four document types with explicit values 0 through 3, Text being the zero default.
 */
namespace RalraTix.Common.Enums
{
    public enum DocumentType
    {
        Text = 0,
        Boolean = 1,
        Attachment = 2,
        Autocomplete = 3
    }
}
