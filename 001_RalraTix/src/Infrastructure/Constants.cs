/*
 * Holds SPINNER_DELAY as the const 2000, which is compiled directly into every caller that reads
 * it.
 */
namespace RalraTix.Infrastructure
{
    public static class Constants
    {
        public const int SPINNER_DELAY = 2000;
    }
}
