/*
 * Contract with one method that maps an input string to an output string.
 */
namespace RalraTix.Interfaces
{
    public interface IMD5Cryptor
    {
        string Encrypt(string inputString);
    }
}
