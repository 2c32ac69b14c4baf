namespace RalraTix.Common.Interfaces
{
    /// <summary>
    /// Jobs are not offered yet, so the service has no members.
    /// </summary>
    public interface IJobService
    {
    }
}
