namespace RalraTix.Helpers
{
    public static class MiscHelpers
    {
        /// <summary>
        /// Bytes to megabytes (1024 * 1024 bytes each).
        /// </summary>
        public static double ByteArayLengthToMb(this int length)
        {
            return length / 1024d / 1024d;
        }
    }
}
