namespace RalraTix.Common.Enums
{
    /// <summary>
    /// Ship is 0, so an unset type reads as a sea assignment.
    /// </summary>
    public enum AssignmentType
    {
        Ship = 0,
        Corporate = 1
    }
}
