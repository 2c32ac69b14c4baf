/*
 * Declares an empty model that adds nothing to ModelBase.
 */
using Xamariners.Core.Shared.Models;

namespace RalraTix.Common.Models
{
    public class Job : ModelBase
    {
    }
}
